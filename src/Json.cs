/*
 * Records for the stats file: Data pairs a name with a count, and DataList wraps a list of them
 * for JsonUtility.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Data
{
    public string Name;
    public int Num;
    public Data(string name, int num)
    {
        this.Name = name;
        this.Num = num;
    }
}
[SerializeField]
public class DataList
{
    public List<Data> datas;
    public DataList()
    {
        datas=new List<Data>();
    }
}

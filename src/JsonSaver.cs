/*
 * Updates one stat in data.json: it reads and parses the file, sets Num on the first entry whose
 * Name matches, and rewrites the whole file. With no match, the file is rewritten unchanged.
 */
using UnityEngine;
using TMPro;

public class JsonSaver : MonoBehaviour
{
    void writeData(string name ,int num)
    {
        string pathUrl = Application.streamingAssetsPath + "\\data.json";
        DataList list = JsonUtility.FromJson<DataList>(System.IO.File.ReadAllText(pathUrl));
        foreach(Data data in list.datas)
        {
            if(data.Name == name)
            {
                data.Num = num;
                break;
            }
        }
        string json=JsonUtility.ToJson(list);
        System.IO.File.WriteAllText(pathUrl, json);
    }
}

/*
 * Shows saved stats in UI text. Start first creates data.json under StreamingAssets with Kills,
 * WinRonds and Wins set to 0 if the file is missing. It then sets each listed text to the count
 * whose Name matches that text's GameObject name.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class JsonLoader : MonoBehaviour
{
    [SerializeField]
    List<TMP_Text> textList=new List<TMP_Text>();
    public int readData(string name)
    {
        DataList datalist = JsonUtility.FromJson<DataList>(System.IO.File.ReadAllText(Application.streamingAssetsPath+"\\data.json"));
        foreach (Data data in datalist.datas)
        {
            if(data.Name == name)
            {
                return data.Num;
            }
        }
        // An unknown name yields 0, and the file is read and parsed again on every call.
        return 0;
    }

    void initJson()
    {
        string pathUrl = Application.streamingAssetsPath+"\\data.json";
        if(!System.IO.File.Exists(pathUrl))
        {
            DataList list = new DataList();
            list.datas.Add(new Data("Kills", 0));
            list.datas.Add(new Data("WinRonds",0));
            list.datas.Add(new Data("Wins", 0));
            string json = JsonUtility.ToJson(list);
            Debug.Log(json);
            System.IO.File.WriteAllText(pathUrl,json);
        }
    }
    private void Start()
    {
        // This must run first, because ReadAllText throws when the file is absent.
        initJson();
        foreach (TMP_Text text in textList)
        {
            text.text = readData(text.gameObject.name).ToString();
        }
    }

}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RecordsTests
{
    static readonly string file = Application.streamingAssetsPath + "\\data.json";

    static List<string> Show(params string[] names)
    {
        List<TMP_Text> texts = null;
        Engine.Start(new List<Action> { () =>
        {
            texts = names.Select(name => new GameObject(name).AddComponent<TMP_Text>()).ToList();
            Engine.Set(new GameObject("Records").AddComponent<JsonLoader>(), "textList", texts);
        } }, 0);
        Engine.Step();
        return texts.Select(text => text.text).ToList();
    }

    [Fact]
    public void RecordsStartAtZeroAndShowWhatTheFileHolds()
    {
        File.Delete(file);
        Assert.Equal(new[] { "0", "0", "0" }, Show("Kills", "WinRonds", "Wins"));
        Assert.Contains("\"WinRonds\"", File.ReadAllText(file));
        File.WriteAllText(file, "{\"datas\":[{\"Name\":\"Kills\",\"Num\":4},{\"Name\":\"Wins\",\"Num\":2}]}");
        Assert.Equal(new[] { "2", "4", "0" }, Show("Wins", "Kills", "Deaths"));
        Assert.Contains("\"Num\":4", File.ReadAllText(file));
    }
}

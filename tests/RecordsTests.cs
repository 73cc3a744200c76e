/*
 * Checks that the three record texts read zero when the JSON file in streaming assets is missing,
 * and otherwise show the counts it holds, matched by each record's object name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RecordsTests
{
    static readonly string file = Application.streamingAssetsPath + "\\data.json";

    static List<string> Show(string firstName)
    {
        Game.Start();
        // Renaming the first record's object before the engine steps picks which stored entry it
        // shows.
        Game.records[0].gameObject.name = firstName;
        Engine.Step();
        return Game.records.Select(text => text.text).ToList();
    }

    [Fact]
    public void RecordsStartAtZeroAndShowWhatTheFileHolds()
    {
        File.Delete(file);
        Assert.Equal(new[] { "0", "0", "0" }, Show("Kills"));
        Assert.Contains("\"WinRonds\"", File.ReadAllText(file));
        File.WriteAllText(file, "{\"datas\":[{\"Name\":\"Kills\",\"Num\":4},{\"Name\":\"Wins\",\"Num\":2}]}");
        Assert.Equal(new[] { "4", "0", "2" }, Show("Kills"));
        // The file has no Deaths entry, so the first record shows 0.
        Assert.Equal(new[] { "0", "0", "2" }, Show("Deaths"));
        Assert.Contains("\"Num\":4", File.ReadAllText(file));
    }
}

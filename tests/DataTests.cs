/*
 * Checks the data layer. XMLManager saves and loads single objects and lists through files,
 * bundled resources and PlayerPrefs. LogicUtils.FillDictionary builds a keyed map from a resource,
 * and JSONObject handles an error flag and atlas/sprite lookup. Missing or empty sources are
 * expected to yield null plus a printed error, and Output captures that error from the console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
    [Fact]
    public void XmlRoundTripsThroughFileListResourceAndPlayerPrefs()
    {
        // The folder is unique and ends with the separator, because Save and Load join folder and
        // name directly, as in folder + "one.xml".
        string folder = Path.Combine(Path.GetTempPath(), "xml" + Guid.NewGuid()) + Path.DirectorySeparatorChar;
        XMLManager.Save(new LootChance { Round = 2, Weight = 1.5f }, folder, "one");
        XMLManager.Save(new List<LootChance> { new LootChance { Round = 3 }, new LootChance { Round = 4 } }, folder, "list");
        Assert.Equal(1.5f, XMLManager.Load<LootChance>(folder + "one.xml").Weight);
        Assert.Equal(new[] { 3, 4 }, XMLManager.Load<List<LootChance>>(folder + "list.xml").Select(c => c.Round));
        // Loading a missing file gives null rather than throwing.
        Assert.Null(XMLManager.Load<LootChance>(folder + "missing.xml"));
        Directory.Delete(folder, true);

        // The bundled Levels resource holds five levels with enemy counts 3, 5, 7, 9 and 12. It is
        // read both as a list and as one List object.
        Assert.Equal(new[] { 3, 5, 7, 9, 12 }, XMLManager.LoadListFromResource<LevelData>("Levels").Select(l => l.EnemyCount));
        Assert.Equal(5, XMLManager.LoadFromResource<List<LevelData>>("Levels").Count);
        Assert.Contains("Did not find a resource file.", Output(() => Assert.Null(XMLManager.LoadFromResource<List<LevelData>>("Nope"))));

        PlayerPrefs.SetString("empty", "");
        XMLManager.SaveToPlayerPrefs(new LootChance { Round = 7, Weight = 0.25f }, "chance");
        // Engine.Reset runs between the save and the load, so the value has to come back from the
        // persisted PlayerPrefs.json, not from memory.
        Engine.Reset();
        Assert.Equal(0.25f, XMLManager.LoadFromPlayerPrefs<LootChance>("chance").Weight);
        // An empty stored string and an absent key both load as null.
        Assert.Null(XMLManager.LoadFromPlayerPrefs<LootChance>("empty"));
        Assert.Null(XMLManager.LoadFromPlayerPrefs<LootChance>("absent"));
        File.Delete("PlayerPrefs.json");
    }

    [Fact]
    public void FillDictionaryKeepsTheFirstOfARepeatedKey()
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "DuplicateLevels.xml");
        // The file goes into the Resources folder beside the test binaries so that FillDictionary
        // can find it by name. Its first two entries share LevelId 1.
        File.WriteAllText(file, "<ArrayOfLevelData><LevelData><LevelId>1</LevelId><EnemyCount>5</EnemyCount></LevelData>"
            + "<LevelData><LevelId>1</LevelId><EnemyCount>9</EnemyCount></LevelData>"
            + "<LevelData><LevelId>2</LevelId><EnemyCount>4</EnemyCount></LevelData></ArrayOfLevelData>");
        Dictionary<int, LevelData> levels = null;
        string output = Output(() => levels = LogicUtils.FillDictionary<int, LevelData>("DuplicateLevels", l => l.LevelId));
        File.Delete(file);
        // The first LevelId 1 entry (5 enemies) is kept and the repeat is dropped with a printed
        // error. Key 2 still loads.
        Assert.Equal(new[] { 1, 2 }, levels.Keys);
        Assert.Equal(5, levels[1].EnemyCount);
        Assert.Contains("Error: Duplicate key 1 in DuplicateLevels", output);
    }

    [Fact]
    public void JsonErrorFlagMessageAndAtlasSprite()
    {
        JSONObject json = new JSONObject("{\"error\":\"boom\",\"icon\":{\"atlas\":\"ui\",\"sprite\":\"star\"},\"half\":{\"atlas\":\"ui\"}}");
        Assert.False(json.IsError());
        // The JSON has an "error" field, yet GetErrorMessage returns empty until SetIsError is
        // called. SetIsError(false) hides the message again.
        Assert.Equal("", json.GetErrorMessage());
        json.SetIsError();
        Assert.True(json.IsError());
        Assert.Equal("boom", json.GetErrorMessage());
        json.SetIsError(false);
        Assert.False(json.IsError());
        Assert.Equal("", json.GetErrorMessage());
        Assert.Equal(("ui", "star"), json.GetAtlasAndSprite("icon"));
        // When the sprite field is missing, the sprite comes back null. When the key itself is
        // missing, both parts come back null.
        Assert.Equal(("ui", (string)null), json.GetAtlasAndSprite("half"));
        Assert.Equal(((string)null, (string)null), json.GetAtlasAndSprite("none"));
    }
}

/*
 * On a first launch with no PlayerPrefs.json, ProfileManager should make an 8-character name with
 * sensitivity 5. That name, and later ChangeName and ChangeSensitivity values, must survive
 * relaunches.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ProfileTests : GameTest
{
    static ProfileManager Launch()
    {
        // Launch resets the engine and rebuilds scene 0, so only what was written to PlayerPrefs
        // carries over between launches.
        Engine.Reset();
        Scene.Build(0);
        Engine.Step(Frame);
        return ProfileManager.Instance;
    }

    [Fact]
    public void FirstLaunchNameAndChangesPersistAcrossLaunches()
    {
        File.Delete("PlayerPrefs.json");
        string name = Launch().PlayerName;
        Assert.Equal(8, name.Length);
        Assert.Equal(5f, ProfileManager.Instance.Sensitivity);
        Assert.Equal(name, Launch().PlayerName);

        ProfileManager.Instance.ChangeName("Ann");
        ProfileManager.Instance.ChangeSensitivity(2.5f);
        ProfileManager profile = Launch();
        Assert.Equal("Ann", profile.PlayerName);
        Assert.Equal(2.5f, profile.Sensitivity);
        File.Delete("PlayerPrefs.json");
    }
}

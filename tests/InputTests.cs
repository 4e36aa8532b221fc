/*
 * Drives the first lobby player's PlayerInput through SendAction messages. It checks the
 * readyToPlay toggle, the one-frame JumpButtonDown and JumpButtonUp flags, the relayed events, and
 * player naming across lobby joins and leaves.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class InputTests : GameTest
{
    [Fact]
    public void ActionsRelayAsEventsAndEdgeFlagsLastOneFrame()
    {
        GameManager.Instance.StartGame();
        Engine.Step(Frame);
        PlayerInput player = LobbyManager.Instance.Players[0];
        List<bool> jumps = new List<bool>();
        int starts = 0, actions = 0;
        player.JumpChanged += jumps.Add;
        player.StartButtonPressed += () => starts++;
        player.ActionPressed += () => actions++;

        // Each jump press toggles readyToPlay, so a second press in the same frame turns it back
        // off.
        SendAction("Jump", 1f);
        Assert.True(player.readyToPlay);
        Assert.True(player.JumpButtonDown);
        SendAction("Jump", 1f);
        Assert.False(player.readyToPlay);
        // One Step clears JumpButtonDown, while jumpState stays true until the release.
        Engine.Step(Frame);
        Assert.False(player.JumpButtonDown);
        Assert.True(player.jumpState);
        SendAction("Jump", 0f);
        Assert.True(player.JumpButtonUp);
        Assert.False(player.readyToPlay);
        Engine.Step(Frame);
        Assert.False(player.JumpButtonUp);
        Assert.Equal(new[] { true, false }, jumps);

        // Both Start messages together raise StartButtonPressed only once, and Interact raises
        // ActionPressed once.
        SendAction("Start", 0f);
        SendAction("Start", 1f);
        SendAction("Interact", 1f);
        Assert.Equal(1, starts);
        Assert.Equal(1, actions);

        LobbyManager.Instance.Join();
        LobbyManager.Instance.Leave();
        LobbyManager.Instance.Join();
        // After Join, Leave and Join the list holds Player 2 and Player 3, so a freed name is not
        // handed out again.
        Assert.Equal(new[] { "Player 2", "Player 3" }, LobbyManager.Instance.Players.Select(p => p.playerName));
    }
}

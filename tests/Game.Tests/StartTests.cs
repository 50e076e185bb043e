/*
 * Starts the host and checks the default values, then records each change of Game.state over 200
 * frames. It expects the logo to pass through unfade, game, fade, load, unfade and game, ending on
 * TITLE with a Play button and no errors.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void GameComesAliveAndTheLogoLeadsToTheTitleThroughTheFade()
    {
        Play.Start();
        Assert.Equal(100, Game.I["SFX"]);
        Assert.Equal(-1, Game.I["Diff"]);
        Assert.Equal(0, Game.I["Quest"]);
        Assert.Equal("", Game.S["New"]);
        Assert.Equal("[Data]", Data.it.name);
        List<string> states = new List<string> { Game.state };
        for (int i = 0; i < 200; i++)
        {
            Play.Run("frames 1");
            if (states[states.Count - 1] != Game.state) states.Add(Game.state);
        }
        Assert.Equal(new[] { "unfade", "game", "fade", "load", "unfade", "game" }, states);
        Assert.Equal("TITLE", Game.Level);
        Assert.NotNull(Play.Find("Play"));
        Assert.Empty(Engine.Errors);
    }
}

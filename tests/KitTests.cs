/*
 * Checks ModOptions parsing against options placed in AppDomain data. Checks Sfx by reading back
 * the state the FMOD stub channels keep. Tests that set options or call Application.Quit change
 * static state that the other tests also see.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using AGDKit;
using FMOD;
using UnityEngine;
using Xunit;

// One class, since the tests share AppDomain data and Sfx's caches.
public class KitTests
{
    [Fact]
    public void ReadsModSettings()
    {
        AppDomain.CurrentDomain.SetData("agd.options", new Dictionary<string, string> { ["m.name"] = "Bob", ["m.speed"] = "0.5", ["m.count"] = "2.6", ["m.on"] = "true" });
        AppDomain.CurrentDomain.SetData("agd.options.v", 3);
        Assert.Equal(3, ModOptions.Version);
        Assert.Equal("Bob", ModOptions.Raw("m", "name"));
        Assert.Equal("Bob", ModOptions.Str("m", "name", "x"));
        Assert.Equal(0.5f, ModOptions.Float("m", "speed", 1f));
        // The value "2.6" gives 3 here, and the test below expects "2.5" to give 2, which together
        // fit rounding half to even.
        Assert.Equal(3, ModOptions.Int("m", "count", 0));
        Assert.True(ModOptions.Bool("m", "on", false));
    }

    [Fact]
    public void SettingsParseStrictlyAndFallBack()
    {
        // German culture writes decimals with a comma, so Float still reading "1.5" as 1.5 shows
        // that parsing ignores the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        AppDomain.CurrentDomain.SetData("agd.options", new Dictionary<string, string> { ["m.f"] = "1.5", ["m.i"] = "2.5", ["m.b"] = "True", ["m.bad"] = "fast" });
        Assert.Equal(1.5f, ModOptions.Float("m", "f", 0f));
        Assert.Equal(2, ModOptions.Int("m", "i", 0));
        // For Bool the expected result is false, not the fallback true, even though "True" differs
        // from "true" only in case.
        Assert.False(ModOptions.Bool("m", "b", true));
        Assert.Equal(7f, ModOptions.Float("m", "bad", 7f));
        Assert.Equal("x", ModOptions.Str("m", "absent", "x"));
        // With the options table cleared, Bool has nothing to read and returns its fallback.
        AppDomain.CurrentDomain.SetData("agd.options", null);
        Assert.True(ModOptions.Bool("m", "b", true));
    }

    [Fact]
    public void PlaysA3DOneShotOnceLoaded()
    {
        var ch = Sfx.Play("bell.wav", new Vector3(1, 2, 3), 0.5f, 1.2f).State;
        Assert.Equal(Sfx.DiegeticBus, ch.Group.Bus);
        Assert.Equal(3f, ch.Position.z);
        Assert.Equal(0.5f, ch.Volume);
        Assert.Equal(1.2f, ch.Pitch);
        Assert.False(ch.Paused);
        // Mode is a set of flags, so masking with _3D checks that flag alone.
        Assert.Equal(MODE._3D, ch.Sound.State.Mode & MODE._3D);
        // The same SoundState means the second Play reused the cached 3D sound rather than
        // creating another.
        Assert.Same(ch.Sound.State, Sfx.Play("bell.wav", default).State.Sound.State);
    }

    [Fact]
    public void LoopsMovesAndPolls()
    {
        var ch = Sfx.PlayLoop("bell.wav", new Vector3(1, 0, 0));
        // In FMOD, a loop count of -1 means looping forever.
        Assert.Equal(-1, ch.State.LoopCount);
        Sfx.SetPosition(ch, new Vector3(4, 5, 6));
        Assert.Equal(6f, ch.State.Position.z);
        Assert.True(Sfx.IsPlaying(ch));
    }

    [Fact]
    public void Plays2DOnTheUiBus()
    {
        var ch = Sfx.Play2D("bell.wav").State;
        Assert.Equal(Sfx.UiBus, ch.Group.Bus);
        Assert.Equal(MODE._2D, ch.Sound.State.Mode & MODE._2D);
        // The 2D sound has a different SoundState from the 3D one for the same file, so the cache
        // keeps the two modes apart.
        Assert.NotSame(ch.Sound.State, Sfx.Play("bell.wav", default).State.Sound.State);
    }

    [Fact]
    public void QuitReleasesCachedSoundsEveryTime()
    {
        var first = Sfx.Play("bell.wav", default);
        Application.Quit();
        // The stub reports a channel whose sound was released as not playing.
        Assert.False(Sfx.IsPlaying(first));
        var second = Sfx.Play("bell.wav", default);
        // A fresh SoundState after the quit shows the cache was emptied rather than reused.
        Assert.NotSame(first.State.Sound.State, second.State.Sound.State);
        // A second quit must release again, and Kit.OnShutdown unhooks each handler after it runs
        // once.
        Application.Quit();
        Assert.True(second.State.Sound.State.Released);
    }

    [Fact]
    public void MissingFileGivesAChannelThatDoesNotPlay()
    {
        var ch = Sfx.Play("missing.wav", default);
        // A channel without a handle is one whose State is null.
        Assert.False(ch.hasHandle());
        // IsPlaying has to give false here without reaching the stub's isPlaying, which reads
        // through that null state.
        Assert.False(Sfx.IsPlaying(ch));
    }
}

/*
 * Stores an options table and a version number in AppDomain data, where ModOptions reads them. It
 * then drives Sfx through a 3D one-shot, a moving loop, a 2D sound, a missing file and a quit,
 * printing the stub channel state that each call leaves behind.
 */
using System;
using System.Collections.Generic;
using AGDKit;
using UnityEngine;

// Plays the game's part: hands over a mod's options, lets the mod play its sounds, then quits.
AppDomain.CurrentDomain.SetData("agd.options", new Dictionary<string, string> { ["demo.volume"] = "0.75", ["demo.loud"] = "true" });
AppDomain.CurrentDomain.SetData("agd.options.v", 2);
// The stored string "0.75" becomes the volume passed to the 3D one-shot below.
var volume = ModOptions.Float("demo", "volume", 1f);
Console.WriteLine($"options v{ModOptions.Version}: volume {volume}, loud {ModOptions.Bool("demo", "loud", false)}, name {ModOptions.Str("demo", "name", "(fallback)")}");
var shot = Sfx.Play("bell.wav", new Vector3(1, 2, 3), volume).State;
Console.WriteLine($"3D: {shot.Group.Bus} at ({shot.Position.x}, {shot.Position.y}, {shot.Position.z}), volume {shot.Volume}");
var loop = Sfx.PlayLoop("bell.wav", new Vector3(0, 0, 0));
Sfx.SetPosition(loop, new Vector3(4, 0, 5));
Console.WriteLine($"loop: moved to ({loop.State.Position.x}, {loop.State.Position.y}, {loop.State.Position.z}), playing {Sfx.IsPlaying(loop)}");
var ui = Sfx.Play2D("bell.wav", 0.5f).State;
Console.WriteLine($"2D: {ui.Group.Bus}, volume {ui.Volume}");
// The tests expect a file that is not found to give a channel with no handle.
Console.WriteLine($"missing: has handle {Sfx.Play("nope.wav", default).hasHandle()}");
Application.Quit();
// Quitting raises Application.quitting, and the tests expect cached sounds to be released then, so
// this shows whether the loop still counts as playing.
Console.WriteLine($"after quit: loop playing {Sfx.IsPlaying(loop)}");

/*
 * Loads FMOD core sounds from the kit's asset folder and plays them, sending 3D effects to the
 * diegetic SFX bus and 2D ones to the UI bus. Load caches each sound per path and 2D/3D mode, and
 * Group caches each bus's channel group; the Play methods use both. Each channel starts paused, so
 * its settings apply before it is heard. A shutdown hook, registered on the first successful load,
 * releases every cached sound and empties both caches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FMOD;
using UnityEngine;
using Debug = UnityEngine.Debug;
using File = System.IO.File;
using FMODSound = FMOD.Sound;

namespace AGDKit
{
    public static class Sfx
    {
        public static FMODSound Load(string relative, bool threeD = true)
        {
            // The mode suffix keeps 2D and 3D loads of the same file as separate cached sounds.
            var key = relative + (threeD ? "|3d" : "|2d");
            if (_sounds.TryGetValue(key, out var existing)) return existing;

            var path = Kit.Asset(relative);
            // A missing file returns a sound with no handle, which every Play method checks with
            // hasHandle before playing.
            if (!File.Exists(path)) { Kit.Warn("missing sound " + path); return default; }

            var mode = MODE.CREATESAMPLE | MODE.LOOP_OFF | (threeD ? MODE._3D | MODE._3D_LINEARSQUAREROLLOFF : MODE._2D);
            var r = FMODUnity.RuntimeManager.CoreSystem.createSound(path, mode, out var snd);
            // A failed creation is returned without being cached, so a later call tries again.
            if (r != RESULT.OK) { Kit.Warn("FMOD createSound " + relative + ": " + r); return snd; }
            if (threeD) snd.set3DMinMaxDistance(2f, 60f);

            _sounds[key] = snd;
            // Resetting _hooked inside the callback lets the first Load after shutdown register a
            // new hook.
            if (!_hooked) { _hooked = true; Kit.OnShutdown(() => { foreach (var s in _sounds.Values) s.release(); _sounds.Clear(); _groups.Clear(); _hooked = false; }); }
            return snd;
        }

        public const string DiegeticBus = "bus:/SFX/SFX_Diegetic";
        public const string UiBus = "bus:/SFX/SFX_UI";

        static ChannelGroup Group(string bus)
        {
            if (_groups.TryGetValue(bus, out var g)) return g;
            try
            {
                var b = FMODUnity.RuntimeManager.GetBus(bus);
                // Locking the bus and flushing pending Studio commands makes its channel group
                // exist before getChannelGroup asks for it.
                b.lockChannelGroup();
                FMODUnity.RuntimeManager.StudioSystem.flushCommands();
                if (b.getChannelGroup(out g) == RESULT.OK) { _groups[bus] = g; return g; }
            }
            catch (Exception e) { Kit.Warn("bus " + bus + ": " + e.Message); }
            // The master group fallback is not cached, so the bus lookup runs again on the next
            // call.
            FMODUnity.RuntimeManager.CoreSystem.getMasterChannelGroup(out g);
            return g;
        }

        public static FMOD.Channel Play(string relative, Vector3 position, float volume = 1f, float pitch = 1f)
        {
            FMOD.Channel ch = default;
            var snd = Load(relative);
            if (!snd.hasHandle()) return ch;
            // The channel starts paused so position, volume and pitch are set before anything is
            // heard; velocity is left at zero.
            FMODUnity.RuntimeManager.CoreSystem.playSound(snd, Group(DiegeticBus), true, out ch);
            var p = new VECTOR { x = position.x, y = position.y, z = position.z };
            var v = new VECTOR();
            ch.set3DAttributes(ref p, ref v);
            ch.setVolume(volume);
            ch.setPitch(pitch);
            ch.setPaused(false);
            return ch;
        }

        public static FMOD.Channel PlayLoop(string relative, Vector3 position, float volume = 1f, float minDist = 4f, float maxDist = 45f)
        {
            FMOD.Channel ch = default;
            var snd = Load(relative);
            if (!snd.hasHandle()) return ch;
            FMODUnity.RuntimeManager.CoreSystem.playSound(snd, Group(DiegeticBus), true, out ch);
            ch.setMode(MODE.LOOP_NORMAL);
            // A loop count of -1 repeats until the channel is stopped.
            ch.setLoopCount(-1);
            // These per-channel distances replace the 2 to 60 range set on the cached sound in
            // Load.
            ch.set3DMinMaxDistance(minDist, maxDist);
            SetPosition(ch, position);
            ch.setVolume(volume);
            ch.setPaused(false);
            return ch;
        }

        public static void SetPosition(FMOD.Channel ch, Vector3 position)
        {
            var p = new VECTOR { x = position.x, y = position.y, z = position.z };
            var v = new VECTOR();
            ch.set3DAttributes(ref p, ref v);
        }

        public static bool IsPlaying(FMOD.Channel ch)
        {
            // Returns false for a channel with no handle, or when the isPlaying call does not
            // return OK.
            return ch.hasHandle() && ch.isPlaying(out var p) == RESULT.OK && p;
        }

        public static FMOD.Channel Play2D(string relative, float volume = 1f, float pitch = 1f)
        {
            FMOD.Channel ch = default;
            var snd = Load(relative, threeD: false);
            if (!snd.hasHandle()) return ch;
            FMODUnity.RuntimeManager.CoreSystem.playSound(snd, Group(UiBus), true, out ch);
            ch.setVolume(volume);
            ch.setPitch(pitch);
            ch.setPaused(false);
            return ch;
        }

        /// <summary>
        /// Keyed by path plus "|3d" or "|2d"; the shutdown hook releases and clears these entries.
        /// </summary>
        static readonly Dictionary<string, FMODSound> _sounds = new Dictionary<string, FMODSound>();
        static readonly Dictionary<string, ChannelGroup> _groups = new Dictionary<string, ChannelGroup>();
        static bool _hooked;
    }
}

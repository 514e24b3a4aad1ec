// Stand-in for FMOD, the audio engine, and its Unity integration: there is no audio device, so
// sounds and channels only keep what they are given, for a caller to read back.
namespace FMOD
{
    public enum MODE : uint { LOOP_OFF = 0x1, LOOP_NORMAL = 0x2, _2D = 0x8, _3D = 0x10, CREATESAMPLE = 0x100, _3D_LINEARSQUAREROLLOFF = 0x200000 }

    public enum RESULT { OK, ERR_INVALID_HANDLE, ERR_NOTREADY }

    public struct VECTOR
    {
        public float x, y, z;
    }

    public class SoundState
    {
        public string Path;
        public MODE Mode;
        public float MinDistance, MaxDistance;
        public bool Released;
    }

    // A struct as in FMOD, so a default one has no handle; its state is shared by every copy.
    public struct Sound
    {
        public SoundState State;

        public bool hasHandle() => State != null;
        public void set3DMinMaxDistance(float min, float max) { State.MinDistance = min; State.MaxDistance = max; }
        public void release() => State.Released = true;
    }

    public class ChannelState
    {
        public Sound Sound;
        public ChannelGroup Group;
        public MODE Mode;
        public VECTOR Position;
        public float Volume = 1f, Pitch = 1f;
        public bool Paused;
        public int LoopCount;
        public float MinDistance, MaxDistance;
    }

    public struct Channel
    {
        public ChannelState State;

        public bool hasHandle() => State != null;
        /// <summary>
        /// The velocity is ignored here, whereas real FMOD stores it for Doppler.
        /// </summary>
        public void set3DAttributes(ref VECTOR position, ref VECTOR velocity) => State.Position = position;
        public void setVolume(float volume) => State.Volume = volume;
        public void setPitch(float pitch) => State.Pitch = pitch;
        public void setPaused(bool paused) => State.Paused = paused;
        public void setMode(MODE mode) => State.Mode = mode;
        public void setLoopCount(int count) => State.LoopCount = count;
        public void set3DMinMaxDistance(float min, float max) { State.MinDistance = min; State.MaxDistance = max; }

        // A channel whose sound was released is stale.
        public RESULT isPlaying(out bool playing)
        {
            playing = !State.Sound.State.Released;
            return playing ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }
    }

    public struct ChannelGroup
    {
        public string Bus;
    }

    public struct System
    {
        public RESULT createSound(string path, MODE mode, out Sound sound)
        {
            // This always succeeds, whatever the path, whereas real FMOD reports an error, such as
            // a file not found, and gives no sound.
            sound = new Sound { State = new SoundState { Path = path, Mode = mode } };
            return RESULT.OK;
        }

        public RESULT playSound(Sound sound, ChannelGroup group, bool paused, out Channel channel)
        {
            channel = new Channel { State = new ChannelState { Sound = sound, Group = group, Mode = sound.State.Mode, Paused = paused } };
            return RESULT.OK;
        }

        public RESULT getMasterChannelGroup(out ChannelGroup group)
        {
            group = new ChannelGroup { Bus = "master" };
            return RESULT.OK;
        }
    }
}

namespace FMOD.Studio
{
    public struct Bus
    {
        public string Path;
        bool _locked;

        public void lockChannelGroup() => _locked = true;

        public RESULT getChannelGroup(out ChannelGroup group)
        {
            group = _locked ? new ChannelGroup { Bus = Path } : default;
            return _locked ? RESULT.OK : RESULT.ERR_NOTREADY;
        }
    }

    public struct System
    {
        /// <summary>
        /// This body is empty here, whereas in FMOD Studio it waits until queued commands, such as
        /// a bus lock, have been carried out.
        /// </summary>
        public void flushCommands() { }
    }
}

namespace FMODUnity
{
    public static class RuntimeManager
    {
        public static FMOD.System CoreSystem => default;
        public static FMOD.Studio.System StudioSystem => default;

        public static FMOD.Studio.Bus GetBus(string path) => new FMOD.Studio.Bus { Path = path };
    }
}

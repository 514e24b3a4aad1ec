/*
 * Payload sent through FishNet broadcasts, holding an index, a serial and an age.
 */
using FishNet.Broadcast;

namespace GentlemensMutators
{
    public struct MutInfo : IBroadcast
    {
        public int Index;
        public int Serial;
        public float Age;
    }
}

// Stand-in for FishNet, the networking library: only the broadcast marker the mod implements.
namespace FishNet.Broadcast
{
    public interface IBroadcast
    {
    }
}

// Stand-in for Photon (networking library): the ExitGames.Client.Photon enums the chat client uses.
namespace ExitGames.Client.Photon
{
    public enum DebugLevel : byte
    {
    }

    public enum ConnectionProtocol : byte
    {
        Udp = 0
    }
}

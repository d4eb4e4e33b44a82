// Stand-in for the Photon client library (ExitGames.Client.Photon): only the members the game calls.
// No network is used: the peer hands each operation to the in-process StandInGameServer, reached only
// when the address given to Connect equals StandInGameServer.Address (set by the host). Replies and
// status changes are queued and reach the listener only inside Service(), on the caller's thread.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol : byte { Udp = 0 }

    public enum DebugLevel : byte { }

    public enum StatusCode
    {
        ExceptionOnConnect = 1023,
        Connect = 1024,
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    public class EventData { }

    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnOperationResponse(OperationResponse operationResponse);
        void OnStatusChanged(StatusCode statusCode);
        void OnEvent(EventData eventData);
    }

    public class PhotonPeer
    {
        readonly IPhotonPeerListener listener;
        readonly Queue<System.Action> pending = new Queue<System.Action>();
        bool Connected;

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            this.listener = listener;
        }

        public bool Connect(string serverAddress, string applicationName)
        {
            bool ok = StandInGameServer.Address != null && serverAddress == StandInGameServer.Address;
            Connected = ok;
            pending.Enqueue(() => listener.OnStatusChanged(ok ? StatusCode.Connect : StatusCode.ExceptionOnConnect));
            return true;
        }

        /// <summary>Sends the operation to the stand-in server; false when not connected.</summary>
        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            if (!Connected) return false;
            OperationResponse r = StandInGameServer.Handle(customOpCode, customOpParameters);
            if (r != null) pending.Enqueue(() => listener.OnOperationResponse(r));
            return true;
        }

        /// <summary>Delivers everything queued so far to the listener.</summary>
        public void Service()
        {
            while (pending.Count > 0) pending.Dequeue()();
        }
    }
}

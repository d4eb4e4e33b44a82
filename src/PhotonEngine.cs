/*
 * Owns the single static Photon peer. Request objects register under an operation code and receive
 * the matching responses; events are ignored.
 */
using System.Collections.Generic;
using BtjjAndServer;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// Photon连接: creates and connects Peer to serverAddress (set from the settings), services it
/// every frame and routes each response to the Request registered for its code.
/// </summary>
public class PhotonEngine : MonoBehaviour, IPhotonPeerListener
{
    public static PhotonEngine _in;
    public static PhotonPeer Peer;
    public static string username;

    public string serverAddress;
    public string applicationName = "BtjjAndServer";

    /// <summary>
    /// Holds one Request per code: calling AddRequest with a code already in use replaces the
    /// earlier Request.
    /// </summary>
    private Dictionary<OperationCode, Request> requestDict = new Dictionary<OperationCode, Request>();

    void Awake()
    {
        _in = this;
        Peer = new PhotonPeer(this, ConnectionProtocol.Udp);
        // Connecting in Awake needs serverAddress to be set already in the inspector. The outcome
        // arrives later in OnStatusChanged.
        Peer.Connect(serverAddress, applicationName);
    }

    void Update()
    {
        // Service sends queued commands and dispatches incoming ones, so the listener callbacks
        // run here on the main thread, once per frame.
        Peer.Service();
    }

    public void AddRequest(Request request, OperationCode code)
    {
        requestDict[code] = request;
    }

    public void RemoveRequest(Request request)
    {
        // Loops over a copy of the keys because entries are removed during the loop. Every code
        // mapped to request is dropped.
        foreach (OperationCode code in new List<OperationCode>(requestDict.Keys))
        {
            if (requestDict[code] == request) requestDict.Remove(code);
        }
    }

    public void DebugReturn(DebugLevel level, string message)
    {
        Debug.Log(level + ":" + message);
    }

    public void OnOperationResponse(OperationResponse operationResponse)
    {
        Request request;
        // A response whose code has no registered Request is ignored.
        if (requestDict.TryGetValue((OperationCode)operationResponse.OperationCode, out request))
        {
            request.OnOperationResponse(operationResponse);
        }
    }

    public void OnStatusChanged(StatusCode statusCode)
    {
        Debug.Log("Photon:" + statusCode);
    }

    public void OnEvent(EventData eventData)
    {
    }
}

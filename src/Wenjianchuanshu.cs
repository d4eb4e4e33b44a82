/*
 * Uploads the save bytes under key 4, with txtname plus difficulty as the name under key 3 and the
 * logged-in username under key 0. Replies are ignored.
 */
using BtjjAndServer;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;


public class Wenjianchuanshu : Request
{
    public string txtname;
    public byte[] save;
    public override void DefaultRequset()
    {
        Dictionary<byte, object> dic = new Dictionary<byte, object>();
        dic.Add(4,save);
        dic.Add(3, txtname+ GameManager._instance.difficulty);
        dic.Add(0, PhotonEngine.username);

        PhotonEngine.Peer.OpCustom((byte)Opcode, dic, true);
    }

    public override void OnOperationResponse(OperationResponse operationResponse)
    {
    }
}

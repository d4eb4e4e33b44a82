/*
 * Base for request components. A subclass sets Opcode, sends in DefaultRequset and handles replies
 * in OnOperationResponse, and each instance registers with PhotonEngine on Start and unregisters
 * on OnDestroy.
 */
using BtjjAndServer;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// 请求基类
/// </summary>
public abstract class Request : MonoBehaviour
{
    public OperationCode Opcode;

    void Start()
    {
        // A request starting in registration mode also registers for login replies, since Qiehuan
        // can switch it to login.
        if (Opcode == OperationCode.Register)
        {
            PhotonEngine._in.AddRequest(this, OperationCode.Loging);
        }
        PhotonEngine._in.AddRequest(this, Opcode);
    }
    public abstract void DefaultRequset();

    public abstract void OnOperationResponse(OperationResponse operationResponse);

    public void OnDestroy()
    {
        PhotonEngine._in.RemoveRequest(this);
    }
}

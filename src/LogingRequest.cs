/*
 * Sends a login or registration request built from the account, password and nickname fields, and
 * shows the server's reply. Qiehuan switches the same component between the two modes by changing
 * Opcode and the button labels.
 */
using BtjjAndServer;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LogingRequest : Request
{
    public bool state;
    public Text txt_btn;
    public Text txt_btn1;
    public InputField zhanghao;
    public InputField mima;
    public InputField nicheng;

    public override void DefaultRequset()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters.Add(0, zhanghao.text);

        parameters.Add(1, mima.text);

        // The nickname is sent under key 2 only in registration mode. Login sends keys 0 and 1
        // only.
        if (Opcode == OperationCode.Register)
        {
            parameters.Add(2, nicheng.text);
        }

        PhotonEngine.Peer.OpCustom((byte)Opcode, parameters, true);
    }

    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        Dictionary<byte, object> data = operationResponse.Parameters;
        object msg;
        if (Opcode == OperationCode.Loging)
        {
            // A login reply with any parameters counts as success, and key 0 holds the name shown
            // in the welcome message. An empty reply shows the wrong-account-or-password prompt.
            if (data.Count > 0)
            {
                data.TryGetValue(0, out msg);
                // The account name is kept on PhotonEngine so later requests, such as the save
                // upload in Wenjianchuanshu, can send it.
                PhotonEngine.username = zhanghao.text;
                Xinxi_ui._instance.TextShow("欢迎登录" + msg.ToString(), 5f);
            }
            else
            {
                Xinxi_ui._instance.TextShow("帐号或密码错误,请重新输入", 3f);
            }
        }
        else if (Opcode == OperationCode.Register)
        {
            // A registration reply always shows key 0 as its message, whether or not registration
            // succeeded.
            data.TryGetValue(0, out msg);
            Xinxi_ui._instance.TextShow(msg.ToString(), 5f);
        }
    }

    public void Loging()
    {
        DefaultRequset();
    }

    public void Qiehuan()
    {

        // The nickname field is shown only in registration mode, which matches the key-2 parameter
        // added in DefaultRequset.
        if (Opcode == OperationCode.Loging)
        {
            Opcode = OperationCode.Register;
            txt_btn.text = "注册";
            txt_btn1.text = "已有帐号,点此去登录";
            nicheng.gameObject.SetActive(true);
        }
        else
        {
            Opcode = OperationCode.Loging;
            txt_btn.text = "登录";
            txt_btn1.text = "没有帐号,点此去注册";
            nicheng.gameObject.SetActive(false);
        }
    }
}

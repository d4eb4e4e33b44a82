// Stand-in for the game's Photon server (not rebuilt): an in-process server that does the plain work
// the client expects. Reached through ExitGames.Client.Photon.PhotonPeer when the peer connects to
// StandInGameServer.Address (a setting the host passes; null = no server).
using System.Collections.Generic;
using ExitGames.Client.Photon;

public static class StandInGameServer
{
    // Mirror of BtjjAndServer.OperationCode in src (the stubs cannot reference the game assembly).
    // Any other code (ShijianManager's test operation 1) gets a reply with no parameters.
    public const byte Loging = 0, Register = 2, Wenjianchuanshu = 3;

    /// <summary>The address the peer must connect to, e.g. "127.0.0.1:5055".</summary>
    public static string Address;

    public class Account { public string Password; public string Name; }

    /// <summary>Registered accounts by account id.</summary>
    public static readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();

    /// <summary>Uploaded saves: account -> save name -> bytes.</summary>
    public static readonly Dictionary<string, Dictionary<string, byte[]>> Saves = new Dictionary<string, Dictionary<string, byte[]>>();

    public static void Reset()
    {
        Accounts.Clear();
        Saves.Clear();
    }

    /// <summary>Handles one operation; parameter keys: 0 account, 1 password, 2 nickname, 3 save name, 4 save bytes.</summary>
    public static OperationResponse Handle(byte code, Dictionary<byte, object> p)
    {
        var r = new OperationResponse { OperationCode = code };
        string account = Get(p, 0) as string;
        switch (code)
        {
            case Register:
                if (string.IsNullOrEmpty(account) || Accounts.ContainsKey(account))
                    r.Parameters[0] = "帐号已存在,请换一个帐号";
                else
                {
                    string nick = Get(p, 2) as string;
                    Accounts[account] = new Account { Password = Get(p, 1) as string ?? "", Name = string.IsNullOrEmpty(nick) ? account : nick };
                    r.Parameters[0] = "注册成功";
                }
                break;
            case Loging:
                Account a;
                if (account != null && Accounts.TryGetValue(account, out a) && a.Password == (Get(p, 1) as string ?? ""))
                    r.Parameters[0] = a.Name;
                break;
            case Wenjianchuanshu:
                string name = Get(p, 3) as string;
                byte[] data = Get(p, 4) as byte[];
                if (account != null && Accounts.ContainsKey(account) && name != null && data != null)
                {
                    Dictionary<string, byte[]> mine;
                    if (!Saves.TryGetValue(account, out mine)) Saves[account] = mine = new Dictionary<string, byte[]>();
                    mine[name] = (byte[])data.Clone();
                    System.Console.WriteLine("server: stored save " + name + " of " + account + " (" + data.Length + " bytes)");
                }
                break;
        }
        return r;
    }

    static object Get(Dictionary<byte, object> p, byte key)
    {
        object v;
        return p != null && p.TryGetValue(key, out v) ? v : null;
    }
}

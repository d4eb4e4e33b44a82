/*
 * Drives the login panel and the client's JSON link through World's text commands, then checks the
 * messages shown, the logged-in name, the uploaded save and the life of the link's thread. Fresh
 * resets the game server and the remembered username, then builds the world or starts game 0. Send
 * types into the fields, clicks, waits and returns the info text. Logged captures console output
 * while an action runs and polls until a condition holds. Every test shares the static server,
 * username and Console.Out, so each one begins with Fresh.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

public class NetworkTests
{
    /// <summary>
    /// Path of the info text that Send returns and that the save test reads after saving.
    /// </summary>
    const string Info = "Game/Xinxi_ui/text";

    static void Fresh(bool start = false)
    {
        // The reset runs before the world is built, so the account "abc", which several tests
        // register, is not already taken by an earlier test.
        StandInGameServer.Reset();
        PhotonEngine.username = null;
        if (start) World.Start(0); else World.Build();
    }

    /// <summary>Types account, password (and nickname) and presses the panel's button.</summary>
    static string Send(string account, string password, string nick = null)
    {
        World.Do("Game/menu/Loging/zhanghao set_text " + account);
        World.Do("Game/menu/Loging/mima set_text " + password);
        if (nick != null) World.Do("Game/menu/Loging/nicheng set_text " + nick);
        World.Do("Game/menu/Loging/btn onClick");
        // The reply is read after 0.2 s of world time, and Send returns whatever the info text
        // holds at that moment.
        World.Wait(0.2f);
        return World.Text(Info);
    }

    /// <summary>Registers (the panel opens in register mode) and switches to login.</summary>
    static void Register(string account, string password, string nick)
    {
        Assert.Equal("注册成功", Send(account, password, nick));
        World.Do("Game/menu/Loging/btn1 onClick");
    }

    static string Logged(Action act, Func<string, bool> until)
    {
        var log = new StringWriter();
        var old = Console.Out;
        // The writer is synchronized because the client's thread can write to the log while the
        // test is reading it.
        Console.SetOut(TextWriter.Synchronized(log));
        // The finally puts the real console writer back even when act throws, so later tests print
        // normally.
        try
        {
            act();
            // Polls every 50 ms for at most 400 rounds, about 20 s, and stops early once until
            // accepts the log; on a timeout the caller's assertion fails on whatever was logged.
            for (int i = 0; i < 400 && !until(log.ToString()); i++) Thread.Sleep(50);
        }
        finally { Console.SetOut(old); }
        return log.ToString();
    }

    [Fact]
    public void RegisterThenLogIn()
    {
        Fresh();
        // A fresh panel opens in register mode, so the button reads 注册 until btn1 switches it to
        // 登录.
        Assert.Equal("注册", World.Text("Game/menu/Loging/btn/Text"));
        Register("abc", "123", "老王");
        Assert.Equal("登录", World.Text("Game/menu/Loging/btn/Text"));
        Assert.Equal("欢迎登录老王", Send("abc", "123"));
        Assert.Equal("abc", PhotonEngine.username);
    }

    [Fact]
    public void WrongPasswordUnknownAccountAndTakenAccountAreRefused()
    {
        Fresh();
        Register("abc", "123", "老王");
        Assert.Equal("帐号或密码错误,请重新输入", Send("abc", "999"));
        Assert.Equal("帐号或密码错误,请重新输入", Send("nobody", "123"));
        // Neither refused login sets the username.
        Assert.Null(PhotonEngine.username);
        // btn1 switches back to register mode, where the taken account is refused; the second btn1
        // returns to login, and the first password still works.
        World.Do("Game/menu/Loging/btn1 onClick");
        Assert.Equal("帐号已存在,请换一个帐号", Send("abc", "555", "小李"));
        World.Do("Game/menu/Loging/btn1 onClick");
        Assert.Equal("欢迎登录老王", Send("abc", "123"));
    }

    [Fact]
    public void SaveIsUploadedForTheLoggedInAccount()
    {
        Fresh();
        Register("abc", "123", "老王");
        Send("abc", "123");
        // Start returns the data folder, so the local save file can be compared byte for byte with
        // what the server stored under account abc and key cundang0.
        string data = World.Start(0);
        World.Do("SaveGame SavesGame");
        Assert.Equal("保存成功", World.Text(Info));
        Assert.Equal(File.ReadAllBytes(Path.Combine(data, "Resources", "cundang0.txt")), StandInGameServer.Saves["abc"]["cundang0"]);
    }

    [Fact]
    public void JsonFrameComesBackWithItsNameLoggedAndTheLinkClosesWithTheScene()
    {
        Fresh(start: true);
        Assert.True(Client.isRun);
        // Logged returns as soon as the name appears in the console. The server's Received list is
        // locked while it is read because another thread adds to it.
        string log = Logged(() => World.Do("Client Send {\"name\":\"abc\",\"n\":1}"), s => s.Contains("\"abc\""));
        Assert.Contains("\"abc\"", log);
        lock (StandInJsonServer.Received) Assert.Contains("{\"name\":\"abc\",\"n\":1}", StandInJsonServer.Received);

        // The thread is kept before the scene closes so the test can wait for it to end after
        // isRun goes false.
        var thread = Client.thread;
        // The condition is always true, so the log is taken straight after the action and its 0.2
        // s wait, without polling.
        log = Logged(() => { World.Do("GameManager SaveReturn"); World.Wait(0.2f); }, s => true);
        Assert.Contains("关闭线程", log);
        Assert.False(Client.isRun);
        Assert.True(thread.Join(10000));
        // Sending on the closed link throws out of World.Do.
        Assert.ThrowsAny<Exception>(() => World.Do("Client Send {\"name\":\"x\"}"));

        // A new game opens the link again.
        World.Do("Game Xinyouxi");
        // Five seconds of world time give the new game time to open the link before the next send.
        World.Wait(5);
        log = Logged(() => World.Do("Client Send {\"name\":\"again\"}"), s => s.Contains("\"again\""));
        Assert.Contains("\"again\"", log);

        // The server closes the link: the client stops receiving rather than spinning on empty reads.
        var me = System.Diagnostics.Process.GetCurrentProcess();
        // busy measures the process's kernel CPU time across one second of sleep.
        Func<double> busy = () => { me.Refresh(); var t = me.PrivilegedProcessorTime; Thread.Sleep(1000); me.Refresh(); return (me.PrivilegedProcessorTime - t).TotalSeconds; };
        StandInJsonServer.Stop();
        Scene.JsonPort = Client.port = 0;                              // the next scene starts a new server
        double closed = busy();                                        // kernel time: empty reads are system calls
        Assert.True(closed < 0.1, "closed " + closed + " s");
    }
}

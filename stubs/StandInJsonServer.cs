// Stand-in for the game's JSON socket server (not rebuilt) that Client talks to: listens on loopback
// and sends every frame it receives back unchanged. A frame is a 4-byte length (BitConverter order)
// followed by that many UTF-8 JSON bytes.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class StandInJsonServer
{
    static TcpListener listener;
    static readonly List<TcpClient> clients = new List<TcpClient>();

    /// <summary>Bodies of the frames received so far (lock it to read).</summary>
    public static readonly List<string> Received = new List<string>();

    /// <summary>Starts listening on 127.0.0.1:port (0 picks a free port); returns the port.</summary>
    public static int Start(int port)
    {
        Stop();
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        TcpListener l = listener;
        new Thread(() => Accept(l)) { IsBackground = true }.Start();
        return ((IPEndPoint)l.LocalEndpoint).Port;
    }

    public static void Stop()
    {
        if (listener == null) return;
        listener.Stop();
        listener = null;
        lock (clients) { foreach (TcpClient c in clients) c.Close(); clients.Clear(); }
    }

    static void Accept(TcpListener l)
    {
        try
        {
            while (true)
            {
                TcpClient c = l.AcceptTcpClient();
                lock (clients) clients.Add(c);
                new Thread(() => Echo(c)) { IsBackground = true }.Start();
            }
        }
        catch (Exception) { } // listener stopped
    }

    static void Echo(TcpClient c)
    {
        try
        {
            NetworkStream s = c.GetStream();
            byte[] head = new byte[4];
            while (ReadAll(s, head))
            {
                int length = BitConverter.ToInt32(head, 0);
                if (length < 0) break;
                byte[] body = new byte[length];
                if (!ReadAll(s, body)) break;
                lock (Received) Received.Add(Encoding.UTF8.GetString(body));
                byte[] frame = new byte[4 + length];
                Buffer.BlockCopy(head, 0, frame, 0, 4);
                Buffer.BlockCopy(body, 0, frame, 4, length);
                s.Write(frame, 0, frame.Length);
            }
        }
        catch (Exception) { } // connection closed
        c.Close();
    }

    static bool ReadAll(NetworkStream s, byte[] buf)
    {
        int got = 0;
        while (got < buf.Length)
        {
            int n = s.Read(buf, got, buf.Length - got);
            if (n <= 0) return false;
            got += n;
        }
        return true;
    }
}

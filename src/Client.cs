/*
 * Connects to a TCP server at ip and port, then receives and sends JSON messages framed with a
 * 4-byte length header. StartThread must run after ip and port are set: it connects, allocates
 * readBuffer and starts a background thread whose run method issues the first asynchronous
 * receive. Each Receive callback adds the new byte count to alread and, once more than four bytes
 * are held, calls dispose. dispose splits out every complete frame (a BitConverter length, then
 * that many UTF-8 bytes) and moves any partial frame to the start of a fresh buffer. Send builds
 * frames with the same header.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;
using UnityEngine;
public class Client
{
    /// <summary>
    /// Size of readBuffer; a frame body may be at most maxBuffer - 4 bytes, as dispose checks.
    /// </summary>
    public static int maxBuffer = 30000;//单次取包
    public static string ip;//服务器地址,由启动设置
    public static int port;
    private static Socket client;//客户端socket
    public static bool isRun = false;//线程开关
    public static Thread thread;//开启线程
    public static ThreadStart ts;
    /// <summary>
    /// Bytes received and not yet discarded, counted from the start of readBuffer; the next receive
    /// writes at this offset.
    /// </summary>
    public static int alread = 0;
    public static byte[] readBuffer;

    /// <summary>
    /// Reset to 0 at the end of every dispose call, so it only holds a value while frames are being
    /// split.
    /// </summary>
    public static int usedByte = 0;//已经经过处理的索引

    /// <summary>
    /// 将线程与网络绑定
    /// </summary>
    public static void StartThread()
    {
        //创建socket实例 tcp
        client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        //连接点
        IPEndPoint ie = new IPEndPoint(IPAddress.Parse(ip), port);
        try
        {
            Debug.Log("连接服务器成功");
            client.Connect(ie);//向服务器发起连接请求
        }
        catch (System.Exception e)
        {
            Debug.Log("连接服务器失败");
            Debug.Log(e.ToString());
            // Returns with isRun still false, so no buffer or receive thread is created.
            return;
        }
        Debug.Log("开始接受网络包");
        isRun = true;
        readBuffer = new byte[maxBuffer];
        //创建线程
        ts = new ThreadStart(run);
        thread = new Thread(ts);
        //设置为后台线程
        thread.IsBackground = true;
        //启动线程
        thread.Start();
    }
    /// <summary>
    /// run 运行
    /// 
    /// </summary>
    public static void run()
    {
        Debug.Log("运行run()");
        // isRun is only set after a successful connect in StartThread.
        if (!isRun)
        {
            return;
        }

        try
        {
            Debug.Log("client.B");
            //开始接受数据包
            client.BeginReceive(readBuffer,//数据流
                                 0,//从哪开始
                                 maxBuffer,//单次取多大
                                 SocketFlags.None,//
                                 new AsyncCallback(Receive),//回调函数
                                 client//客户端socket
                                 );
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }

        // Keeps the thread alive until Close clears isRun; the receiving itself happens in the
        // Receive callbacks.
        while (isRun)
        {

        }
    }
    /// <summary>
    /// 取包
    /// </summary>
    /// <param name="ar"></param>
    private static void Receive(System.IAsyncResult ar)
    {
        Socket esocket = (Socket)ar.AsyncState;//取回调的数据流

        int count = 0;

        try
        {
            // If EndReceive throws, count stays 0 and the check below ends the receive chain.
            count = esocket.EndReceive(ar);
        }
        catch (System.Exception e)
        {
            System.Console.WriteLine("esocket.EndReceive(ar)异常");
            System.Console.WriteLine(e.ToString());
        }

        if (count > 0)
        {
            alread = alread + count;
            // dispose reads a 4-byte header first; e.g. after 3 bytes nothing is parsed and the
            // next receive appends at offset 3.
            if (alread > 4)
            {
                dispose();
            }
        }
        // A zero count means the server closed the link or the receive failed, so receiving stops.
        if (count == 0)
            return;
        // Receives into the free tail of the buffer: with alread 100 and maxBuffer 30000, up to
        // 29900 bytes are written from index 100.
        client.BeginReceive(readBuffer,
                       alread,
                       maxBuffer - alread,
                       SocketFlags.None,
                       new AsyncCallback(Receive),
                       client);
    }
    /// <summary>
    /// 处理函数
    /// </summary>
    private static void dispose()
    {
        while (true)
        {
            //循环处理数据
            byte[] lengthbt = new byte[4];
            //用C#的方法 将字节数组指定下标的内容，复制到另一个数据流中
            System.Buffer.BlockCopy(readBuffer, usedByte, lengthbt, 0, 4);//将前四个字节分出来
            //bitconverter.ToInt32数据转换器
            int length = System.BitConverter.ToInt32(lengthbt, 0);//转整数
            // A header that could not fit in the buffer marks every held byte as used, so the
            // compaction below discards them.
            if (length < 0 || length > maxBuffer - 4)
            {
                //包头长度超出缓冲区范围，丢弃已接收的数据
                Debug.Log("包头长度异常:" + length);
                usedByte = alread;
                break;
            }
            // Example: with usedByte 0 and length 10, alread must reach 14 before the frame is
            // taken; otherwise the loop stops and waits for more data.
            if (alread >= usedByte + length + 4)
            {
                //如果已经接收的字节 大于包头规定的值则继续
                byte[] bt = new byte[length];
                System.Buffer.BlockCopy(readBuffer, usedByte + 4, bt, 0, length);

                string json = System.Text.Encoding.UTF8.GetString(bt);
                try
                {
                    // Only the "name" field of each message is logged; any exception from parsing
                    // or the lookup is caught, so the loop still moves past the frame.
                    Debug.Log( JsonMapper.ToObject(json)["name"].ToJson());
                }
                catch (System.Exception e)
                {
                    Debug.Log("Json解析异常");
                    Debug.Log(e.ToString());

                }

                usedByte = usedByte + length + 4;
                // Stops when fewer than four bytes remain, since the next header cannot be read
                // yet.
                if (alread - usedByte < 4)
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }


        // Leftover bytes of an incomplete frame are copied to index 0 of a new buffer so the next
        // receive appends after them.
        if (alread - usedByte <= 0)
        {
            readBuffer = new byte[maxBuffer];
        }
        else
        {
            byte[] lastbt = new byte[alread - usedByte];
            //把最后那个包头攒起来
            System.Buffer.BlockCopy(readBuffer, usedByte, lastbt, 0, lastbt.Length);
            readBuffer = new byte[maxBuffer];
            System.Buffer.BlockCopy(lastbt, 0, readBuffer, 0, lastbt.Length);
        }
        // Example: alread 20 and usedByte 14 leave alread 6 and usedByte 0, matching the 6 bytes
        // moved to the front.
        alread = alread - usedByte;
        usedByte = 0;
    }
    public static void Close()
    {
        // Stops the run loop, aborts its thread and closes the socket.
        isRun = false;
        thread.Abort();
        client.Close();
        Debug.Log("关闭线程");
    }

    /// <summary>
    /// Frames the JSON the way dispose parses it; e.g. a 12-byte JSON string becomes a 16-byte
    /// packet. Needs the socket connected by StartThread.
    /// </summary>
    public static void Send(JsonData _jd)
    {
        //将客户端消息转为字节数据
        byte[] bt = System.Text.Encoding.UTF8.GetBytes(_jd.ToJson());
        //拿到字节长度
        int length = bt.Length;
        //用于最开始要发的那个包头
        byte[] lengthbt = new byte[4];
        //把长度转换成字节 放在lengthbt里面
        lengthbt = System.BitConverter.GetBytes(length);

        //声明新的数据流
        byte[] packet = new byte[lengthbt.Length + bt.Length];
        //将包头的四个字节放到消息所有字符的最前面
        System.Buffer.BlockCopy(lengthbt, 0, packet, 0, 4);
        //将消息接着放到packet包头后面
        System.Buffer.BlockCopy(bt, 0, packet, 4, length);

        client.Send(packet);


    }

}

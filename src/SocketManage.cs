using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// Codes of the two connections that SocketManage keeps; connect events carry them as the body.
/// </summary>
public class SocketCode
{
    public const int LoginSever = 0;
    public const int GameServer = 1;
}

/// <summary>
/// Keeps one TCP connection to the login server and one to the game server. A background thread
/// per connection reads whole packets into a queue that OGDFFrame.Update hands to the dispatcher
/// on the main thread, with the connect events in the same queue. Sends are queued and written by
/// OGDFFrame.FixedUpdate once their connection is up.
/// Packet: an 8-byte little-endian header {byte version = CMD.VER_SOCKET, byte check = 0,
/// ushort size (header + data), ushort main, ushort sub}, then the data, not encrypted.
/// </summary>
public class SocketManage : MonoBehaviour
{
    public const int HEADER_SIZE = 8;

    public static SocketManage Instance;

    /// <summary>
    /// One connection: its attempt, then its reader thread. Closed is set once it is over.
    /// </summary>
    class Link
    {
        public int code;
        public string host;
        public int port;
        public TcpClient client = new TcpClient();
        public NetworkStream stream;
        public volatile bool connected;
        public volatile bool closed;
    }

    /// <summary>
    /// A received packet, or a connect event of its connection when Event is set.
    /// </summary>
    internal class Received
    {
        public int Code;
        public string Event;
        public ushort Main;
        public ushort Sub;
        public byte[] Data;
        public object From;
    }

    private Link[] m_Links = new Link[2];
    private Queue<byte[]>[] m_Pending = { new Queue<byte[]>(), new Queue<byte[]>() };
    private ConcurrentQueue<Received> m_Received = new ConcurrentQueue<Received>();

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Connects to Global.LoginIP:LoginPort. When already connected it raises the success event
    /// again; while an attempt to the same address is under way it waits for that one.
    /// </summary>
    public void ConnectLoginServer()
    {
        Link link = m_Links[SocketCode.LoginSever];
        if (link != null && link.connected)
        {
            Post(link, NotiConst.Socket_Event_OnConnect_Success);
        }
        else if (link == null || link.closed || link.host != Global.LoginIP || link.port != Global.LoginPort)
        {
            Connect(SocketCode.LoginSever, Global.LoginIP, Global.LoginPort);
        }
    }

    /// <summary>
    /// Connects to Global.GameRoomIP:GameRoomPort, closing any old game connection and dropping
    /// the sends queued for it.
    /// </summary>
    public void ConnectGameServer()
    {
        CloseSoket(SocketCode.GameServer);
        Connect(SocketCode.GameServer, Global.GameRoomIP, Global.GameRoomPort);
    }

    /// <summary>
    /// Queues a packet for the connection; it goes out once that connection is up. The last
    /// argument is kept for the callers: packets are not encrypted.
    /// </summary>
    public void SendData(int code, int main, int sub, byte[] data, bool encrypt = true)
    {
        m_Pending[code].Enqueue(Pack(main, sub, data));
    }

    public void SendCmd(int code, int main, int sub, bool encrypt = true)
    {
        SendData(code, main, sub, null, encrypt);
    }

    /// <summary>
    /// Closes the connection and drops its queued sends and the packets not yet dispatched.
    /// </summary>
    public void CloseSoket(int code)
    {
        Link link = m_Links[code];
        m_Links[code] = null;
        m_Pending[code].Clear();
        if (link != null)
        {
            link.closed = true;
            link.client.Close();
        }
    }

    /// <summary>
    /// Writes the queued sends of every connection that is up (main thread).
    /// </summary>
    internal void Flush()
    {
        for (int code = 0; code < m_Links.Length; code++)
        {
            Link link = m_Links[code];
            if (link == null || !link.connected)
            {
                continue;
            }
            try
            {
                while (m_Pending[code].Count > 0)
                {
                    byte[] packet = m_Pending[code].Peek();
                    link.stream.Write(packet, 0, packet.Length);
                    m_Pending[code].Dequeue();
                }
            }
            catch (Exception e)
            {
                // The reader thread then sees the closed socket and reports it.
                Debug.Log("SocketManage send " + code + ": " + e.Message);
                link.client.Close();
            }
        }
    }

    /// <summary>
    /// Takes the next packet or event of a current connection (main thread).
    /// </summary>
    internal bool Receive(out Received received)
    {
        while (m_Received.TryDequeue(out received))
        {
            if (m_Links[received.Code] == received.From)
            {
                return true;
            }
        }
        return false;
    }

    private void Connect(int code, string host, int port)
    {
        Link old = m_Links[code];
        if (old != null)
        {
            old.closed = true;
            old.client.Close();
        }
        Link link = new Link { code = code, host = host, port = port };
        m_Links[code] = link;
        Thread thread = new Thread(() => Run(link));
        thread.IsBackground = true;
        thread.Start();
    }

    private void Run(Link link)
    {
        try
        {
            link.client.Connect(link.host, link.port);
            link.client.NoDelay = true;
            link.stream = link.client.GetStream();
        }
        catch (Exception e)
        {
            Debug.Log("SocketManage connect " + link.host + ":" + link.port + ": " + e.Message);
            if (!link.closed)
            {
                link.closed = true;
                Post(link, NotiConst.Socket_Event_OnConnect_Fail);
            }
            return;
        }
        link.connected = true;
        Post(link, NotiConst.Socket_Event_OnConnect_Success);
        try
        {
            int main, sub;
            byte[] data;
            while (ReadPacket(link.stream, out main, out sub, out data))
            {
                m_Received.Enqueue(new Received { Code = link.code, Main = (ushort)main, Sub = (ushort)sub, Data = data, From = link });
            }
        }
        catch (Exception e)
        {
            Debug.Log("SocketManage read " + link.code + ": " + e.Message);
        }
        link.connected = false;
        if (!link.closed)
        {
            link.closed = true;
            link.client.Close();
            Post(link, NotiConst.Socket_Event_Connect_Error);
        }
    }

    private void Post(Link link, string name)
    {
        m_Received.Enqueue(new Received { Code = link.code, Event = name, From = link });
    }

    /// <summary>
    /// One packet: the header, then data (null for none).
    /// </summary>
    public static byte[] Pack(int main, int sub, byte[] data)
    {
        int length = data == null ? 0 : data.Length;
        if (HEADER_SIZE + length > CMD.PACKET_MAX_SIZE)
        {
            throw new ArgumentException("packet too big: " + main + "/" + sub + " " + length);
        }
        byte[] packet = new byte[HEADER_SIZE + length];
        packet[0] = CMD.VER_SOCKET;
        packet[1] = 0;
        WriteWord(packet, 2, packet.Length);
        WriteWord(packet, 4, main);
        WriteWord(packet, 6, sub);
        if (length > 0)
        {
            Array.Copy(data, 0, packet, HEADER_SIZE, length);
        }
        return packet;
    }

    private static void WriteWord(byte[] buffer, int offset, int value)
    {
        buffer[offset] = (byte)value;
        buffer[offset + 1] = (byte)(value >> 8);
    }

    /// <summary>
    /// Reads one whole packet from the stream; false when the stream ends before a header. A bad
    /// header or a stream that ends inside a packet throws IOException.
    /// </summary>
    public static bool ReadPacket(Stream stream, out int main, out int sub, out byte[] data)
    {
        main = sub = 0;
        data = null;
        byte[] header = new byte[HEADER_SIZE];
        if (!ReadFull(stream, header, true))
        {
            return false;
        }
        int size = BitConverter.ToUInt16(header, 2);
        if (header[0] != CMD.VER_SOCKET || size < HEADER_SIZE || size > CMD.PACKET_MAX_SIZE)
        {
            throw new IOException("bad packet header");
        }
        main = BitConverter.ToUInt16(header, 4);
        sub = BitConverter.ToUInt16(header, 6);
        data = new byte[size - HEADER_SIZE];
        ReadFull(stream, data, false);
        return true;
    }

    private static bool ReadFull(Stream stream, byte[] buffer, bool endAllowed)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = stream.Read(buffer, read, buffer.Length - read);
            if (n <= 0)
            {
                if (read == 0 && endAllowed)
                {
                    return false;
                }
                throw new IOException("stream ended inside a packet");
            }
            read += n;
        }
        return true;
    }
}

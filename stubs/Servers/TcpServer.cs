// Stands in for the game's servers: the TCP side shared by the stand-in login and game servers
// (listener, one reader thread per connection, packets framed as SocketManage frames them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using OGDF.NET;

namespace Servers
{
    /// <summary>
    /// Packet bodies: packed little-endian, strings GB2312 in fixed lengths NUL padded, as the
    /// client's StructBase reads and writes them.
    /// </summary>
    public static class Wire
    {
        public static readonly System.Text.Encoding Gbk;

        static Wire()
        {
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            Gbk = System.Text.Encoding.GetEncoding(936);
        }

        public static void Str(BinaryWriter w, string s, int n)
        {
            byte[] b = new byte[n];
            byte[] t = Gbk.GetBytes(s ?? "");
            Array.Copy(t, b, Math.Min(t.Length, n - 1));
            w.Write(b);
        }

        public static byte[] Build(Action<BinaryWriter> write)
        {
            MemoryStream m = new MemoryStream();
            BinaryWriter w = new BinaryWriter(m);
            write(w);
            w.Flush();
            return m.ToArray();
        }

        /// <summary>A body written with the client's own StructBase writers.</summary>
        public static byte[] Struct(Action<StructBase> write)
        {
            StructBase w = new StructBase();
            write(w);
            return w.ToArray();
        }

        /// <summary>The client's StructBase reader over a body (reads past the end give zeros).</summary>
        public static StructBase Reader(byte[] data)
        {
            StructBase r = new StructBase();
            r.Init(data);
            return r;
        }
    }

    public class Connection
    {
        public readonly TcpClient Client;
        public readonly NetworkStream Stream;
        public Account User;          // set once logged in
        public object Tag;            // per-connection data of the server that owns it

        public Connection(TcpClient client) { Client = client; Stream = client.GetStream(); }

        public void Send(int main, int sub, byte[] data = null)
        {
            byte[] packet = SocketManage.Pack(main, sub, data ?? new byte[0]);
            try { lock (this) Stream.Write(packet, 0, packet.Length); }
            catch (Exception) { Close(); }
        }

        public void Close() { try { Client.Close(); } catch (Exception) { } }
    }

    public abstract class TcpServer
    {
        protected readonly ServerState State;
        readonly List<Connection> connections = new List<Connection>();
        TcpListener listener;
        public int Port { get; private set; }

        protected TcpServer(ServerState state) { State = state; }

        protected abstract void Handle(Connection c, int main, int sub, byte[] data);
        protected virtual void Closed(Connection c) { }

        public List<Connection> Connections { get { lock (connections) return new List<Connection>(connections); } }

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Parse(State.BackupHost), port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true, Name = GetType().Name }.Start();
        }

        public void Stop()
        {
            try { listener.Stop(); } catch (Exception) { }
            foreach (Connection c in Connections) c.Close();
        }

        void Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                client.NoDelay = true;
                Connection c = new Connection(client);
                lock (connections) connections.Add(c);
                new Thread(() => Read(c)) { IsBackground = true }.Start();
            }
        }

        void Read(Connection c)
        {
            try
            {
                while (true)
                {
                    int main, sub;
                    byte[] data;
                    if (!SocketManage.ReadPacket(c.Stream, out main, out sub, out data)) break;
                    try { Handle(c, main, sub, data); }
                    catch (Exception e) { Console.WriteLine("[" + GetType().Name + "] " + main + "/" + sub + ": " + e); }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            lock (connections) connections.Remove(c);
            c.Close();
            Closed(c);
        }
    }
}

/*
 * Checks the lower layers that the job tests rely on, driving real objects directly. A packet
 * struct is written with ToArray and read back with Init. A loopback TCP peer receives a framed
 * command and sends back a packet that the client turns into a hub message. The hub's per-name
 * registration and removal are checked, along with the file helper's overwrite. The engine loop is
 * reset around every test, and the socket test points Global's game room address at the peer
 * before connecting, so that setup has to come first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on: packet structs, the socket framing and dispatch, the message hub, the file helper.
/// </summary>
[Collection("Engine")]
public class FrameworkTests : IDisposable
{
    /// <summary>
    /// Records each message the hub hands it, in arrival order, so tests can check both the names
    /// that arrived and their bodies.
    /// </summary>
    class Listener : DFICommand
    {
        public List<Message> Received = new List<Message>();
        public void Execute(Message message) { Received.Add(message); }
        /// <summary>
        /// Projects Received to message names in the same order, for comparing against an expected
        /// array.
        /// </summary>
        public string[] Names { get { return Received.Select(m => m.Name).ToArray(); } }
    }

    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards, so the engine loop is
    /// reset before and after every test in this class.
    /// </summary>
    public FrameworkTests() { EngineLoop.Reset(); }

    public void Dispose() { EngineLoop.Reset(); }

    [Fact]
    public void StructWrittenWithToArrayReadsBackWithInit()
    {
        CMD_GF_Info sent = new CMD_GF_Info { bAllowLookon = 1, szComputerID = "设备-42", szPass = "密码abc" };
        byte[] bytes = sent.ToArray();

        CMD_GF_Info read = new CMD_GF_Info();
        read.Init(bytes);

        Assert.Equal(CMD_GF_Info.Size, bytes.Length);
        // In code page 936 the computer ID takes seven bytes: two for each Chinese character and
        // one each for '-', '4' and '2'. They follow the single byte of bAllowLookon.
        Assert.Equal(Encoding.GetEncoding(936).GetBytes("设备-42"), bytes.Skip(1).Take(7).ToArray());
        Assert.Equal(1, read.bAllowLookon);
        Assert.Equal("设备-42", read.szComputerID);
        Assert.Equal("密码abc", read.szPass);
    }

    [Fact]
    public void SocketPacketsAreFramedAndReachListeners()
    {
        // Port 0 lets the OS choose a free port, which is read back from LocalEndpoint below.
        TcpListener peer = new TcpListener(IPAddress.Loopback, 0);
        peer.Start();
        try
        {
            Global.GameRoomIP = "127.0.0.1";
            Global.GameRoomPort = ((IPEndPoint)peer.LocalEndpoint).Port;
            GameObject app = new GameObject("App");
            app.AddComponent<MessageEvent>();
            app.AddComponent<SocketManage>();
            app.AddComponent<AppManager>();
            Listener listener = new Listener();
            MessageEvent.Instance.RegMultiCmd(listener, new[] { NotiConst.Socket_Event_OnConnect_Success, NotiConst.Game_Event_Send_Diamond_Count });

            SocketManage.Instance.ConnectGameServer();
            SocketManage.Instance.SendCmd(SocketCode.GameServer, 201, 200, true);
            // The connection completes over frames, so the loop runs until the peer has a pending
            // connection, failing after 5 seconds.
            Assert.True(EngineLoop.RunUntil(peer.Pending, 5));
            using (TcpClient client = peer.AcceptTcpClient())
            {
                // Waits for both the whole header and the connect message, since the command was
                // sent right after ConnectGameServer.
                Assert.True(EngineLoop.RunUntil(() => client.Available >= 8 && listener.Received.Count > 0, 5));
                byte[] header = new byte[8];
                Assert.Equal(8, client.GetStream().Read(header, 0, 8));
                // The 201 and 200 passed to SendCmd appear in the last four bytes as little-endian
                // 16-bit values.
                Assert.Equal(new byte[] { 65, 0, 8, 0, 201, 0, 200, 0 }, header);
                Assert.Equal(NotiConst.Socket_Event_OnConnect_Success, listener.Received[0].Name);
                Assert.Equal(SocketCode.GameServer, (int)listener.Received[0].Body);

                CmdBaofang.CMD_GR_PlayerAttribute diamonds = new CmdBaofang.CMD_GR_PlayerAttribute { dwAttrID = 1, dwAttrValue = 42 };
                // Pack builds a frame as the server would. The client maps main 202 and sub 135 to
                // the diamond-count message, with the decoded struct as its body.
                byte[] packet = SocketManage.Pack(202, 135, diamonds.ToArray());
                client.GetStream().Write(packet, 0, packet.Length);

                Assert.True(EngineLoop.RunUntil(() => listener.Received.Count > 1, 5));
                Assert.Equal(NotiConst.Game_Event_Send_Diamond_Count, listener.Received[1].Name);
                Assert.Equal(42, ((CmdBaofang.CMD_GR_PlayerAttribute)listener.Received[1].Body).dwAttrValue);
            }
        }
        finally
        {
            peer.Stop();
        }
    }

    [Fact]
    public void ListenerGetsOnlyItsNamesUntilRemoved()
    {
        MessageEvent hub = new GameObject("Hub").AddComponent<MessageEvent>();
        Listener first = new Listener();
        Listener second = new Listener();
        string[] names = { "A", "B" };
        hub.RegMultiCmd(first, names);
        hub.RegMultiCmd(second, new[] { "C" });

        hub.SendMessage("A", 1);
        hub.SendMessage("C", 2);
        hub.SendMessage("D", 3);
        hub.RemoveMultiCmd(first, names);
        hub.SendMessage("B", 4);

        Assert.Equal(new[] { "A" }, first.Names);
        Assert.Equal(1, first.Received[0].Body);
        Assert.Equal(new[] { "C" }, second.Names);
    }

    [Fact]
    public void StreamingFileWrittenAgainHoldsOnlyTheNewBytes()
    {
        string path = Path.Combine(Application.streamingAssetsPath, "overwrite.bin");
        Directory.CreateDirectory(Application.streamingAssetsPath);
        try
        {
            FileHelper.Instance.WriteStreamingFile("overwrite.bin", new byte[] { 1, 2, 3 });
            FileHelper.Instance.WriteStreamingFile("overwrite.bin", new byte[] { 4 });
            Assert.Equal(new byte[] { 4 }, File.ReadAllBytes(path));
        }
        finally { File.Delete(path); }
    }
}

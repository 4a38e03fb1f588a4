/*
 * Exercises private rooms from alice's client while other players are raw TCP connections to the
 * game server. Peer logs on in its constructor, then sends and reads packets with
 * SocketManage.Pack and ReadPacket. Its Wait reads in order and drops every packet it does not
 * match, so tests call it only for a reply they expect next. Create, Join and StartGame drive the
 * client through the lobby, while h.Servers.Game.FillTables and Describe fill and inspect server
 * tables. Tests that change Global, Define or environment values restore them in finally blocks.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using Servers;
using UnityEngine;
using Xunit;

/// <summary>The private-room jobs through RoomOperateManager and the table's managers: create, join by
/// the code, rejoin, leave, dismiss vote. A second player is a bare game-server connection.</summary>
public class RoomTests
{
    /// <summary>Another player's game-server connection, speaking the packets as the client does.</summary>
    sealed class Peer : IDisposable
    {
        readonly TcpClient tcp;
        readonly NetworkStream s;

        /// <summary>
        /// Connects to the game port on loopback and logs on with the account's stored Md5
        /// password. It returns only after the logon-finish packet, so a new Peer can sit at once.
        /// </summary>
        public Peer(Harness h, string name)
        {
            tcp = new TcpClient("127.0.0.1", h.Servers.GamePort);
            s = tcp.GetStream();
            // Each blocking read on the stream waits at most 10 000 ms.
            s.ReadTimeout = 10000;
            Account a = h.Servers.State.Find(name);
            Send(201, 102, new CmdBaofang.CMD_GR_LogonByUserID { dwUserID = a.UserId, szPassWord = a.PasswordMd5, szComputerID = "peer" }.ToArray());
            Wait(201, CmdGame.SUB_GR_LOGON_FINISH);
        }

        public void Send(int main, int sub, byte[] data = null)
        {
            // A null payload is packed as an empty array.
            byte[] p = SocketManage.Pack(main, sub, data ?? new byte[0]);
            s.Write(p, 0, p.Length);
        }

        /// <summary>
        /// Returns the payload of the first packet whose main code, sub code and optional match all
        /// fit. Every packet read before it is lost to later calls. Returns null once ReadPacket
        /// reports no more.
        /// </summary>
        public byte[] Wait(int main, int sub, Func<byte[], bool> match = null)
        {
            int m, su;
            byte[] d;
            while (SocketManage.ReadPacket(s, out m, out su, out d))
                if (m == main && su == sub && (match == null || match(d))) return d;
            return null;
        }

        /// <summary>Sits (create: code 0) and puts its table up (401/1); returns the share code.</summary>
        public uint Sit(uint code = 0)
        {
            // Code 0 creates a table with cbRoundNumber 4, which is why Describe later shows round
            // 0/4. Any other code joins that shared id with an empty table password.
            if (code == 0) Send(202, 105, new CmdBaofang.CMD_GR_TableHostSitReq { wTableID = 0xFFFF, wChairID = 0xFFFF, cbRoundNumber = 4 }.ToArray());
            else Send(202, 101, new CMD_GR_UserSitReq { wTableID = 0xFFFF, wChairID = 0xFFFF, dwSharedServerID = code, szTablePass = new byte[0] }.ToArray());
            Wait(202, CmdGame.SUB_GR_USER_STATUS);
            // Sends 401/1 with 67 zero bytes and 400/9, then returns the first four bytes of the
            // share-id reply. When joining, that is the code that was passed in.
            Send(401, 1, new byte[67]);
            Send(400, 9);
            return BitConverter.ToUInt32(Wait(400, CmdBaofang.SUB_S_SHARE_SERVER_ID), 0);
        }

        public void Dispose() { tcp.Dispose(); }
    }

    /// <summary>
    /// UI_RoomID is filled after GamePanel appears, so the wait is for non-empty text, not for the
    /// panel.
    /// </summary>
    static void Create(Harness h, string round = "Round3")
    {
        h.Click("btn_Create");
        Assert.True(h.Shows("CreateRoomPanel(Clone)"));
        h.Click(round);
        h.Click("Piao2");
        h.Click("btn_OK");
        Assert.True(h.Shows("GamePanel(Clone)"));
        Assert.True(h.Until(() => Scene.Find("UI_RoomID") != null && h.Text("UI_RoomID") != ""));
    }

    static void Join(Harness h, uint code)
    {
        h.Click("btn_Join");
        Assert.True(h.Shows("JoinRoomPanel(Clone)"));
        // clear drops any earlier digits. Then each digit of the code is pressed in turn, so 123
        // enters only three digits.
        h.Click("clear");
        foreach (char c in code.ToString()) h.Click("NumberBtns/" + c);
        h.Click("OK");
    }

    static string Sprite(string path) { return Scene.Find(path).GetComponent<UISprite>().spriteName; }

    [Fact]
    public void CreateOpensTheTableWithCodeAndRoundsAndStandInsFillIt()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            h.LogIn("alice", "secret");
            Create(h, "Round4");
            string code = h.Text("UI_RoomID");
            // A code such as 101234 fits: 10 followed by four digits.
            Assert.Matches("^10[0-9]{4}$", code);
            Assert.Equal("房间号:" + code, h.Text("lb_StartRoomID"));
            Assert.Equal("1/4", h.Text("UI_Round"));
            Assert.Equal("alice", h.Text("Players0/lb_Name"));
            Assert.NotNull(Scene.Find("Players0/lb_Owner"));
            Assert.True(h.Gone("MainPanel(Clone)"));
            // Passes once the head texture is no longer the one named MT00.
            Assert.True(h.Until(() => Scene.Find("Players0/tx_Head").GetComponent<UITexture>().mainTexture.name != "MT00"));   // the downloaded face

            // FillTables seats generated players in the free chairs. Chair 3 then shows ready,
            // with no owner mark.
            h.Servers.Game.FillTables(uint.Parse(code));
            Assert.True(h.Until(() => Scene.Find("Players3") != null && Sprite("Players3/Tag_Statu") == "user_ready"));
            Assert.StartsWith("替身", h.Text("Players3/lb_Name"));
            Assert.Null(Scene.Find("Players1/lb_Owner"));
            Assert.Null(Scene.Find("ShowUserIP(Clone)"));                   // stand-ins have addresses of their own

            h.Click("Players1/imgHead");
            Assert.True(h.Shows("UserInfoPanel(Clone)"));
            Assert.Equal(h.Text("Players1/lb_Name"), h.Text("lb_NiceName"));
            Account alice = h.Servers.State.Find("alice");
            // The charge comes only when round 1 starts, so the balance stays 100 until Ready.
            Assert.Equal(100, alice.Diamonds);                               // nothing is taken before the first round
            h.Click("btn_Ready");
            Assert.True(h.Until(() => h.Servers.Game.Describe().StartsWith(code + ": round 1/4")));
            Assert.Equal(98, alice.Diamonds);                                // 2 for a room of 4 rounds
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void CreateIsRefusedToAnOwnerShortOfTheRoomsDiamonds()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            // With 3 diamonds, the 4 an 8-round room needs are out of reach. The alert is shown,
            // and the empty Describe proves no table was made on the server.
            h.Servers.State.Find("alice").Diamonds = 3;
            h.LogIn("alice", "secret");
            h.Click("btn_Create");
            Assert.True(h.Shows("CreateRoomPanel(Clone)"));
            h.Click("Round8");
            h.Click("btn_OK");
            Assert.True(h.Shows("AlertPrefab(Clone)"));
            Assert.Equal("钻石不足，创建8局的房间需要4颗钻石", h.Text("alertContent"));
            Assert.Null(Scene.Find("GamePanel(Clone)"));
            Assert.Equal("", h.Servers.Game.Describe());
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void PlayersOnOneAddressAreWarnedOfAndDistancesComeFromThePositions()
    {
        // bob later reports 30.6676 against this 30.6586, a gap of 0.009 degrees of latitude. At
        // about 111.2 km per degree that is 1.0 km, inside the 0.99 to 1.01 range checked below.
        Environment.SetEnvironmentVariable("UNITY_LOCATION", "30.6586,104.0648");   // this device's position
        try
        {
            using (Harness h = new Harness("alice:secret", "bob:pw", "carol:pw"))
            using (Peer bob = new Peer(h, "bob"))
            using (Peer carol = new Peer(h, "carol"))                                // on bob's address, 127.0.0.1
            {
                // bob creates the table and reports his position before carol joins by his code;
                // alice joins last.
                uint code = bob.Sit();
                bob.Send(400, CmdBaofang.SUB_C_SEND_PLAYER_POSITION, new CmdBaofang.CMD_C_Position { fx = 104.0648f, fy = 30.6676f }.ToArray());
                carol.Sit(code);
                h.LogIn("alice", "secret");
                Join(h, code);                                                       // chair 2: bob opposite, carol on the right
                Assert.True(h.Shows("UserLocationView(Clone)"));
                h.Servers.Game.FillTables(code);
                Assert.True(h.Shows("ShowUserIP(Clone)"));
                Assert.Equal("玩家[bob]、[carol]在同一IP下，是否继续游戏？", h.Text("UI_Content"));
                float km = float.Parse(h.Text("UserDistance4").Replace("公里", ""));
                Assert.InRange(km, 0.99f, 1.01f);
                Assert.Equal("?", h.Text("UserDistance0"));                          // carol has no position
                Assert.Empty(EngineLoop.Exceptions);
            }
        }
        finally
        {
            // Both the variable and the stored Global.UserLocationInfo are cleared, or later tests
            // would start with this position.
            Environment.SetEnvironmentVariable("UNITY_LOCATION", null);
            Global.UserLocationInfo = new LocationInfo();
        }
    }

    [Fact]
    public void WithTheServersOnABackupAddressTheServerListsLeadToTheLoginViewAndToTheTable()
    {
        // The old value is kept so finally can restore it even when an assertion fails.
        float outTime = Global.ConnectOutTime;
        using (Harness h = new Harness("alice:secret"))
        {
            try
            {
                Global.ConnectOutTime = 1;                                       // the login list is read after this
                h.Servers.State.BackupHost = "127.0.0.2";                        // nothing listens on 127.0.0.1 any more
                // Each server is stopped and restarted on its own port so the BackupHost set above
                // takes effect.
                h.Servers.Login.Stop(); h.Servers.Login.Start(h.Servers.LoginPort);
                h.Servers.Game.Stop(); h.Servers.Game.Start(h.Servers.GamePort);
                h.LogIn("alice", "secret");
                h.Click("btn_Create");                                           // the game server by host, by address, then through its list
                // Up to 20 s is allowed for the fallback tries. The address that worked is then
                // kept in TryIP under ServerId % 100.
                Assert.True(h.Until(() => Scene.Find("CreateRoomPanel(Clone)") != null, 20));
                Assert.Equal("127.0.0.2", Global.TryIP[ServerState.ServerId % 100]);
                h.Click("btn_OK");
                Assert.True(h.Shows("GamePanel(Clone)"));
                Assert.Empty(EngineLoop.Exceptions);
            }
            finally
            {
                Global.ConnectOutTime = outTime;
                // Clearing TryIP keeps this address from steering later tests.
                Global.TryIP.Clear();
            }
        }
    }

    [Fact]
    public void AGameServerReachedAtTheAddressInItsEntryIsCachedAtThatAddress()
    {
        float outTime = Global.ConnectOutTime;
        string host = Define.LOGIN_SERVER_HOST;
        using (Harness h = new Harness("alice:secret"))
        {
            try
            {
                Global.ConnectOutTime = 1;
                Define.LOGIN_SERVER_HOST = "127.0.0.3";                          // nothing listens there: the login list, then the entry's address
                h.LogIn("alice", "secret");
                h.Click("btn_Create");
                Assert.True(h.Until(() => Scene.Find("CreateRoomPanel(Clone)") != null, 20));
                Assert.Equal("127.0.0.1", Global.TryIP[ServerState.ServerId % 100]);
            }
            finally
            {
                Global.ConnectOutTime = outTime;
                Define.LOGIN_SERVER_HOST = host;
                Global.TryIP.Clear();
            }
        }
    }

    [Fact]
    public void GlobalMessagesOfTheGameServerShowOneAfterTheOtherInTheMessagePanel()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            h.LogIn("alice", "secret");                                      // opens the message panel with the lobby
            Create(h);
            // The second message must appear only after the first, so curMsg is awaited with one
            // text and then the other.
            Assert.Equal(1, h.Servers.Game.SendMessage("系统维护通知"));
            h.Servers.Game.SendMessage("今晚十点停服");
            Assert.True(h.Until(() => Scene.Find("curMsg") != null && h.Text("curMsg") == "系统维护通知"));
            Assert.True(h.Until(() => h.Text("curMsg") == "今晚十点停服"));

            EngineLoop.Reset();                                              // a new start logs in by itself: no message panel
            // Setting the private static _instance to null drops the panel left from the first
            // start, so the new start really has none.
            typeof(MsgPanelManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            h.Start();
            Assert.True(h.Shows("GamePanel(Clone)"));
            // The send still reports 1, yet after 4 s of running nothing shows it.
            Assert.Equal(1, h.Servers.Game.SendMessage("系统维护通知"));
            EngineLoop.RunFor(4);
            Assert.Null(Scene.Find("curMsg"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void JoinByTheCodeSitsAtThatTableAndBothSeeEachOther()
    {
        using (Harness h = new Harness("alice:secret", "bob:pw"))
        using (Peer bob = new Peer(h, "bob"))
        {
            // bob creates and sits in chair 0; alice joins with the code he got back, so she sees
            // him in slot 3.
            uint code = bob.Sit();
            h.LogIn("alice", "secret");
            Join(h, code);
            Assert.True(h.Shows("GamePanel(Clone)"));
            Assert.True(h.Until(() => Scene.Find("Players3") != null));      // bob in chair 0, alice in chair 1
            Assert.Equal("bob", h.Text("Players3/lb_Name"));
            Assert.NotNull(Scene.Find("Players3/lb_Owner"));
            Assert.Equal("alice", h.Text("Players0/lb_Name"));
            Assert.True(h.Until(() => h.Text("UI_RoomID") == code.ToString()));
            // Proves bob's connection was told of alice. The predicate skips user-come packets for
            // anyone else.
            Assert.NotNull(bob.Wait(202, CmdGame.SUB_GR_USER_COME, d => { CmdGame.CMD_GR_UserCome c = new CmdGame.CMD_GR_UserCome(); c.Init(d); return c.dwUserID == h.Servers.State.Find("alice").UserId; }));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void JoinAlertsOnAShortCodeAndOnAnUnknownRoom()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            h.LogIn("alice", "secret");
            // Three digits are refused before any room lookup. 109999 is six digits, but no table
            // holds it.
            Join(h, 123);
            Assert.True(h.Shows("AlertPrefab(Clone)"));
            Assert.Equal("请输入正确的6位房号", h.Text("alertContent"));
            h.Click("okButton");
            Assert.True(h.Gone("AlertPrefab(Clone)"));
            h.Click("clear");
            foreach (char c in "109999") h.Click("NumberBtns/" + c);
            h.Click("OK");
            Assert.True(h.Shows("AlertPrefab(Clone)"));
            Assert.Equal("房间不存在，请确认房间号", h.Text("alertContent"));
            Assert.Null(Scene.Find("GamePanel(Clone)"));
            Assert.NotNull(Scene.Find("MainPanel(Clone)"));
        }
    }

    [Fact]
    public void LeavingBeforeTheFirstGameStandsUpOrDissolvesTheOwnersRoom()
    {
        using (Harness h = new Harness("alice:secret", "bob:pw"))
        using (Peer bob = new Peer(h, "bob"))
        {
            uint id = h.Servers.State.Find("bob").UserId;
            // Matches a status for bob's id with table 0xFFFF. The test takes that as bob no
            // longer sitting at a table.
            Func<byte[], bool> freed = d => { CMD_GR_UserStatus s = new CMD_GR_UserStatus(); s.Init(d); return s.dwUserID == id && s.wTableID == 0xFFFF; };
            uint code = bob.Sit();
            h.LogIn("alice", "secret");
            Join(h, code);
            Assert.True(h.Until(() => Scene.Find("Players3") != null));
            h.Click("btn_Exit");                                              // not the owner: stands up
            Assert.True(h.Shows("MainPanel(Clone)"));
            Assert.True(h.Gone("GamePanel(Clone)"));
            // A non-owner leaving keeps bob's room as it was: bob and three empty chairs, still
            // round 0 of 4.
            Assert.Equal(code + ": round 0/4, bob, -, -, -", h.Servers.Game.Describe());

            bob.Send(202, 103);                                               // bob leaves his room, sits at alice's
            Assert.NotNull(bob.Wait(202, CmdGame.SUB_GR_USER_STATUS, freed));
            Create(h);
            // bob joins alice's new room with the code read off her screen.
            bob.Sit(uint.Parse(h.Text("UI_RoomID")));
            Assert.True(h.Until(() => Scene.Find("Players1") != null));
            h.Click("btn_Exit");                                              // the owner: the room is dissolved
            Assert.True(h.Shows("MainPanel(Clone)"));
            Assert.NotNull(bob.Wait(202, CmdGame.SUB_GR_USER_STATUS, freed));
            Assert.Equal("", h.Servers.Game.Describe());
            // No round was played, so nothing was charged.
            Assert.Equal(100, h.Servers.State.Find("alice").Diamonds);        // dissolved before its first game: no cost
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    /// <summary>alice owns a room with bob and two stand-ins; all are ready, so the first game is on.</summary>
    static uint StartGame(Harness h, Peer bob)
    {
        // alice creates, bob joins, and FillTables seats the rest. The wait for her ready tag
        // comes before bob's 401/2, and the helper returns only once Describe reports round 1.
        h.LogIn("alice", "secret");
        Create(h);
        uint code = uint.Parse(h.Text("UI_RoomID"));
        bob.Sit(code);
        h.Servers.Game.FillTables(code);
        h.Click("btn_Ready");
        Assert.True(h.Until(() => Sprite("Players0/Tag_Statu") == "user_ready"));
        bob.Send(401, 2);
        Assert.True(h.Until(() => h.Servers.Game.Describe().StartsWith(code + ": round 1/")));
        return code;
    }

    [Fact]
    public void DismissVoteRefusedClosesWithTheRefusersNameAndAgreedEndsWithTheSummary()
    {
        using (Harness h = new Harness("alice:secret", "bob:pw"))
        using (Peer bob = new Peer(h, "bob"))
        {
            StartGame(h, bob);
            h.Click("btn_DisGame");
            h.Click("SettingPanel(Clone)/btn_DisGame");
            Assert.True(h.Shows("DismissionGame(Clone)"));
            Assert.Contains("alice", h.Text("UI_ApplyUser"));
            Assert.Contains("bob 等待选择", h.Text("UI_OtherUser0"));
            Assert.Contains("同意", h.Text("UI_OtherUser1"));                 // a stand-in agrees at once
            // Accepts a countdown of 1 or 2 minutes followed by the seconds.
            Assert.Matches("^[12]:[0-9]+$", h.Text("UI_Timer"));
            Assert.Null(Scene.Find("UI_BtnAgree"));                           // the one asking does not vote
            // bob must read the request before answering. 400/13 with a 0 byte is his refusal,
            // which closes the vote and names him.
            bob.Wait(400, CmdBaofang.SUB_S_APPLY_DISMISSION);
            bob.Send(400, 13, new byte[] { 0 });
            Assert.True(h.Gone("DismissionGame(Clone)"));
            Assert.Equal("玩家[bob]拒绝解散房间", h.Text("alertContent"));
            h.Click("okButton");

            // Now bob starts the vote and alice agrees. That ends the room, the summary lists bob
            // second, and Describe comes back empty.
            bob.Send(400, 12);                                                // bob asks, alice agrees
            Assert.True(h.Shows("DismissionGame(Clone)"));
            Assert.Contains("bob", h.Text("UI_ApplyUser"));
            h.Click("UI_BtnAgree");
            Assert.True(h.Shows("AllGameRoundEndPrefabs(Clone)"));
            Assert.True(h.Until(() => h.Text("AllGameRoundEndPrefabs(Clone)/UI_Players1/Wrap/Name") == "bob"));
            Assert.Equal("", h.Servers.Game.Describe());
        }
    }

    [Fact]
    public void AClientGoneDuringTheExchangeIsTakenBackToItsTableHandAndGivenThreeAtTheNextLogin()
    {
        using (Harness h = new Harness("alice:secret", "bob:pw"))
        using (Peer bob = new Peer(h, "bob"))
        {
            // Walls is set before StartGame so alice is dealt the known hand.
            h.Servers.Game.Walls = n => PlayTests.Wall(PlayTests.Alice);
            uint code = StartGame(h, bob);
            Assert.True(h.Shows("btn_Huan3_OK"));                             // alice gives her three tong; bob holds the exchange up
            foreach (byte x in new byte[] { 0x21, 0x22, 0x23 }) PlayTests.Tap(PlayTests.Tile(x));
            h.Click("btn_Huan3_OK");
            Assert.True(h.Shows("UserExchange3Card0(Clone)"));                 // the server has them
            // Closing the game socket and resetting the loop ends the client. Waiting for the
            // server to mark alice offline makes the next start a return to a live table.
            SocketManage.Instance.CloseSoket(SocketCode.GameServer);           // the app is closed
            EngineLoop.Reset();
            Assert.True(h.Until(() => h.Servers.Game.Describe().Contains("alice(offline)")));
            h.Start();
            Assert.True(h.Shows("GamePanel(Clone)"));
            Assert.True(h.Until(() => Scene.Find("UI_RoomID") != null && h.Text("UI_RoomID") == code.ToString()));
            Assert.Equal("alice", h.Text("Players0/lb_Name"));
            Assert.Equal("bob", h.Text("Players1/lb_Name"));
            Assert.Null(Scene.Find("MainPanel(Clone)"));
            byte[] held = PlayTests.Sorted(PlayTests.Alice.Take(11));         // what the server holds: her 14 less the three given
            Assert.True(h.Until(() => PlayTests.Cards().SequenceEqual(held)));
            // With a 1 s limit this must come back false: the hand stays unchanged for that
            // second.
            Assert.False(h.Until(() => !PlayTests.Cards().SequenceEqual(held), 1));   // and no timeout picks three more

            SocketManage.Instance.CloseSoket(SocketCode.GameServer);           // gone again; back while the exchange is shown
            EngineLoop.Reset();
            Assert.True(h.Until(() => h.Servers.Game.Describe().Contains("alice(offline)")));
            h.Start();
            Assert.True(h.Shows("MainPanel(Clone)"));
            // bob's three tiles complete the exchange while alice is back in the lobby. Her client
            // must still reach status 104 and show the three tong she gave.
            bob.Send(400, CmdXueLiu.SUB_C_HUAN_SAN_ZHANG, new byte[] { 0x11, 0x11, 0x11 });
            Assert.True(h.Until(() => GameManager.Instance != null && GameManager.Instance.GetGameStatu() == 104));
            Assert.True(h.Shows("exchangeCardPanel"));                        // the three she gave
            Assert.Equal(new byte[] { 0x21, 0x22, 0x23 }, PlayTests.Cards("exchangeCardPanel").OrderBy(x => x));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }
}

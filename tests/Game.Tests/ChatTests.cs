/*
 * Runs alice's client against the game and voice services while the test drives bob directly. On
 * the game side, bob is a Peer speaking the game server's packet protocol over TCP; on the voice
 * side, he is a Member on his own voice-service instance. The chat tests send phrases, emotions,
 * typed text and focus changes, then check what bob's socket receives as sender:text and which
 * bubble, emotion or head mask appears at which seat on alice's screen. The voice test presses,
 * releases, drags off and cancels the voice button and counts the audio messages each side
 * collects, then leaves the table. The last test has the server fill the empty chairs, deals a
 * scripted wall and checks which clips play and at what volumes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using gotye;
using UnityEngine;
using Xunit;

/// <summary>The jobs at the table beside play: chat (phrases, emotions, typed text), focus messages, voice
/// messages through the voice service stand-in, table sounds. alice's client sits with bob, a bare
/// game-server connection; chairs 2 and 3 stay empty.</summary>
public class ChatTests
{
    /// <summary>bob at alice's table: says chats and keeps those the server sends him ("sender:text").</summary>
    sealed class Peer : IDisposable
    {
        readonly TcpClient tcp;
        public readonly uint Id;
        /// <summary>
        /// The reader thread fills this queue while the test thread polls it, hence a concurrent
        /// queue. Each entry is the sender's user ID, a colon and the decoded text.
        /// </summary>
        public readonly ConcurrentQueue<string> Heard = new ConcurrentQueue<string>();

        public Peer(Harness h, uint code)
        {
            Servers.Account a = h.Servers.State.Find("bob");
            Id = a.UserId;
            tcp = new TcpClient("127.0.0.1", h.Servers.GamePort);
            // Three packets go out on one stream, in this order, before the reader starts: a logon
            // with the account's stored MD5 as the password, a sit request carrying the room code
            // as dwSharedServerID, and a 67-byte all-zero packet on main command 401.
            Send(201, 102, new CmdBaofang.CMD_GR_LogonByUserID { dwUserID = Id, szPassWord = a.PasswordMd5, szComputerID = "peer" }.ToArray());
            Send(202, 101, new CMD_GR_UserSitReq { wTableID = 0xFFFF, wChairID = 0xFFFF, dwSharedServerID = code, szTablePass = new byte[0] }.ToArray());
            Send(401, 1, new byte[67]);
            // The background reader ends when ReadPacket returns false or anything throws, as
            // reading does once Dispose has closed the socket. Of all incoming packets it keeps
            // only main 401, sub 200.
            new Thread(() =>
            {
                int m, s;
                byte[] d;
                try
                {
                    while (SocketManage.ReadPacket(tcp.GetStream(), out m, out s, out d))
                    {
                        if (m != 401 || s != 200) continue;
                        CMD_GR_UserChat c = new CMD_GR_UserChat();
                        c.Init(d);
                        Heard.Enqueue(c.dwSendUserID + ":" + Utility.GetPlatfromEncodingString(c.szChatMessage));
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        void Send(int main, int sub, byte[] data)
        {
            byte[] p = SocketManage.Pack(main, sub, data);
            tcp.GetStream().Write(p, 0, p.Length);
        }

        public void Say(string text)
        {
            // wChatLength is set from the converted byte array, not from the length of the string.
            byte[] b = Utility.UTF8ToGBKBytes(text);
            Send(401, 200, new CMD_GR_UserChat { wChatLength = (ushort)b.Length, dwSendUserID = Id, szChatMessage = b }.ToArray());
        }

        public void Dispose() { tcp.Dispose(); }
    }

    /// <summary>A second member of the voice service (bob's phone) that keeps what reaches alice's or its own listeners.</summary>
    sealed class Member : ChatListener, RoomListener
    {
        /// <summary>
        /// Filled from onReceiveMessage. For the bob-side instance, the tests call other.MainLoop()
        /// before each check of this list.
        /// </summary>
        public readonly List<GotyeMessage> Received = new List<GotyeMessage>();
        /// <summary>
        /// Set by onLeaveRoom. The exit check waits on this flag for the listener added to the
        /// client's shared instance.
        /// </summary>
        public bool Left;
        public void onStartTalk(GotyeStatusCode code, GotyeChatTarget target, bool isRealTime) { }
        public void onStopTalk(GotyeStatusCode code, bool realtime, GotyeMessage message) { }
        public void onSendMessage(GotyeStatusCode code, GotyeMessage message) { }
        public void onReceiveMessage(GotyeMessage message) { Received.Add(message); }
        public void onDownloadMediaInMessage(GotyeStatusCode code, GotyeMessage message) { }
        public void onEnterRoom(GotyeStatusCode code, GotyeRoom room) { }
        public void onLeaveRoom(GotyeStatusCode code, GotyeRoom room) { Left = true; }
    }

    /// <summary>
    /// Creates a room with the panel's defaults, then waits until UI_RoomID exists and shows text,
    /// because AtTable parses that text as the room code bob sits with.
    /// </summary>
    static void LogIn(Harness h)
    {
        h.LogIn("alice", "secret");
        h.Click("btn_Create");
        Assert.True(h.Shows("CreateRoomPanel(Clone)"));
        h.Click("btn_OK");
        Assert.True(h.Until(() => Scene.Find("UI_RoomID") != null && h.Text("UI_RoomID") != ""));
    }

    /// <summary>alice creates a room, bob sits in chair 1 (seat 1 on alice's screen).</summary>
    static Peer AtTable(Harness h)
    {
        LogIn(h);
        Peer bob = new Peer(h, uint.Parse(h.Text("UI_RoomID")));
        // Waiting for Players1 means both players are at the table before any test step runs.
        Assert.True(h.Until(() => Scene.Find("Players1") != null));
        return bob;
    }

    /// <summary>
    /// Builds the same user-ID:text form the Peer stores and polls with h.Until, because packets
    /// arrive on the reader thread.
    /// </summary>
    static bool Hears(Harness h, Peer p, string text, uint from) { return h.Until(() => p.Heard.Contains(from + ":" + text)); }

    static AudioSource[] Sources() { return GameObject.Find("Manager").GetComponents<AudioSource>(); }   // music, sound

    [Fact]
    public void APhraseAnEmotionAndTypedTextGoToTheTableAndShowAtTheSendersSeat()
    {
        using (Harness h = new Harness("alice:secret", "bob:pw"))
        using (Peer bob = AtTable(h))
        {
            uint alice = h.Servers.State.Find("alice").UserId;
            h.Click("btn_Chat");
            Assert.True(h.Shows("ChatItem(Clone)"));
            Assert.Equal(9, Scene.Find("grid").transform.childCount);                  // phrase 4 has no row
            // This phrase is expected to reach bob as {2}, to show easychat_male[2] in alice's own
            // bubble at Point0 and to play clip f2 on the sound source.
            h.Click("ChatItem(Clone)#2");
            Assert.True(h.Gone("GameChatPanel(Clone)"));
            Assert.True(Hears(h, bob, "{2}", alice));
            Assert.True(h.Shows("AnimaPoint/Point0/ChatBubble(Clone)"));
            Assert.Equal(GameChatPanelManager.easychat_male[2], h.Text("AnimaPoint/Point0/ChatBubble(Clone)/m_Label"));
            Assert.Equal("f2", Sources()[1].clip.name);

            h.Click("btn_Chat");
            h.Click("btn_Spr");
            h.Click("btn_3");
            Assert.True(Hears(h, bob, "{12}", alice));
            Assert.True(h.Shows("AnimaPoint/Point0/Emotion2(Clone)"));

            // bob's typed text shows at seat 1. The check on Point0 that follows relies on alice's
            // phrase bubble having gone by then.
            bob.Say("快点");
            Assert.True(h.Shows("AnimaPoint/Point1/ChatBubble(Clone)"));
            Assert.Equal("快点", h.Text("AnimaPoint/Point1/ChatBubble(Clone)/m_Label"));
            Assert.True(h.Gone("AnimaPoint/Point0/ChatBubble(Clone)"));                 // a bubble stays 3 s
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void EmptyTypedTextSendsNothingAndTypedLinesGoAsOne()
    {
        using (Harness h = new Harness("alice:secret", "bob:pw"))
        using (Peer bob = AtTable(h))
        {
            h.Click("btn_Chat");
            // This first send is made with an empty input. Because the later check takes
            // bob.Heard.First(), any packet from this send would make that check fail.
            h.Click("btn_Send");
            // The newline is expected to reach both bob and the bubble as a single space, giving 一
            // 二.
            h.Type("input", "一\n二");
            h.Click("btn_Send");
            Assert.True(h.Until(() => bob.Heard.Count > 0));
            Assert.Equal(h.Servers.State.Find("alice").UserId + ":一 二", bob.Heard.First());
            Assert.True(h.Until(() => Scene.Find("AnimaPoint/Point0/ChatBubble(Clone)") != null && h.Text("AnimaPoint/Point0/ChatBubble(Clone)/m_Label") == "一 二"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void LosingFocusTellsTheTableAndAPlayerAwayHasHisHeadDarkenedUntilBack()
    {
        using (Harness h = new Harness("alice:secret", "bob:pw"))
        using (Peer bob = AtTable(h))
        {
            uint alice = h.Servers.State.Find("alice").UserId;
            // Losing focus sends {8} from alice and regaining it sends {9}. When bob sends the
            // same two codes, alice's screen masks his head at Players1 instead of showing a
            // bubble, and her own head stays unmasked.
            Scene.Focus(false);
            Assert.True(Hears(h, bob, "{8}", alice));
            Scene.Focus(true);
            Assert.True(Hears(h, bob, "{9}", alice));

            bob.Say("{8}");
            Assert.True(h.Shows("Players1/LeftHeadMask"));
            Assert.Null(Scene.Find("AnimaPoint/Point1/ChatBubble(Clone)"));
            Assert.Null(Scene.Find("Players0/LeftHeadMask"));
            bob.Say("{9}");
            Assert.True(h.Gone("Players1/LeftHeadMask"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void AVoiceMessageHeldAndReleasedReachesTheOthersAndOneFromTheTableShowsAtTheSpeakersSeat()
    {
        using (Harness h = new Harness("alice:secret", "bob:pw"))
        using (Peer bob = AtTable(h))
        {
            // bob's phone is a separate GotyeAPI instance, logged in with bob's user ID and
            // entered into room 459269. aliceSide listens on the client's shared instance,
            // GetInstance().
            GotyeRoom room = new GotyeRoom(459269);
            Member phone = new Member(), aliceSide = new Member();
            GotyeAPI other = new GotyeAPI();
            other.AddListener(phone);
            other.Login(bob.Id.ToString(), null);
            other.EnterRoom(room);
            other.MainLoop();
            GotyeAPI.GetInstance().AddListener(aliceSide);

            GameObject voice = Scene.Find("btn_Voice");
            Input.SetTouch(voice, TouchPhase.Began);
            Assert.True(h.Shows("GotyePanel"));
            Input.SetTouch(voice, TouchPhase.Ended);
            // MainLoop is pumped on every poll so the bob-side instance can deliver the message.
            // The sender's name must be alice's user ID as a string.
            Assert.True(h.Until(() => { other.MainLoop(); return phone.Received.Count == 1; }));
            Assert.Equal(h.Servers.State.Find("alice").UserId.ToString(), phone.Received[0].Sender.Name);
            Assert.True(h.Gone("GotyePanel"));

            Input.SetTouch(voice, TouchPhase.Began);                                   // released off the button: dropped
            EngineLoop.Tick();
            // The release lands on btn_Chat instead of the voice button. The 0.3 s run and the
            // extra MainLoop give any send time to arrive before the count is checked again.
            Input.SetTouch(Scene.Find("btn_Chat"), TouchPhase.Ended);
            EngineLoop.RunFor(0.3f);
            other.MainLoop();
            Assert.Single(phone.Received);
            Input.SetTouch(voice, TouchPhase.Began);                                   // a touch the system cancels: dropped
            Assert.True(h.Shows("GotyePanel"));
            Input.SetTouch(voice, TouchPhase.Canceled);
            Assert.True(h.Gone("GotyePanel"));
            other.MainLoop();
            Assert.Single(phone.Received);

            // An audio message from bob to the room is expected to show at seat 1 as 。。。 rather
            // than as text.
            other.SendMessage(new GotyeMessage { Type = GotyeMessageType.Audio, Sender = new GotyeUser(bob.Id.ToString()), Receiver = room });
            Assert.True(h.Shows("AnimaPoint/Point1/ChatBubble(Clone)"));
            Assert.Equal("。。。", h.Text("AnimaPoint/Point1/ChatBubble(Clone)/m_Label"));

            h.Click("btn_Exit");                                                       // leaving the table leaves the room
            Assert.True(h.Shows("MainPanel(Clone)"));
            Assert.True(h.Until(() => aliceSide.Left));
            // After the table is left, this second audio message must not reach aliceSide, whose
            // only message stays bob's first one.
            other.SendMessage(new GotyeMessage { Type = GotyeMessageType.Audio, Sender = new GotyeUser(bob.Id.ToString()), Receiver = room });
            EngineLoop.RunFor(0.2f);
            Assert.Single(aliceSide.Received);
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void TableSoundsPlayAtTheSavedVolumesTheActionsInThePlayersVoice()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            // With FillEmptyChairs on, the round can start with alice as the only client at the
            // table.
            h.Servers.Game.FillEmptyChairs = true;
            // The wall is built from alice's 14 tiles, 39 for the other chairs and 4 draws, 57 in
            // all, and is then reversed. In the loop, 0x11 + i % 9 cycles from 0x11 to 0x19, so
            // 0x11, 0x12 and 0x13 appear five times each and the rest four times.
            byte[] hand = { 1, 1, 3, 3, 5, 5, 7, 8, 8, 9, 9, 0x21, 0x22, 0x23 }, others = new byte[39], draws = { 8, 0x26, 0x27, 0x27 };
            for (int i = 0; i < 39; i++) others[i] = (byte)(0x11 + i % 9);                    // tiao only: no one else waits on wan
            h.Servers.Game.Walls = n => hand.Concat(others).Concat(draws).Reverse().ToList();
            h.Servers.Game.Sice = 0x0101;
            // The volumes are saved before login, and the check after LogIn expects them on the
            // sources: 0.25 on the looping background music and 0.5 on the sound source.
            PlayerPrefs.SetFloat("MusicVolume", 0.25f);
            PlayerPrefs.SetFloat("SoundVolume", 0.5f);
            LogIn(h);
            Assert.Equal(new object[] { "background", true, 0.25f, true, 0.5f }, new object[] { Sources()[0].clip.name, Sources()[0].loop, Sources()[0].volume, Sources()[0].isPlaying, Sources()[1].volume });

            h.Click("btn_Ready");
            Assert.True(h.Until(() => Sources()[1].clip.name == "dice"));
            Assert.True(h.Shows("btn_Huan3_OK"));
            // The three tapped tiles go with btn_Huan3_OK. The wait after it needs game status 101
            // and a hand back at 14 tiles.
            foreach (byte c in new byte[] { 0x21, 0x22, 0x23 }) Tap(c);
            h.Click("btn_Huan3_OK");
            Assert.True(h.Until(() => GameManager.Instance.GetGameStatu() == 101 && Hand().Length == 14));
            // Two taps on a 9 are expected to leave clip 9 on the sound source. After that, chair
            // 3's 8 brings up btn_Peng and clip 8.
            Tap(9);
            Tap(9);
            Assert.Equal("9", Sources()[1].clip.name);
            Assert.True(h.Shows("btn_Peng"));                                          // chair 3 discards the 8 wan
            Assert.Equal("8", Sources()[1].clip.name);
            h.Click("btn_Peng");
            Assert.True(h.Until(() => Sources()[1].clip.name == "peng"));              // alice is a man: Boy/peng
            Assert.Equal(0.5f, Sources()[1].volume);
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    /// <summary>
    /// Only direct children of HandCard0 count, so a CardManager nested deeper under it is left
    /// out.
    /// </summary>
    static CardManager[] Hand() { return Scene.Find("HandCard0").GetComponentsInChildren<CardManager>().Where(c => c.transform.parent.name == "HandCard0").ToArray(); }

    /// <summary>
    /// Advances one frame, then clicks the first hand tile with the given value. The test fails if
    /// UICamera.Click reports that the tile did not take the click.
    /// </summary>
    static void Tap(byte card) { EngineLoop.Tick(); Assert.True(UICamera.Click(Hand().First(c => c.CardData == card).gameObject)); }
}

// Stands in for the game's game server: log-on, private rooms (create with a six-digit share code,
// refused to an owner short of the room's diamonds, which are taken as its first round starts; join
// by the code, stand up, ready, dismiss vote, same-IP notice, positions, chat echo, offline and
// re-seat) and stand-in players for empty chairs. The play of a round is in GameRound.cs.
// Replies are laid out the way the client's structs (CmdGame, CMD_GR_UserStatus, CmdBaofang) read them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Servers
{
    /// <summary>One chair: a client's user, or a stand-in player (Bot) with no connection.</summary>
    public class Seat
    {
        public uint UserId, Ip;
        public string Name, Face;
        public byte Gender = 1;
        public Connection Conn;
        public bool Bot;
        /// <summary>The client has its table up (sent 401/1 since it sat or logged on again).</summary>
        public bool Seen;
        public byte Status = GameServer.US_PLAY;
        public float Lon, Lat;
        /// <summary>Played for by the server: a stand-in player, or a user whose client is gone.</summary>
        public bool Auto { get { return Bot || Conn == null; } }
    }

    public class Table
    {
        public int Id, Played, Banker, VoteBy = -1, VoteNo;
        public uint ShareId;
        public byte Rounds, Piao;
        public bool Closed;
        public Round Cur;
        public readonly Seat[] Seats = new Seat[4];
        public readonly long[] Total = new long[4];
        public readonly uint[] Hu = new uint[4], Pao = new uint[4], MingGang = new uint[4], AnGang = new uint[4];
        public readonly byte[] WinRounds = new byte[4];
        public readonly bool[] Agree = new bool[4];
        /// <summary>The diamonds the owner (chair 0) pays when the first round starts: 2 for 3 or 4 rounds, 4 for 6 or 8.</summary>
        public int Cost { get { return Rounds <= 4 ? 2 : 4; } }
    }

    /// <summary>One round played, kept in ServerState.GameRecords for the web server's history.</summary>
    public class GameRecord
    {
        public uint ShareId;
        public int Round;
        public DateTime Time;
        public uint[] UserIds = new uint[4];
        public string[] Names = new string[4];
        public long[] Scores = new long[4];
    }

    public partial class GameServer : TcpServer
    {
        public const byte US_FREE = 1, US_READY = 3, US_PLAY = 5, US_OFFLINE = 6;
        const int GR_LOGON = 201, GR_USER = 202, GF_GAME = 400, GF_FRAME = 401;
        const ushort NONE = 0xFFFF;
        readonly object gate = new object();
        readonly Dictionary<int, Table> tables = new Dictionary<int, Table>();
        uint nextBotId = 90001;

        /// <summary>The --fill option: the empty chairs of a new room get stand-in players at once.</summary>
        public bool FillEmptyChairs;

        public GameServer(ServerState state) : base(state) { }

        /// <summary>Seats stand-in players in the empty chairs of the room with this share code (0: every room).</summary>
        public int FillTables(uint shareId = 0)
        {
            lock (gate) return tables.Values.Where(t => shareId == 0 || t.ShareId == shareId).ToList().Sum(Fill);
        }

        /// <summary>One line per open room, for the console.</summary>
        public string Describe()
        {
            lock (gate)
                return string.Join("\n", tables.Values.Select(t => t.ShareId + ": round " + (t.Cur != null ? t.Cur.No : t.Played) + "/" + t.Rounds + ", "
                    + string.Join(", ", t.Seats.Select(s => s == null ? "-" : s.Name + (s.Bot ? "(stand-in)" : s.Conn == null ? "(offline)" : "") + (s.Status == US_READY ? " ready" : "")))));
        }

        /// <summary>401/300 {u16 type SMT_GLOBAL, u16 length, text}: a system message to every connected client; how many got it.</summary>
        public int SendMessage(string text)
        {
            byte[] body = Wire.Build(w => { w.Write((ushort)CmdFrame.SMT_GLOBAL); w.Write((ushort)Wire.Gbk.GetByteCount(text)); Wire.Str(w, text, 1024); });
            List<Connection> all = Connections;
            foreach (Connection c in all) c.Send(GF_FRAME, CmdFrame.SUB_GF_MESSAGE, body);
            return all.Count;
        }

        protected override void Handle(Connection c, int main, int sub, byte[] data)
        {
            lock (gate)
            {
                if (main == GR_LOGON && sub == CmdGame.SUB_GR_DETECT_SOCKET) { c.Send(GR_LOGON, CmdGame.SUB_GR_DETECT_SOCKET); return; }
                if (main == GR_LOGON && sub == 102) { Logon(c, data); return; }
                if (c.User == null) return;
                BinaryReader r = new BinaryReader(new MemoryStream(data));
                Table t = c.Tag as Table;
                int chair = t == null ? -1 : Array.FindIndex(t.Seats, s => s != null && s.Conn == c);
                switch (main * 1000 + sub)
                {
                    case GR_USER * 1000 + CmdBaofang.SUB_GR_USER_HOST_SIT_REQ: Create(c, data); return;
                    case GR_USER * 1000 + 101: Join(c, data); return;
                    case GR_USER * 1000 + CmdBaofang.SUB_GR_USER_GET_PLAYER_ATTR_REQ:
                        {
                            long diamonds;
                            lock (State) diamonds = c.User.Diamonds;
                            c.Send(GR_USER, CmdBaofang.SUB_GR_USER_GET_PLAYER_ATTR_ACK, new CmdBaofang.CMD_GR_PlayerAttribute { dwAttrID = r.ReadUInt32(), dwAttrValue = diamonds }.ToArray());
                            return;
                        }
                    case GF_GAME * 1000 + CmdBaofang.SUB_C_GET_GAME_INFORMATION: if (t != null) c.Send(GF_GAME, CmdBaofang.SUB_S_GAME_INFO, GameInfo(t)); return;
                    case GF_GAME * 1000 + CmdBaofang.SUB_C_GET_SHARE_SERVERID: if (t != null) c.Send(GF_GAME, CmdBaofang.SUB_S_SHARE_SERVER_ID, BitConverter.GetBytes(t.ShareId)); return;
                }
                if (t == null || t.Closed || chair < 0) return;
                Seat me = t.Seats[chair];
                switch (main * 1000 + sub)
                {
                    case GR_USER * 1000 + 103:                                   // stand up, before the first game only
                        if (t.Cur == null && t.Played == 0) Leave(t, chair);
                        break;
                    case GF_FRAME * 1000 + CmdFrame.SUB_GF_INFO: SitDone(t, chair); break;
                    case GF_FRAME * 1000 + CmdFrame.SUB_GF_USER_READY: if (t.Cur == null) SetReady(t, chair); break;
                    case GF_FRAME * 1000 + CmdFrame.SUB_GF_USER_CHAT: Tell(t, GF_FRAME, CmdFrame.SUB_GF_USER_CHAT, data); break;
                    case GF_GAME * 1000 + CmdBaofang.SUB_C_SEND_PLAYER_POSITION:
                        me.Lon = r.ReadSingle();
                        me.Lat = r.ReadSingle();
                        Tell(t, GF_GAME, CmdBaofang.SUB_S_PLAYER_POSITION, Wire.Build(w => { foreach (Seat s in t.Seats) { w.Write(s == null ? 0f : s.Lon); w.Write(s == null ? 0f : s.Lat); } }));
                        break;
                    case GF_GAME * 1000 + CmdBaofang.SUB_C_APPLY_DISMISSION_GAME: AskDismiss(t, chair); break;
                    case GF_GAME * 1000 + CmdBaofang.SUB_C_APPLY_DISMISSION_RESULT: Vote(t, chair, data.Length > 0 && data[0] != 0); break;
                    case GF_GAME * 1000 + CmdXueLiu.SUB_C_OUT_CARD: if (data.Length >= 1) Discard(t, chair, data[0]); break;
                    case GF_GAME * 1000 + CmdXueLiu.SUB_C_OPERATE_CARD: if (data.Length >= 2) Operate(t, chair, data[0], data[1]); break;
                    case GF_GAME * 1000 + CmdXueLiu.SUB_C_HUAN_SAN_ZHANG: if (data.Length >= 3) GiveThree(t, chair, data.Take(3).ToArray()); break;
                }
            }
        }

        /// <summary>A client gone during a game stays seated, shown offline, and is played for until it logs on again.</summary>
        protected override void Closed(Connection c)
        {
            lock (gate)
            {
                Table t = c.Tag as Table;
                int chair = t == null || t.Closed ? -1 : Array.FindIndex(t.Seats, s => s != null && s.Conn == c);
                if (chair < 0) return;
                if (t.Cur == null && t.Played == 0 && chair != 0) { Leave(t, chair); return; }
                Seat s = t.Seats[chair];
                s.Conn = null;
                s.Seen = false;
                lock (State) State.OfflineRooms[s.UserId] = t.ShareId;
                Tell(t, GR_USER, CmdGame.SUB_GR_USER_STATUS, StatusOf(t, chair));
                if (t.VoteBy >= 0) Vote(t, chair, true);
                Poke(t);
            }
        }

        // ---- log-on, seats ----

        void Logon(Connection c, byte[] data)
        {
            CmdBaofang.CMD_GR_LogonByUserID logon = new CmdBaofang.CMD_GR_LogonByUserID();
            logon.Init(data);
            Account a = State.FindById(logon.dwUserID);
            string pass = null;
            if (a != null) lock (State) pass = a.PasswordMd5;
            if (a == null || !string.Equals(pass, logon.szPassWord, StringComparison.OrdinalIgnoreCase))
            {
                c.Send(GR_LOGON, CmdGame.SUB_GR_LOGON_ERROR, Wire.Build(w => { w.Write(1); Wire.Str(w, "帐号或密码错误", 128); }));
                return;
            }
            c.User = a;
            c.Send(GR_LOGON, CmdGame.SUB_GR_LOGON_SUCCESS);
            Table t = tables.Values.FirstOrDefault(x => x.Seats.Any(s => s != null && !s.Bot && s.UserId == a.UserId));
            if (t == null)
                c.Send(GR_USER, CmdGame.SUB_GR_USER_COME, UserCome(NewSeat(c), NONE, NONE, US_FREE));
            else
            {
                // back to its seat: my USER_COME (status PLAYING or READY) before LOGON_FINISH opens the table
                int chair = Array.FindIndex(t.Seats, s => s != null && !s.Bot && s.UserId == a.UserId);
                Seat s = t.Seats[chair];
                bool wasOffline = s.Conn == null;
                s.Conn = c;
                s.Seen = false;
                s.Ip = IpOf(c);
                c.Tag = t;
                lock (State) State.OfflineRooms.Remove(a.UserId);
                c.Send(GR_USER, CmdGame.SUB_GR_USER_COME, UserCome(t, chair));
                if (wasOffline) Tell(t, GR_USER, CmdGame.SUB_GR_USER_STATUS, StatusOf(t, chair));
            }
            c.Send(GR_LOGON, CmdGame.SUB_GR_LOGON_FINISH);
        }

        void Create(Connection c, byte[] data)
        {
            // CMD_GR_TableHostSitReq: u16 table, u16 chair, u8 passLen, u8 rounds, u8 piao, i32 count
            int id = Enumerable.Range(1, 99).FirstOrDefault(i => !tables.ContainsKey(i));
            if (InRoom(c) || id == 0) { SitFailed(c, id == 0 ? "没有空闲的桌子" : "您已经在房间中"); return; }
            Table t = new Table { Id = id, Rounds = data.Length > 5 && data[5] > 0 ? data[5] : (byte)4, Piao = data.Length > 6 ? data[6] : (byte)0 };
            long diamonds;
            lock (State) diamonds = c.User.Diamonds;
            if (diamonds < t.Cost) { SitFailed(c, "钻石不足，创建" + t.Rounds + "局的房间需要" + t.Cost + "颗钻石"); return; }
            t.ShareId = (uint)((ServerState.ServerId - 50100) * 10000 + id * 100 + Random.Shared.Next(100));
            tables[id] = t;
            Sit(t, 0, NewSeat(c));
            if (FillEmptyChairs) Fill(t);
        }

        void Join(Connection c, byte[] data)
        {
            CMD_GR_UserSitReq req = new CMD_GR_UserSitReq();
            req.Init(data);
            Table t = tables.Values.FirstOrDefault(x => x.ShareId == req.dwSharedServerID);
            int chair = t == null ? -1 : Array.FindIndex(t.Seats, s => s == null);
            if (t == null) SitFailed(c, "房间不存在，请确认房间号");
            else if (InRoom(c)) SitFailed(c, "您已经在房间中");
            else if (chair < 0) SitFailed(c, "房间人数已满");
            else Sit(t, chair, NewSeat(c));
        }

        bool InRoom(Connection c)
        {
            Table t = c.Tag as Table;
            return t != null && !t.Closed && t.Seats.Any(s => s != null && s.Conn == c);
        }

        void SitFailed(Connection c, string text)
        {
            c.Send(GR_USER, CmdGame.SUB_GR_SIT_FAILED, Wire.Build(w => Wire.Str(w, text, 256)));
        }

        Seat NewSeat(Connection c)
        {
            lock (State) return new Seat { UserId = c.User.UserId, Name = c.User.Nickname, Face = State.FaceUrl(c.User), Ip = IpOf(c), Conn = c };
        }

        static uint IpOf(Connection c)
        {
            IPEndPoint end = c.Client.Client.RemoteEndPoint as IPEndPoint;
            byte[] b = end == null ? new byte[4] : end.Address.MapToIPv4().GetAddressBytes();
            return BitConverter.ToUInt32(b, 0);                          // first part in the lowest byte
        }

        /// <summary>Seats s: its client gets its own status PLAYING (which opens the table), the others its arrival.</summary>
        void Sit(Table t, int chair, Seat s)
        {
            t.Seats[chair] = s;
            if (s.Conn != null)
            {
                s.Conn.Tag = t;
                s.Conn.Send(GR_USER, CmdGame.SUB_GR_USER_STATUS, StatusOf(t, chair));
            }
            Tell(t, GR_USER, CmdGame.SUB_GR_USER_COME, UserCome(t, chair), chair);
            Tell(t, GR_USER, CmdGame.SUB_GR_USER_STATUS, StatusOf(t, chair), chair);
            byte[] ips = SameIps(t);
            if (ips != null) Tell(t, GF_GAME, CmdBaofang.SUB_S_SEND_USER_IPS, ips, chair);
            if (s.Bot) SetReady(t, chair);
        }

        /// <summary>401/1: every seated player's USER_COME, then GF_OPTION (the phase) and GF_SCENE.</summary>
        void SitDone(Table t, int chair)
        {
            Seat me = t.Seats[chair];
            me.Seen = true;
            for (int i = 0; i < 4; i++)
                if (t.Seats[i] != null) me.Conn.Send(GR_USER, CmdGame.SUB_GR_USER_COME, UserCome(t, i));
            int phase = t.Cur == null ? 0 : t.Cur.Phase;
            me.Conn.Send(GF_FRAME, CmdFrame.SUB_GF_OPTION, Wire.Build(w => { w.Write(phase); w.Write(false); }));
            me.Conn.Send(GF_FRAME, CmdFrame.SUB_GF_SCENE, Scene(t, chair));
            byte[] ips = SameIps(t);
            if (ips != null && t.Cur == null && t.Played == 0) me.Conn.Send(GF_GAME, CmdBaofang.SUB_S_SEND_USER_IPS, ips);
        }

        void SetReady(Table t, int chair)
        {
            t.Seats[chair].Status = US_READY;
            Tell(t, GR_USER, CmdGame.SUB_GR_USER_STATUS, StatusOf(t, chair));
            if (t.Seats.All(s => s != null && s.Status == US_READY) && t.Played < t.Rounds) StartRound(t);
        }

        /// <summary>Standing up or being dissolved: STATUS FREE with no table, to everyone at the table.</summary>
        void Leave(Table t, int chair)
        {
            Seat s = t.Seats[chair];
            byte[] status = StatusOf(s.UserId, NONE, NONE, US_FREE);
            if (s.Conn != null) { s.Conn.Send(GR_USER, CmdGame.SUB_GR_USER_STATUS, status); s.Conn.Tag = null; }
            Tell(t, GR_USER, CmdGame.SUB_GR_USER_STATUS, status, chair);
            t.Seats[chair] = null;
            lock (State) State.OfflineRooms.Remove(s.UserId);
            if (!t.Seats.Any(x => x != null && !x.Bot)) Close(t);
        }

        void Close(Table t)
        {
            t.Closed = true;
            t.Cur = null;
            tables.Remove(t.Id);
            lock (State) foreach (Seat s in t.Seats) if (s != null) State.OfflineRooms.Remove(s.UserId);
        }

        int Fill(Table t)
        {
            int n = 0;
            for (int i = 0; i < 4 && !t.Closed; i++)
            {
                if (t.Seats[i] != null) continue;
                uint id = nextBotId++;
                Sit(t, i, new Seat
                {
                    UserId = id, Bot = true, Name = "替身" + (id - 90000), Gender = (byte)(id % 2),
                    Face = State.WebBase + "/face/" + id + ".jpg", Ip = BitConverter.ToUInt32(new byte[] { 10, 0, (byte)(id >> 8), (byte)id }, 0),
                });
                n++;
            }
            return n;
        }

        // ---- dismissal ----

        void AskDismiss(Table t, int chair)
        {
            if (t.Cur == null && t.Played == 0)
            {
                // before the first game only the owner asks, and the room is dissolved
                if (chair == 0) for (int i = 3; i >= 0 && !t.Closed; i--) if (t.Seats[i] != null && !t.Seats[i].Bot) Leave(t, i);
                if (chair == 0 && !t.Closed) Close(t);
                return;
            }
            if (t.VoteBy >= 0) return;
            t.VoteBy = chair;
            for (int i = 0; i < 4; i++) t.Agree[i] = i == chair || t.Seats[i].Auto;
            int no = ++t.VoteNo;
            const int leftTime = 120;
            Tell(t, GF_GAME, CmdBaofang.SUB_S_APPLY_DISMISSION, Wire.Build(w => { w.Write((ushort)chair); w.Write((uint)leftTime); foreach (bool b in t.Agree) w.Write(b); }));
            for (int i = 0; i < 4; i++) if (i != chair && t.Agree[i]) Tell(t, GF_GAME, CmdBaofang.SUB_S_APPLY_DISMISSION_REPLY, Wire.Build(w => { w.Write((ushort)i); w.Write(true); }));
            Later(leftTime * 1000, () => { if (t.VoteNo == no && t.VoteBy >= 0 && !t.Closed) Dismiss(t); });   // no answer counts as yes
            if (t.Agree.All(b => b)) Dismiss(t);
        }

        void Vote(Table t, int chair, bool agree)
        {
            if (t.VoteBy < 0 || chair == t.VoteBy || t.Agree[chair]) return;
            Tell(t, GF_GAME, CmdBaofang.SUB_S_APPLY_DISMISSION_REPLY, Wire.Build(w => { w.Write((ushort)chair); w.Write(agree); }));
            t.Agree[chair] = agree;
            if (!agree)
            {
                t.VoteBy = -1;
                t.VoteNo++;
                Tell(t, GF_GAME, CmdBaofang.SUB_S_APPLY_DISMISSION_RESULT, new byte[] { 0 });
            }
            else if (t.Agree.All(b => b)) Dismiss(t);
        }

        void Dismiss(Table t)
        {
            Tell(t, GF_GAME, CmdBaofang.SUB_S_APPLY_DISMISSION_RESULT, new byte[] { 1 });
            if (t.Cur != null) for (int i = 0; i < 4; i++) t.Total[i] += t.Cur.Score[i];
            Tell(t, GF_GAME, CmdBaofang.SUB_S_ALL_GAME_ROUNDS_END, Totals(t));
            Close(t);
        }

        // ---- packets ----

        /// <summary>Sends to every seated client that has its table up (or to one chair), except one chair.</summary>
        static void Tell(Table t, int main, int sub, byte[] data, int except = -1)
        {
            for (int i = 0; i < 4; i++)
            {
                Seat s = t.Seats[i];
                if (i != except && s != null && s.Conn != null && s.Seen) s.Conn.Send(main, sub, data);
            }
        }

        static void SendTo(Table t, int chair, int main, int sub, byte[] data)
        {
            Seat s = t.Seats[chair];
            if (s != null && s.Conn != null && s.Seen) s.Conn.Send(main, sub, data);
        }

        static byte[] StatusOf(uint user, ushort table, ushort chair, byte status)
        {
            return new CMD_GR_UserStatus { dwUserID = user, wTableID = table, wChairID = chair, cbUserStatus = status }.ToArray();
        }

        static byte[] StatusOf(Table t, int chair)
        {
            Seat s = t.Seats[chair];
            return StatusOf(s.UserId, (ushort)t.Id, (ushort)chair, s.Auto && !s.Bot ? US_OFFLINE : s.Status);
        }

        static byte[] UserCome(Table t, int chair)
        {
            Seat s = t.Seats[chair];
            return UserCome(s, (ushort)t.Id, (ushort)chair, s.Auto && !s.Bot ? US_OFFLINE : s.Status);
        }

        static byte[] UserCome(Seat s, ushort table, ushort chair, byte status)
        {
            return new CmdGame.CMD_GR_UserCome
            {
                dwUserID = s.UserId, wTableID = table, wChairID = chair, cbUserStatus = status, cbGender = s.Gender,
                dwUserIP = s.Ip, szName = Wire.Gbk.GetBytes(s.Name ?? ""), szFaceUrl = s.Face,
            }.ToArray();
        }

        /// <summary>400/129 {u32 ip[4]} when the table is full and two players share an address, else null.</summary>
        static byte[] SameIps(Table t)
        {
            if (t.Seats.Any(s => s == null) || t.Seats.Select(s => s.Ip).Distinct().Count() == 4) return null;
            return Wire.Build(w => { foreach (Seat s in t.Seats) w.Write(s.Ip); });
        }

        /// <summary>400/122 {total, current, winRound[4], piao}: current is 1 before the first game and the total after the last.</summary>
        static byte[] GameInfo(Table t)
        {
            int current = t.Cur != null ? t.Cur.No : Math.Min(t.Played + 1, t.Rounds);
            return Wire.Build(w => { w.Write(t.Rounds); w.Write((byte)current); w.Write(t.WinRounds); w.Write(t.Piao); });
        }

        /// <summary>400/121 {i64 score[4], u32 hu[4], fangpao[4], minggang[4], angang[4]}.</summary>
        static byte[] Totals(Table t)
        {
            return Wire.Build(w =>
            {
                foreach (long v in t.Total) w.Write(v);
                foreach (uint[] a in new[] { t.Hu, t.Pao, t.MingGang, t.AnGang }) foreach (uint v in a) w.Write(v);
            });
        }

        /// <summary>Runs a step later on a pool thread, under the server's lock.</summary>
        void Later(int ms, Action action)
        {
            Task.Delay(ms).ContinueWith(_ =>
            {
                lock (gate)
                {
                    try { action(); }
                    catch (Exception e) { Console.WriteLine("[GameServer] " + e); }
                }
            });
        }
    }
}

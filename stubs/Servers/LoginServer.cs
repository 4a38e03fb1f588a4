// Stands in for the game's login server: version check, account logon against the shared
// accounts, the server lists (one private-room server of kind 501 pointing at the stand-in game
// server), diamonds and the offline check. Replies are laid out the way the client's Init reads them.
using System;
using System.Net;
using OGDF.NET;

namespace Servers
{
    public class LoginServer : TcpServer
    {
        public LoginServer(ServerState state) : base(state) { }

        protected override void Handle(Connection c, int main, int sub, byte[] data)
        {
            StructBase r = Wire.Reader(data);
            switch (main * 1000 + sub)
            {
                case CmdPlatform.MDM_GP_UPDATE * 1000 + CmdPlatform.SUB_GP_CHECK_UPDATE_REQ:
                    c.Send(CmdPlatform.MDM_GP_UPDATE, CmdPlatform.SUB_GP_CHECK_UPDATE_ASK, Version());
                    break;
                case CmdPlatform.MDM_GP_LOGON * 1000 + CmdPlatform.SUB_GP_LOGON_ACCOUNTS:
                    r.ReadDWord();                       // dwLabbyVersion
                    Logon(c, r.ReadString(32), r.ReadString(33));
                    break;
                case CmdPlatform.MDM_GP_BANK * 1000 + CmdPlatform.SUB_GP_USER_DIAMOND_REQ:
                    {
                        r.ReadWord();                   // wGameKind
                        Account a = State.FindById(r.ReadDWord());
                        long diamonds;
                        lock (State) diamonds = a != null ? a.Diamonds : 0;
                        c.Send(CmdPlatform.MDM_GP_BANK, CmdPlatform.SUB_GP_USER_SCORE_RETURN, UserScore(diamonds));
                    }
                    break;
                case CmdPlatform.MDM_GP_USER * 1000 + 151:        // offline check
                    {
                        uint share;
                        lock (State) State.OfflineRooms.TryGetValue(r.ReadDWord(), out share);
                        c.Send(CmdPlatform.MDM_GP_USER, 152, Wire.Struct(w => { w.WriteBoolean(share != 0); w.WriteDWord(share); }));
                    }
                    break;
                case CmdPlatform.MDM_GP_SERVER_LIST * 1000 + CmdPlatform.SUB_GP_LIST_SERVER:
                    c.Send(CmdPlatform.MDM_GP_SERVER_LIST, CmdPlatform.SUB_GP_LIST_SERVER, ServerList());
                    break;
            }
        }

        /// <summary>105/155 CMD_GP_Version: exactly 2058 bytes.</summary>
        byte[] Version()
        {
            string url = State.WebBase + "/download/lorlelix.apk";
            return Wire.Struct(w =>
            {
                w.WriteByte(0);                           // bNewVersion
                w.WriteByte(State.AllowConnect);
                w.WriteWord((ushort)Wire.Gbk.GetByteCount(url));
                w.WriteDWord(State.ServerContral);
                w.WriteString(url, 1024);
                w.WriteWord(0);                           // wNoticeLength
                w.WriteString("", 1024);
            });
        }

        void Logon(Connection c, string name, string passwordMd5)
        {
            Account a = State.Find(name);
            if (a == null || !string.Equals(a.PasswordMd5, passwordMd5, StringComparison.OrdinalIgnoreCase))
            {
                // 101/111 CMD_GP_LogonError: i32 code, char[128] text
                c.Send(CmdPlatform.MDM_GP_LOGON, CmdPlatform.SUB_GP_LOGON_ERROR, Wire.Struct(w =>
                {
                    w.WriteINT(a == null ? CmdPlatform.ERC_GP_ACCOUNTS_NOT_EXIST : CmdPlatform.ERC_GP_PASSWORD_ERCOR);
                    w.WriteString("帐号或密码错误", 128);
                }));
                return;
            }
            c.User = a;
            c.Send(CmdPlatform.MDM_GP_LOGON, CmdPlatform.SUB_GP_LOGON_SUCCESS, LogonSuccess(a));
            c.Send(CmdPlatform.MDM_GP_SERVER_LIST, CmdPlatform.SUB_GP_LIST_CONFIG, new byte[CMD_GP_ListConfig.Size]);
            c.Send(CmdPlatform.MDM_GP_SERVER_LIST, CmdPlatform.SUB_GP_LIST_TYPE, Wire.Struct(w =>
            {
                w.WriteWord(1); w.WriteWord(1); w.WriteString("麻将", 32);              // tagGameType, 36 B
            }));
            c.Send(CmdPlatform.MDM_GP_SERVER_LIST, CmdPlatform.SUB_GP_LIST_KIND, Wire.Struct(w =>
            {
                // tagGameKind, 210 B
                w.WriteWord(1); w.WriteWord(1); w.WriteWord(ServerState.KindId);
                w.WriteDWord(State.KindVersion); w.WriteDWord(0);
                w.WriteString("血流成河", 32); w.WriteString("xueliu", 32); w.WriteString("", 128);
                w.WriteDWord(0);
            }));
            c.Send(CmdPlatform.MDM_GP_SERVER_LIST, CmdPlatform.SUB_GP_LIST_STATION, Wire.Struct(w =>
            {
                // tagGameStation, 40 B
                w.WriteWord(1); w.WriteWord(ServerState.KindId); w.WriteWord(0); w.WriteWord(ServerState.StationId);
                w.WriteString("四川", 32);
            }));
            c.Send(CmdPlatform.MDM_GP_SERVER_LIST, CmdPlatform.SUB_GP_LIST_SERVER, ServerList());
            c.Send(CmdPlatform.MDM_GP_LOGON, CmdPlatform.SUB_GP_LOGON_FINISH);
            c.Send(CmdPlatform.MDM_GP_SERVER_LIST, CmdPlatform.SUB_GP_LIST_FINISH);
        }

        /// <summary>101/110: the 119 fixed bytes of CMD_GP_LogonSuccess, then DTP records {u16 size, u16 tag, data}.</summary>
        byte[] LogonSuccess(Account a)
        {
            lock (State)
                return Wire.Struct(w =>
                {
                    w.WriteWord(0);                           // wFaceID
                    w.WriteByte(1);                           // cbGender
                    w.WriteByte(0);                           // cbAccountType
                    w.WriteByte(0);                           // cbMember
                    w.WriteDWord(a.UserId);                   // dwUserID
                    w.WriteDWord(a.UserId);                   // dwGameID
                    w.WriteBytes(null, 4 * 4 + 2 + 4 * 4 + 2 + 4 * 2 + 8 + 4 * 5 + 1); // dwExperience … cbCertiStatus
                    w.WriteString(a.Token, 33);                 // szToken
                    Dtp(w, CmdPlatform.DTP_USER_ACCOUNTS, a.Nickname);
                    Dtp(w, CmdPlatform.DTP_USER_PASS, a.PasswordMd5);
                    Dtp(w, CmdPlatform.DTP_USER_FACE_URL, State.FaceUrl(a));
                    Dtp(w, CmdPlatform.DTP_USER_REGACCOUNTS, a.Name);
                    w.WriteWord(4); w.WriteWord(CmdPlatform.DTP_USER_RIGHT); w.WriteINT(a.IsAgent ? 128 : 0);
                });
        }

        static void Dtp(StructBase w, int tag, string text)
        {
            byte[] b = Wire.Gbk.GetBytes(text + "\0");
            w.WriteWord((ushort)b.Length);
            w.WriteWord((ushort)tag);
            w.WriteBytes(b, b.Length);
        }

        /// <summary>102/123: every game server in one packet (the client clears its list on each).</summary>
        byte[] ServerList()
        {
            tagGameServer server = new tagGameServer
            {
                wKindID = ServerState.KindId,
                wServerID = ServerState.ServerId,
                wStationID = ServerState.StationId,
                wServerPort = (ushort)State.GamePort,
                dwServerAddr = BitConverter.ToUInt32(IPAddress.Loopback.GetAddressBytes(), 0),  // as Utility.Int2IP reads it
                szServerName = Wire.Gbk.GetBytes("127.0.0.1"),
                wServerType = CMD.GAME_GENRE_PRIVATE_ROOM,
            };
            return server.ToArray();
        }

        /// <summary>110/141 CMD_GP_UserScore.</summary>
        static byte[] UserScore(long diamonds)
        {
            return new CMD_GP_UserScore { lDiamond = diamonds }.ToArray();
        }
    }
}

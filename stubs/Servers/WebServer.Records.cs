// Stands in for the web server's record and diamond pages: game history and counts (from the rounds
// the game server recorded), account look-up, diamond transfer and its log, the group owner's
// earnings and members, and the level rewards. The bank password is the login password.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Servers
{
    public partial class WebServer
    {
        class TransferEntry { public DateTime Time; public Account From, To; public long Diamonds; }

        readonly List<TransferEntry> transfers = new List<TransferEntry>();
        readonly Dictionary<uint, HashSet<int>> claimedRewards = new Dictionary<uint, HashSet<int>>();
        const int RewardPerLevel = 10;

        void AddRecordsRoutes()
        {
            routes["/webservice/dzjl.aspx"] = History;
            routes["/webservice/TodayDZJL.aspx"] = TodayCount;
            routes["/webservice/Accounts.aspx"] = AccountInfo;
            routes["/webservice/Transfer.aspx"] = Transfer;
            routes["/webservice/TransferLog.aspx"] = TransferLog;
            routes["/webservice/mingxiaqunzhu.aspx"] = OwnerEarnings;
            routes["/webservice/mingxiaUserid.aspx"] = Members;
            routes["/webservice/shengjiliangli.aspx"] = Rewards;
        }

        /// <summary>The account named by q[idKey] whose session token is q[tokenKey] (the client sends the 33-byte field, NUL included); null if none.</summary>
        Account Auth(NameValueCollection q, string idKey, string tokenKey)
        {
            uint id;
            Account a = uint.TryParse(q[idKey], out id) ? state.FindById(id) : null;
            return a != null && string.Equals(a.Token, (q[tokenKey] ?? "").TrimEnd('\0'), StringComparison.OrdinalIgnoreCase) ? a : null;
        }

        static Reply Refused() { return Json(Obj("code", 1, "msg", "登录已失效，请重新登录", "count", 0, "allcount", 0, "arrays", 0)); }

        List<GameRecord> RecordsOf(uint userId)
        {
            lock (state) return state.GameRecords.OfType<GameRecord>().Where(r => r.UserIds.Contains(userId)).ToList();
        }

        static List<object> Page<T>(IEnumerable<T> rows, string page, Func<T, object> row)
        {
            int p;
            int.TryParse(page, out p);
            return rows.Skip(Math.Max(0, p - 1) * 10).Take(10).Select(row).ToList();
        }

        Reply History(NameValueCollection q)
        {
            Account a = Auth(q, "userid", "token");
            if (a == null) return Refused();
            List<object> rows = new List<object>();
            foreach (GameRecord r in Enumerable.Reverse(RecordsOf(a.UserId)))
            {
                Dictionary<string, object> row = Obj("TableID", r.ShareId.ToString(), "RecordDate", r.Time.ToString("yyyy-MM-dd HH:mm:ss"));
                for (int i = 0; i < 4; i++)
                {
                    row[i == 0 ? "Accounts" : "Accounts" + i] = r.Names[i] ?? "";
                    row["GameScore" + (i + 1)] = r.Scores[i].ToString();
                    row["UserID" + (i + 1)] = r.UserIds[i].ToString();
                }
                rows.Add(row);
            }
            return Json(Obj("code", 0, "msg", "", "count", rows.Count, "arrays", rows));
        }

        /// <summary>Rounds played on a day (dttime), or with type=xueliu the rooms opened (created) by chaUserid.</summary>
        Reply TodayCount(NameValueCollection q)
        {
            if (Auth(q, "userid", "FromToken") == null) return Refused();
            uint id;
            if (!uint.TryParse(q["chaUserid"] ?? q["userid"], out id) || state.FindById(id) == null)
                return Json(Obj("code", 1, "msg", "该玩家不存在", "arrays", 0));
            List<GameRecord> records = RecordsOf(id);
            int count = q["type"] == "xueliu" ? records.Where(r => r.UserIds[0] == id).Select(r => r.ShareId).Distinct().Count()
                : records.Count(r => r.Time.ToString("yyyy-MM-dd") == q["dttime"]);
            return Json(Obj("code", 0, "msg", "", "arrays", count));
        }

        /// <summary>A player's nickname, or with Diamond=1 the balance, in msg.</summary>
        Reply AccountInfo(NameValueCollection q)
        {
            uint id;
            Account a = uint.TryParse(q["userid"], out id) ? state.FindById(id) : null;
            if (a == null) return Json(Obj("code", 1, "msg", "该玩家不存在"));
            lock (state) return Json(Obj("code", 0, "msg", q["Diamond"] == "1" ? a.Diamonds.ToString() : a.Nickname));
        }

        Reply Transfer(NameValueCollection q)
        {
            Account from = Auth(q, "FromUserID", "FromToken");
            if (from == null) return Refused();
            uint toId;
            long n;
            Account to = uint.TryParse(q["ToUserID"], out toId) ? state.FindById(toId) : null;
            if (to == null || to == from) return Json(Obj("code", 2, "msg", "转入玩家不存在"));
            if (!long.TryParse(q["TransferDiamond"], out n) || n <= 0) return Json(Obj("code", 3, "msg", "转账数量不正确"));
            lock (state)
            {
                if (!string.Equals(from.PasswordMd5, q["PassWord"], StringComparison.OrdinalIgnoreCase)) return Json(Obj("code", 4, "msg", "银行密码错误"));
                if (n > from.Diamonds) return Json(Obj("code", 5, "msg", "钻石余额不足"));
                from.Diamonds -= n;
                to.Diamonds += n;
                transfers.Add(new TransferEntry { Time = DateTime.Now, From = from, To = to, Diamonds = n });
            }
            return Json(Obj("code", 0, "msg", "转账成功"));
        }

        /// <summary>type 0: my transfers out, 1: transfers to me; newest first, 10 a page.</summary>
        Reply TransferLog(NameValueCollection q)
        {
            Account a = Auth(q, "userid", "Token");
            if (a == null) return Refused();
            bool incoming = q["type"] == "1";
            lock (state)
            {
                List<TransferEntry> mine = Enumerable.Reverse(transfers).Where(t => (incoming ? t.To : t.From) == a).ToList();
                return Json(Obj("code", 0, "count", mine.Count, "arrays", Page(mine, q["pageid"], t => incoming
                    ? Obj("addtime", t.Time.ToString("yyyy-MM-dd HH:mm:ss"), "adduser", t.From.UserId.ToString(), "Diamond", t.Diamonds.ToString(), "adduserAccounts", t.From.Nickname)
                    : Obj("addtime", t.Time.ToString("yyyy-MM-dd HH:mm:ss"), "userid", t.To.UserId.ToString(), "Diamond", t.Diamonds.ToString(), "accounts", t.To.Nickname))));
            }
        }

        /// <summary>The group owner's diamond sales (transfers out), by recipient id and date range (rbeg..rend, yyyy-MM-dd).</summary>
        Reply OwnerEarnings(NameValueCollection q)
        {
            Account a = Auth(q, "myid", "token");
            if (a == null) return Refused();
            string user = q["userid"], beg = q["rbeg"], end = q["rend"];
            lock (state)
            {
                List<TransferEntry> rows = Enumerable.Reverse(transfers).Where(t => t.From == a && (user == null || t.To.UserId.ToString() == user)
                    && (beg == null || string.CompareOrdinal(t.Time.ToString("yyyy-MM-dd"), beg) >= 0)
                    && (end == null || string.CompareOrdinal(t.Time.ToString("yyyy-MM-dd"), end) <= 0)).ToList();
                return Json(Obj("code", 0, "msg", "", "allcount", rows.Count, "arrays", Page(rows, q["page"], t =>
                    Obj("detail", "转给 " + t.To.Nickname + "(" + t.To.UserId + ")", "paydate", t.Time.ToString("yyyy-MM-dd HH:mm:ss"), "paymoney", t.Diamonds.ToString()))));
            }
        }

        /// <summary>The users bound to me as their group owner.</summary>
        Reply Members(NameValueCollection q)
        {
            Account a = Auth(q, "myid", "token");
            if (a == null) return Refused();
            lock (state)
            {
                List<Account> rows = state.Accounts.Values.Where(m => m.BoundOwner == a.UserId).OrderBy(m => m.UserId).ToList();
                return Json(Obj("code", 0, "msg", "", "allcount", rows.Count, "arrays", Page(rows, q["page"], m => Obj("userid", m.UserId.ToString(), "accounts", m.Nickname))));
            }
        }

        /// <summary>
        /// Each level reached gives RewardPerLevel diamonds per level once; an agent is at level 1 (as
        /// DailiClass.aspx says). Without class: the unclaimed levels; with class: claim that one.
        /// </summary>
        Reply Rewards(NameValueCollection q)
        {
            Account a = Auth(q, "userid", "token");
            if (a == null) return Refused();
            lock (state)
            {
                int level = a.IsAgent ? 1 : 0;
                HashSet<int> claimed;
                if (!claimedRewards.TryGetValue(a.UserId, out claimed)) claimedRewards[a.UserId] = claimed = new HashSet<int>();
                List<int> open = Enumerable.Range(1, level).Where(l => !claimed.Contains(l)).ToList();
                if (q["class"] == null)
                    return open.Count == 0 ? Json(Obj("code", 1, "msg", "没有可领取的奖励", "count", 0, "arrays", 0))
                        : Json(Obj("code", 0, "msg", "", "count", open.Count, "arrays", open.Select(l => Obj("shengjiJiangli", (l * RewardPerLevel).ToString(), "class", l.ToString())).ToList()));
                int c;
                if (!int.TryParse(q["class"], out c) || !open.Contains(c)) return Json(Obj("code", 2, "msg", "该等级奖励不可领取"));
                claimed.Add(c);
                a.Diamonds += c * RewardPerLevel;
                return Json(Obj("code", 0, "msg", "领取成功，获得" + c * RewardPerLevel + "颗钻石"));
            }
        }
    }
}

// Stands in for the web calls of the lobby's user panel: the bind reward table (bd.txt), binding to
// and unbinding from a group owner (Bdadmin.aspx, kept in Account.BoundOwner) and the group-owner
// level (DailiClass.aspx).
using System.Collections.Specialized;

namespace Servers
{
    public partial class WebServer
    {
        public const int BindReward = 5, UnbindCost = 10;

        void AddLobbyRoutes()
        {
            routes["/webservice/bd.txt"] = q => Json(Obj("code", 0, "arrays", new[] { Obj("bangding", BindReward.ToString(), "jiebangding", UnbindCost.ToString(), "game", "xueliu") }));
            routes["/webservice/Bdadmin.aspx"] = Bind;
            routes["/webservice/DailiClass.aspx"] = q =>
            {
                Account a = Caller(q, "Token");
                return Json(a == null ? Obj("code", 9, "msg", "登录已失效") : a.IsAgent ? Obj("code", 0, "msg", "1") : Obj("code", 1, "msg", "不是群主"));
            };
        }

        /// <summary>The account named by userid, if the token sent is its own (the client pads it with NULs).</summary>
        Account Caller(NameValueCollection q, string tokenKey)
        {
            uint id;
            Account a = uint.TryParse(q["userid"], out id) ? state.FindById(id) : null;
            return a != null && (q[tokenKey] ?? "").TrimEnd('\0') == a.Token ? a : null;
        }

        Reply Bind(NameValueCollection q)
        {
            Account a = Caller(q, "FromToken");
            if (a == null) return Json(Obj("code", 9, "msg", "登录已失效，请重新登录"));
            lock (state)
            {
                if (q["type"] == "11")
                {
                    if (a.BoundOwner == 0) return Json(Obj("code", 1, "msg", "您还没有绑定群主"));
                    if (a.Diamonds < UnbindCost) return Json(Obj("code", 2, "msg", "钻石不足，无法解绑"));
                    a.Diamonds -= UnbindCost;
                    a.BoundOwner = 0;
                    return Json(Obj("code", 0, "msg", "解绑成功"));
                }
                if (q["type"] != "1") return Json(Obj("code", 3, "msg", "参数错误"));
                if (a.BoundOwner != 0) return Json(Obj("code", 1, "msg", "您已绑定群主" + a.BoundOwner));
                uint id;
                Account owner = uint.TryParse(q["admin_userid"], out id) ? state.FindById(id) : null;
                if (owner == null || !owner.IsAgent || owner == a) return Json(Obj("code", 4, "msg", "群主ID不存在"));
                a.BoundOwner = owner.UserId;
                a.Diamonds += BindReward;
                return Json(Obj("code", 0, "msg", "绑定群主" + owner.UserId + "成功，获得" + BindReward + "颗钻石"));
            }
        }
    }
}

/*
 * Drives the lobby's record and diamond screens through a Harness. Each test seeds accounts, agent
 * names or game records straight into h.Servers.State, then clicks through the client and checks
 * both the shown labels and the server's Account values. The helpers chain in order: LogIn (or
 * LogInElsewhere for a second session), then OpenVip, then Transfer. Transfer stops at the
 * confirmation box, so a test can change conditions before pressing BtnOk. Alert reads and
 * dismisses each result message.
 */
using System;
using System.IO;
using Servers;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby's record and diamond jobs: game history and counts (VsLog, SearchVsLogCount), the VIP
/// panel's transfer and its log (VipPanelManager, DaimondLog) and its other tabs.
/// </summary>
public class RecordTests
{
    /// <summary>
    /// Returns only once the lobby shows the balance the server holds for that account.
    /// </summary>
    static void LogIn(Harness h, string name, string password)
    {
        h.LogIn(name, password);
        // Comparing with the server's own count, not a fixed number, keeps this working for any
        // starting balance a test sets.
        Assert.True(h.Until(() => h.Text("MainPanel(Clone)/LabelDiamond/uiPlayerDiamond") == h.Servers.State.Find(name).Diamonds.ToString()));
    }

    /// <summary>Another device: a fresh start with its own saved data, logged in as name.</summary>
    static void LogInElsewhere(Harness h, string name, string password)
    {
        // Reset gives the fresh start. The data path then gets a subfolder named after the user,
        // so this session keeps its saved data apart from the first login's.
        EngineLoop.Reset();
        // Path.Combine builds on the current path, so a second call for another name would nest
        // inside this user's folder.
        Application.persistentDataPath = Path.Combine(Application.persistentDataPath, name);
        Directory.CreateDirectory(Application.persistentDataPath);
        LogIn(h, name, password);
    }

    /// <summary>
    /// btn_Vip appears only for names in AgentNames (see UserWithoutAgentRightGetsNoVipButton), so
    /// callers add the name first.
    /// </summary>
    static void OpenVip(Harness h)
    {
        h.Click("HeadImg");
        Assert.True(h.Shows("UserPanel(Clone)"));
        h.Click("btn_Vip");
        Assert.True(h.Shows("VIPPanel(Clone)"));
    }

    /// <summary>Sends 30 diamonds to that user with that bank password, up to the confirmation box.</summary>
    static void Transfer(Harness h, Account to, string password)
    {
        h.Type("InputID", to.UserId.ToString());
        // The tests' expected balances (100 to 70 and 130) rely on this fixed amount of 30.
        h.Type("InputCount", "30");
        h.Type("InputPass", password);
        h.Click("btn_OK");
        Assert.True(h.Shows("MessageBox(Clone)"));
    }

    /// <summary>Waits for an alert, closes it and gives its text.</summary>
    static string Alert(Harness h)
    {
        Assert.True(h.Shows("AlertPrefab(Clone)"));
        string text = h.Text("alertContent");
        h.Click("okButton");
        // Waiting for the alert to go keeps the next Alert call from reading this same box.
        Assert.True(h.Gone("AlertPrefab(Clone)"));
        return text;
    }

    static int Rows(string grid) { return Scene.Find(grid).transform.childCount; }

    /// <summary>
    /// Adds one four-seat record dated now. Seats take the given players in order; any seat beyond
    /// them gets id 90001+i and a generated name. Scores are fixed at 6 for seat 0 and -2 for the
    /// rest, so Record(h, id, bob, alice) gives bob 6 and alice -2.
    /// </summary>
    static void Record(Harness h, uint shareId, params Account[] players)
    {
        GameRecord r = new GameRecord { ShareId = shareId, Round = 1, Time = DateTime.Now, Scores = new long[] { 6, -2, -2, -2 } };
        for (int i = 0; i < 4; i++) { r.UserIds[i] = i < players.Length ? players[i].UserId : 90001u + (uint)i; r.Names[i] = i < players.Length ? players[i].Nickname : "替身" + i; }
        // The lock on State keeps this add from overlapping any other code that holds the same
        // lock while it reads GameRecords.
        lock (h.Servers.State) h.Servers.State.GameRecords.Add(r);
    }

    [Fact]
    public void HistoryListsTheRecordedRoundAndTodaysCount()
    {
        using (Harness h = new Harness("alice:secret", "bob:pw"))
        {
            // Record 101234 holds bob and alice, and 105678 holds only bob. That is why alice's
            // history has one row and today's count is one.
            Account alice = h.Servers.State.Find("alice"), bob = h.Servers.State.Find("bob");
            Record(h, 101234, bob, alice);
            Record(h, 105678, bob);
            LogIn(h, "alice", "secret");
            h.Click("btnVslog");
            Assert.True(h.Until(() => Scene.Find("VsLogItem(Clone)") != null));
            Assert.True(h.Until(() => h.Text("lb_VsLogCount") == "今日对战局数：1 局"));
            Assert.Equal(1, Rows("Mask(Clone)/VsLogManager(Clone)/grid"));
            Assert.Equal("房间号：101234", h.Text("lb_RoomID"));
            // Player1 is seat 0 (bob) and Player2 is seat 1 (alice). The suffixes 0, 1 and 2 are
            // name, account and score, so Player2Info2 shows alice's -2.
            Assert.Equal("昵称：bob", h.Text("Player1Info0"));
            Assert.Equal("账号：" + alice.UserId, h.Text("Player2Info1"));
            Assert.Equal("分数：-2", h.Text("Player2Info2"));
            h.Click("btn_Exit");
            Assert.True(h.Gone("VsLogManager(Clone)"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void CountSearchCountsThePlayerWhoseIdIsTyped()
    {
        using (Harness h = new Harness("alice:secret", "bob:pw"))
        {
            Account bob = h.Servers.State.Find("bob");
            // Both records hold bob, so searching his id for today (yyyy-MM-dd) must alert a count
            // of two, even though alice is the one logged in.
            Record(h, 101234, bob);
            Record(h, 105678, bob);
            LogIn(h, "alice", "secret");
            h.Click("HeadImg");
            Assert.True(h.Shows("UserPanel(Clone)"));
            h.Click("btn_SearchLogCount");
            Assert.True(h.Shows("VsLogCountSearch(Clone)"));
            h.Type("UserID", bob.UserId.ToString());
            h.Type("Time", DateTime.Now.ToString("yyyy-MM-dd"));
            h.Click("btn_Sure");
            Assert.Equal("该玩家今日的对战局数是：2", Alert(h));
            Assert.True(h.Gone("VsLogCountSearch(Clone)"));
        }
    }

    [Fact]
    public void TransferMovesDiamondsAndAppearsInBothUsersLogs()
    {
        using (Harness h = new Harness())
        {
            // Both names get the agent right: alice to transfer, and bob to open the VIP panel
            // later in his own session.
            h.Servers.State.AgentNames.UnionWith(new[] { "alice", "bob" });
            Account alice = h.Servers.State.AddAccount("alice", ServerState.Md5("secret")), bob = h.Servers.State.AddAccount("bob", ServerState.Md5("pw"));
            LogIn(h, "alice", "secret");
            OpenVip(h);
            // New accounts hold 100 diamonds, the base for the later 70 and 130.
            Assert.Equal("100", h.Text("lb_Daimod"));
            Transfer(h, bob, "secret");
            Assert.Contains("'bob' (id = " + bob.UserId + ")", h.Text("LabelContent"));
            h.Click("BtnOk");
            Assert.Equal("转账成功", Alert(h));
            // These are the server's Account objects. The label and the emptied InputCount then
            // show the client caught up.
            Assert.Equal(70, alice.Diamonds);
            Assert.Equal(130, bob.Diamonds);
            Assert.Equal("70", h.Text("lb_Daimod"));
            Assert.Equal("", Scene.Find("InputCount").GetComponent<UIInput>().value);

            h.Click("btn_Log");
            Assert.True(h.Until(() => Scene.Find("DaimodLogItem(Clone)") != null));
            Assert.Equal("账号:" + bob.UserId, h.Text("DiamodLogPanel(Clone)/Outpanel/Grid/DaimodLogItem(Clone)/ID"));
            Assert.Equal("转出数量:30", h.Text("DiamodLogPanel(Clone)/Outpanel/Grid/DaimodLogItem(Clone)/Count"));
            Assert.Equal("1/1", h.Text("lb_Page"));

            // bob sent nothing, so his outgoing tab alerts, while his incoming tab lists alice
            // with the same 30.
            LogInElsewhere(h, "bob", "pw");
            OpenVip(h);
            h.Click("btn_Log");
            Assert.Equal("没有转出记录", Alert(h));
            h.Click("btn_Get");
            Assert.True(h.Until(() => Scene.Find("DiamodLogPanel(Clone)/Getpanel/Grid2/DaimodLogItem(Clone)") != null));
            Assert.Equal("来自:" + alice.UserId, h.Text("DiamodLogPanel(Clone)/Getpanel/Grid2/DaimodLogItem(Clone)/ID"));
            Assert.Equal("转入数量:30", h.Text("DiamodLogPanel(Clone)/Getpanel/Grid2/DaimodLogItem(Clone)/Count"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void TransferWithWrongBankPasswordIsRefused()
    {
        using (Harness h = new Harness())
        {
            h.Servers.State.AgentNames.Add("alice");
            Account alice = h.Servers.State.AddAccount("alice", ServerState.Md5("secret")), bob = h.Servers.State.AddAccount("bob", ServerState.Md5("pw"));
            LogIn(h, "alice", "secret");
            OpenVip(h);
            // bob's login password is not alice's bank password, so the transfer is refused and
            // all balances stay at 100.
            Transfer(h, bob, "pw");
            h.Click("BtnOk");
            Assert.Equal("银行密码错误", Alert(h));
            Assert.Equal(100, alice.Diamonds);
            Assert.Equal(100, bob.Diamonds);
            Assert.Equal("100", h.Text("lb_Daimod"));
        }
    }

    [Fact]
    public void EmptyTransferLogShowsNoRowsOnEitherTab()
    {
        using (Harness h = new Harness())
        {
            h.Servers.State.AgentNames.Add("alice");
            h.Servers.State.AddAccount("alice", ServerState.Md5("secret"));
            LogIn(h, "alice", "secret");
            OpenVip(h);
            h.Click("btn_Log");
            Assert.Equal("没有转出记录", Alert(h));
            // After the empty-log alert the grid has no rows.
            Assert.Equal(0, Rows("DiamodLogPanel(Clone)/Outpanel/Grid"));
            h.Click("btn_Get");
            Assert.Equal("没有转入记录", Alert(h));
            Assert.Equal(0, Rows("DiamodLogPanel(Clone)/Getpanel/Grid2"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void TransferLogAndHistoryShowAnAlertWhenTheWebServerFails()
    {
        using (Harness h = new Harness())
        {
            h.Servers.State.AgentNames.Add("alice");
            Account alice = h.Servers.State.AddAccount("alice", ServerState.Md5("secret")), bob = h.Servers.State.AddAccount("bob", ServerState.Md5("pw"));
            LogIn(h, "alice", "secret");
            OpenVip(h);
            Transfer(h, bob, "secret");
            // The web server stops only after the confirmation box is up, so the failure hits the
            // transfer request itself and alice keeps 100.
            h.Servers.Web.Stop();
            h.Click("BtnOk");
            Assert.Equal("由于网络原因，转账失败，请稍候再试！", Alert(h));
            Assert.Equal(100, alice.Diamonds);
            // Pressing btn_OK again now fails at the recipient lookup, so no confirmation box
            // opens.
            h.Click("btn_OK");
            Assert.Equal("由于网络原因，查找玩家失败，请稍候再试！", Alert(h));
            Assert.Null(Scene.Find("MessageBox(Clone)"));
            h.Click("btn_Log");
            Assert.Equal("由于网络原因，转账记录查找失败，请稍候再试！", Alert(h));
            h.Click("btn_Get");
            Assert.Equal("由于网络原因，转账记录查找失败，请稍候再试！", Alert(h));
            // Closes the log panel; the game history then fails too.
            h.Click("DiamodLogPanel(Clone)/btn_Cancel");
            h.Click("btnVslog");
            Assert.Equal("由于网络问题，对战记录加载失败，请稍候再试！", Alert(h));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void UserWithoutAgentRightGetsNoVipButton()
    {
        using (Harness h = new Harness("carol:pw"))
        {
            LogIn(h, "carol", "pw");
            h.Click("HeadImg");
            Assert.True(h.Shows("btn_SearchLogCount"));
            // Without an AgentNames entry the user panel still offers the count search, but not
            // the VIP button.
            Assert.Null(Scene.Find("btn_Vip"));
        }
    }

    [Fact]
    public void VipTabsShowSalesMembersBalanceRoomsAndClaimTheReward()
    {
        using (Harness h = new Harness())
        {
            h.Servers.State.AgentNames.Add("alice");
            Account alice = h.Servers.State.AddAccount("alice", ServerState.Md5("secret")), bob = h.Servers.State.AddAccount("bob", ServerState.Md5("pw"));
            // Binding bob to alice makes him the member row the MingXiaUser tab must list.
            bob.BoundOwner = alice.UserId;
            Record(h, 101234, bob, alice);
            LogIn(h, "alice", "secret");
            OpenVip(h);
            Transfer(h, bob, "secret");
            h.Click("BtnOk");
            Assert.Equal("转账成功", Alert(h));

            h.Click("btn_Host");
            Assert.True(h.Until(() => Scene.Find("Hostitem(Clone)") != null));
            // 30 is the amount of the transfer just made.
            Assert.Equal("30", h.Text("lb_Pay"));
            h.Click("btn_MingXiaUser");
            Assert.True(h.Until(() => Scene.Find("UserItem(Clone)") != null));
            Assert.Equal(bob.UserId.ToString(), h.Text("VIPPanel(Clone)/MingXiaUserPanel/Grid/UserItem(Clone)/UserID"));

            h.Click("btn_DiaCount");
            h.Type("sUserID", bob.UserId.ToString());
            h.Click("VIPPanel(Clone)/DiaCountPanel/btn_Search");
            // 130 is bob's 100 plus alice's 30. The count of 1 that follows matches the single
            // record seeded with bob.
            Assert.Equal("该玩家的钻石数量为：130", Alert(h));
            h.Click("btn_KaiFangSearch");
            Assert.Equal("该玩家的开放次数为：1", Alert(h));

            // The claim goes through a confirmation box and adds 10 to alice's 70, giving 80. A
            // second claim is refused.
            h.Click("btn_GetReward");
            h.Click("VIPPanel(Clone)/GetRewardPanel/btn_Search");
            Assert.True(h.Shows("MessageBox(Clone)"));
            h.Click("BtnOk");
            Assert.Equal("领取成功，获得10颗钻石", Alert(h));
            Assert.Equal(80, alice.Diamonds);
            h.Click("VIPPanel(Clone)/GetRewardPanel/btn_Search");
            Assert.Equal("对不起,你现在还没有奖励可领取", Alert(h));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }
}

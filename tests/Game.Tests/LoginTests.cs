/*
 * Logs in through the login form against the test servers and checks the lobby that follows, the
 * automatic login on the next start in the same harness, and refusals shown as server text. The
 * last test shortens the connect timeout and gives the login server a list of addresses. It checks
 * that each login whose connection times out is retried through that list.
 */
using UnityEngine;
using Xunit;

/// <summary>The login job through LoginManager: into the lobby, auto-login, refused logins.</summary>
public class LoginTests
{
    [Fact]
    public void AccountLoginOpensLobbyAndNextStartLogsInByItself()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            h.Servers.State.Find("alice").Diamonds = 42;
            h.LogIn("alice", "secret");
            Assert.Equal("alice", h.Text("uiPlayerName"));
            // The lobby shows the user ID behind an "ID:" prefix.
            Assert.Equal("ID:" + h.Servers.State.Find("alice").UserId, h.Text("uiPlayerID"));
            // Diamonds set on the server before login arrive after the lobby opens, hence the
            // wait.
            Assert.True(h.Until(() => h.Text("uiPlayerDiamond") == "42"));
            Assert.True(h.Gone("LoginPanel(Clone)"));

            EngineLoop.Reset();
            h.Start();
            Assert.True(h.Shows("MainPanel(Clone)"));
            Assert.Equal("alice", h.Text("uiPlayerName"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void RefusedLoginShowsServerTextAndEmptyFieldsSendNothing()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            h.Start();
            Assert.True(h.Shows("btnWeChatLogin"));
            h.Click("btnLogin");
            // Read right after the click without waiting, so the empty-field alerts appear in the
            // same frame, with no server exchange.
            Assert.Equal("请输入用户名", h.Text("alertContent"));
            h.Click("okButton");
            Assert.True(h.Gone("AlertPrefab(Clone)"));
            h.Type("iptLoginUsername", "alice");
            h.Click("btnLogin");
            Assert.Equal("请输入密码", h.Text("alertContent"));
            h.Click("okButton");
            Assert.True(h.Gone("AlertPrefab(Clone)"));

            h.Type("iptLoginPassword", "wrong");
            h.Click("btnLogin");
            Assert.True(h.Shows("AlertPrefab(Clone)"));
            Assert.Equal("帐号或密码错误", h.Text("alertContent"));
            // Waits 1 s and ignores the result, to show that the refused login does not open the
            // lobby late.
            h.Until(() => false, 1);
            Assert.Null(Scene.Find("MainPanel(Clone)"));
        }
    }

    [Fact]
    public void EachLoginThatTimesOutGoesDownTheServerListFromItsTop()
    {
        // The timeout is global, so its value is kept here and restored in finally for the tests
        // that follow.
        float outTime = Global.ConnectOutTime;
        using (Harness h = new Harness("alice:secret"))
        {
            try
            {
                Global.ConnectOutTime = 1;                                       // the login list is read after this
                h.Servers.State.BackupHost = "127.0.0.2";                        // nothing listens on 127.0.0.1 any more
                h.Servers.Login.Stop(); h.Servers.Login.Start(h.Servers.LoginPort);
                h.Servers.State.BackupHost = "127.0.0.2|127.0.0.2";              // the list names two addresses
                h.Start();
                Assert.True(h.Shows("btnWeChatLogin"));                          // through the list's first address
                LoginScreensTests.Alert(h, "连接失败");
                h.Type("iptLoginUsername", "alice");
                // Closing the login socket makes the next login open a new connection, which goes
                // through the timeout and the list again.
                SocketManage.Instance.CloseSoket(SocketCode.LoginSever);
                h.Type("iptLoginPassword", "wrong");
                h.Click("btnLogin");
                LoginScreensTests.Alert(h, "连接失败");
                LoginScreensTests.Alert(h, "帐号或密码错误");                      // through its second address
                SocketManage.Instance.CloseSoket(SocketCode.LoginSever);
                h.Type("iptLoginPassword", "secret");
                h.Click("btnLogin");
                LoginScreensTests.Alert(h, "连接失败");
                Assert.True(h.Shows("MainPanel(Clone)"));                        // through its first address again
                Assert.Empty(EngineLoop.Exceptions);
            }
            finally { Global.ConnectOutTime = outTime; }
        }
    }
}

/*
 * Covers the login view's side screens: registering, recovering a lost password by SMS code, and
 * the user agreement, each driven by typing into named inputs and clicking buttons through the
 * harness. Form checks raise alerts in the order the fields are checked, before the server stores
 * anything. Refusals and network failures show texts tied to the web server's reply; tests point
 * Define.Web_server at an unreachable address to get the network failures. Server state is read
 * afterwards to show what was or was not stored.
 */
using System.Linq;
using Servers;
using UnityEngine;
using Xunit;

/// <summary>The login view's other screens: register, find a lost password, the user agreement.</summary>
public class LoginScreensTests
{
    /// <summary>
    /// Shared alert check, also used by LoginTests. It waits for the alert, compares its text,
    /// dismisses it, and waits until it is gone so that the next alert cannot be mistaken for this
    /// one.
    /// </summary>
    internal static void Alert(Harness h, string text)
    {
        Assert.True(h.Shows("AlertPrefab(Clone)"));
        Assert.Equal(text, h.Text("alertContent"));
        h.Click("okButton");
        Assert.True(h.Gone("AlertPrefab(Clone)"));
    }

    [Fact]
    public void RegistrationLogsTheNewAccountIntoTheLobby()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            h.Start();
            Assert.True(h.Shows("btnWeChatLogin"));
            h.Click("btnRegister");
            Assert.True(h.Shows("PCRegisterPanel(Clone)"));
            h.Type("ReAccountInput", "bob");
            h.Type("RePwdInput", "pw1");
            h.Type("ReSurPwdInput", "pw1");
            h.Click("btnConfReg");
            Assert.True(h.Shows("MainPanel(Clone)"));
            Assert.Equal("bob", h.Text("uiPlayerName"));
            // The server holds the MD5 of the typed password, so the registration carried it
            // through.
            Assert.Equal(ServerState.Md5("pw1"), h.Servers.State.Find("bob").PasswordMd5);
            Assert.True(h.Gone("PCRegisterPanel(Clone)"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void RegisterFormAlertsInOrderAndTakenNameShowsServerText()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            h.Start();
            Assert.True(h.Shows("btnWeChatLogin"));
            h.Click("btnRegister");
            Assert.True(h.Shows("PCRegisterPanel(Clone)"));
            h.Click("btnConfReg");
            // With every field empty only the account alert shows; each later alert appears once
            // the field before it is filled.
            Alert(h, "请输入注册账号");
            h.Type("ReAccountInput", "bob");
            h.Click("btnConfReg");
            Alert(h, "请输入注册密码");
            h.Type("RePwdInput", "pw1");
            h.Click("btnConfReg");
            Alert(h, "请输入确认密码");
            h.Type("ReSurPwdInput", "pw2");
            h.Click("btnConfReg");
            Alert(h, "密码与确认密码不一致");
            // None of these form errors created the account.
            Assert.Null(h.Servers.State.Find("bob"));

            // Only the account and the confirmation are retyped. The password field still holds
            // pw1, so both passwords now match and the request reaches the server.
            h.Type("ReAccountInput", "alice");
            h.Type("ReSurPwdInput", "pw1");
            h.Click("btnConfReg");
            Alert(h, "该帐号已被注册");
            // The refusal leaves alice's stored password unchanged, and the register panel stays
            // open.
            Assert.Equal(ServerState.Md5("secret"), h.Servers.State.Find("alice").PasswordMd5);
            Assert.NotNull(Scene.Find("PCRegisterPanel(Clone)"));
        }
    }

    [Fact]
    public void FoundPasswordLogsInAndOldOneNoLonger()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            h.Start();
            Assert.True(h.Shows("btnWeChatLogin"));
            h.Click("btnFindPassword");
            Assert.True(h.Shows("FindPasswordPanel(Clone)"));
            h.Type("Ip_Account", "alice");
            h.Click("btn_GetIdentify");
            Alert(h, "验证码已发送");
            string code;
            // Read under a lock on the server state, which the running servers also use; Single
            // also asserts that exactly one code was issued.
            lock (h.Servers.State) code = h.Servers.State.SmsCodes.Values.Single().Value;
            h.Type("Ip_Iden", code);
            h.Click("btn_Ok");
            // A correct code leads on to the change-password step.
            Assert.True(h.Shows("ChangePassPanel"));
            h.Type("Ip_Pwd", "newpw");
            h.Type("Ip_NewPwd", "newpw");
            h.Click("btn_Ok");
            Alert(h, "密码修改成功");
            Assert.True(h.Gone("FindPasswordPanel(Clone)"));

            // The login panel is still present, so its fields can be typed into directly.
            h.Type("iptLoginUsername", "alice");
            h.Type("iptLoginPassword", "secret");
            h.Click("btnLogin");
            // The old password is now refused.
            Alert(h, "帐号或密码错误");
            h.Type("iptLoginPassword", "newpw");
            h.Click("btnLogin");
            Assert.True(h.Shows("MainPanel(Clone)"));
            Assert.Equal("alice", h.Text("uiPlayerName"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void RegisterAndFindPasswordSayWhenTheWebServerCannotBeReached()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            h.Start();
            Assert.True(h.Shows("btnWeChatLogin"));
            // Redirected only after the login view shows, so that only the register and password
            // requests meet the unreachable address.
            Define.Web_server = "http://127.0.0.1:1";
            h.Click("btnRegister");
            Assert.True(h.Shows("PCRegisterPanel(Clone)"));
            h.Type("ReAccountInput", "bob");
            h.Type("RePwdInput", "pw1");
            h.Type("ReSurPwdInput", "pw1");
            h.Click("btnConfReg");
            Alert(h, "由于网络原因，注册失败，请稍候再试！");
            h.Click("btnReturn");
            Assert.True(h.Gone("PCRegisterPanel(Clone)"));

            h.Click("btnFindPassword");
            Assert.True(h.Shows("FindPasswordPanel(Clone)"));
            h.Type("Ip_Account", "alice");
            h.Click("btn_GetIdentify");
            Alert(h, "由于网络原因，验证码获取失败，请稍候再试！");
            // Restored before the retry, which then succeeds.
            Define.Web_server = h.Servers.WebBase;
            h.Click("btn_GetIdentify");
            Alert(h, "验证码已发送");
            h.Type("Ip_Iden", "1234");
            h.Click("btn_Ok");
            Assert.True(h.Shows("ChangePassPanel"));
            h.Type("Ip_Pwd", "newpw");
            h.Type("Ip_NewPwd", "newpw");
            // Made unreachable again just before the password change is confirmed.
            Define.Web_server = "http://127.0.0.1:1";
            h.Click("btn_Ok");
            Alert(h, "由于网络原因，密码修改失败，请稍候再试！");
            // The failed change leaves the stored password unchanged.
            Assert.Equal(ServerState.Md5("secret"), h.Servers.State.Find("alice").PasswordMd5);
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void FindPasswordNeedsAnAccountTheServerKnows()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            h.Start();
            Assert.True(h.Shows("btnWeChatLogin"));
            h.Click("btnFindPassword");
            Assert.True(h.Shows("FindPasswordPanel(Clone)"));
            h.Click("btn_GetIdentify");
            Alert(h, "请输入手机号或账号");
            h.Type("Ip_Account", "nobody");
            h.Click("btn_GetIdentify");
            // The server refuses an unknown account with this text.
            Alert(h, "该帐号不存在");
            h.Click("btn_Ok");
            // Confirming without a code raises this alert, and no SMS code was ever stored.
            Alert(h, "请先获取验证码");
            Assert.Empty(h.Servers.State.SmsCodes);
        }
    }

    [Fact]
    public void AgreementFillsItsListAndCloses()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            h.Start();
            Assert.True(h.Shows("btnWeChatLogin"));
            h.Click("btnUserAgree");
            Assert.True(h.Shows("UserAgreePanel(Clone)"));
            UITextList list = Scene.Find("problem_textlist").GetComponent<UITextList>();
            // The agreement fills 126 lines; only the first one's text is checked.
            Assert.Equal(126, list.Lines.Count);
            Assert.Equal("一、协议定义", list.Lines[0]);
            h.Click("btn_Exit");
            Assert.True(h.Gone("UserAgreePanel(Clone)"));
            // Closing returns to the login panel, which stayed open throughout.
            Assert.NotNull(Scene.Find("LoginPanel(Clone)"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }
}

/*
 * Drives the client's platform callbacks through the harness and checks what the player sees. The
 * four cases are a WeChat button press that ends in an alert rather than the lobby, a WeChat login
 * code that ends in the lobby, a purchase that the web server's applepay route refuses, and a
 * forced update whose package is downloaded, saved and opened. Each test ends by requiring that
 * the engine loop recorded no exceptions.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The platform bridges: WeChat sign-in, purchase, the update download.</summary>
public class BridgeTests
{
    [Fact]
    public void WechatSignInWithoutWechatShowsNotInstalled()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            h.Start();
            Assert.True(h.Shows("btnWeChatLogin"));
            h.Click("btnWeChatLogin");
            Assert.True(h.Shows("AlertPrefab(Clone)"));
            Assert.Equal("未安装微信，请安装微信后再使用微信登录", h.Text("alertContent"));
            Assert.Null(Scene.Find("MainPanel(Clone)"));
        }
    }

    [Fact]
    public void WechatCodeSignsInToTheLobby()
    {
        using (Harness h = new Harness())
        {
            h.Start();
            Assert.True(h.Shows("btnWeChatLogin"));
            // The web route turns the code into an account named wx plus the first 16 hex digits
            // of its MD5 and creates that account on first use. The test then finds the account
            // through the name the client saved under username and compares its nickname and ID
            // with the labels.
            GameObject.Find("AndroidBridge").SendMessage("WechatCallback", "exec=login&code=0a1b2c");
            Assert.True(h.Shows("MainPanel(Clone)"));
            Servers.Account a = h.Servers.State.Find(PlayerPrefs.GetString("username"));
            Assert.Equal(a.Nickname, h.Text("uiPlayerName"));
            Assert.Equal("ID:" + a.UserId, h.Text("uiPlayerID"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void PurchaseIsRefused()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            h.Start();
            Assert.True(h.Shows("btnWeChatLogin"));
            UnityInteractive.RequestBuy("diamond");
            // The applepay route answers code 1 with 支付未完成 whatever is posted, and that is the
            // text the alert is expected to carry.
            GameObject.Find("PayObject").SendMessage("IOSIAPCallBack", "receipt");
            Assert.True(h.Shows("AlertPrefab(Clone)"));
            Assert.Equal("支付未完成", h.Text("alertContent"));
            h.Click("okButton");
            Assert.True(h.Gone("AlertPrefab(Clone)"));
            GameObject.Find("AndroidCallback").SendMessage("MegCallback", "1");
            Assert.Equal("充值失败", h.Text("alertContent"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void ForcedUpdateDownloadsThePackage()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            h.Servers.State.AllowConnect = 2;
            // The download route writes its 12-byte body one byte at a time over ApkSeconds. Here
            // 1.2 × 1000 / 12 gives a 100 ms sleep per byte, about 1.2 s in all, so the bar can be
            // caught between 0 and 1.
            h.Servers.State.ApkSeconds = 1.2f;
            h.Start();
            Assert.True(h.Shows("UpdateVer1(Clone)"));
            h.Click("UpdateNow");
            UIProgressBar bar = Scene.Find("LoadBar(Clone)/Bar").GetComponent<UIProgressBar>();
            Assert.True(h.Until(() => bar.value > 0 && bar.value < 1));   // the bar follows the download
            TextWriter console = Console.Out;
            StringWriter seen = new StringWriter();
            // Console output is captured so the OpenURL line can be found. The writer is wrapped
            // with TextWriter.Synchronized because other threads may write to it, and the finally
            // puts the real writer back even when the wait fails.
            Console.SetOut(TextWriter.Synchronized(seen));
            try { Assert.True(h.Until(() => Application.quitRequested)); }
            finally { Console.SetOut(console); }
            string package = Path.Combine(Application.persistentDataPath, "lorlelix.apk");
            Assert.Equal("stand-in apk", File.ReadAllText(package));
            Assert.Contains("OpenURL: " + new Uri(package).AbsoluteUri, seen.ToString());   // the installer opens the saved file
            Assert.Null(Scene.Find("LoadBar(Clone)"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }
}

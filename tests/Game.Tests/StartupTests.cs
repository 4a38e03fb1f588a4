/*
 * Starts the app through a test Harness and checks the scene that results: the login panel, the
 * update prompt that the server state's AllowConnect value selects, or an alert when the servers
 * are stopped.
 */
using UnityEngine;
using Xunit;

/// <summary>Start-up through AppManager: the login panel and the version check's three answers.</summary>
public class StartupTests
{
    [Fact]
    public void StartOpensLoginPanelAndVersionCheckLetsLoginGoOn()
    {
        using (Harness h = new Harness())
        {
            h.Start();
            Assert.True(h.Shows("LoginPanel(Clone)/btnWeChatLogin"));
            Assert.Equal("版本：" + Global.strVersion, h.Text("LoginPanel(Clone)/lb_Version"));
            // Start-up must also finish without any exception recorded by the engine loop.
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void SuggestedUpdateCanBeDeclinedForcedUpdateCannot()
    {
        using (Harness h = new Harness())
        {
            // Value 1 gives an optional prompt that hides login until DontUpdate is clicked.
            h.Servers.State.AllowConnect = 1;
            h.Start();
            Assert.True(h.Shows("UpdateVer2(Clone)"));
            Assert.Null(Scene.Find("btnWeChatLogin"));
            h.Click("DontUpdate");
            Assert.True(h.Shows("btnWeChatLogin"));
            Assert.True(h.Gone("UpdateVer2(Clone)"));
        }
        using (Harness h = new Harness())
        {
            h.Servers.State.AllowConnect = 2;
            h.Start();
            Assert.True(h.Shows("UpdateVer1(Clone)/UpdateNow"));
            Assert.Null(Scene.Find("DontUpdate"));
            // The condition never holds, so this just lets time pass before confirming that login
            // stays hidden.
            h.Until(() => false, 1);
            Assert.Null(Scene.Find("btnWeChatLogin"));
        }
    }

    [Fact]
    public void NoLoginServerShowsConnectionFailed()
    {
        using (Harness h = new Harness())
        {
            // Stopping the servers before Start makes the version check fail.
            h.Servers.Stop();
            h.Start();
            Assert.True(h.Shows("AlertPrefab(Clone)"));
            Assert.Equal("连接失败", h.Text("AlertPrefab(Clone)/alertContent"));
        }
    }
}

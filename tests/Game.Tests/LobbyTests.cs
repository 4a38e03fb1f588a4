/*
 * Drives the lobby of a logged-in client against the test servers, opening and shutting panels and
 * checking both what the labels show and what the server's account state records afterwards.
 * Binding an owner adds 5 diamonds and unbinding takes 10, on a new account that shows 100.
 * Several tests restart the client with EngineLoop.Reset and Harness.Start inside the same
 * harness, so saved settings, the auto-login and the avatar cache must carry across that restart.
 * Most tests end by asserting that the loop recorded no exceptions.
 */
using System;
using System.IO;
using System.Linq;
using Servers;
using UnityEngine;
using Xunit;

/// <summary>The lobby's panels as MainManager opens them: user panel and group owner, settings, help,
/// system messages, diamond tip, avatar, share.</summary>
public class LobbyTests
{
    /// <summary>
    /// Collects every active object of the given name under UI Root, so a test can count copies of
    /// a panel rather than just find one.
    /// </summary>
    static GameObject[] Root(string name) { return GameObject.Find("UI Root").GetComponentsInChildren<Transform>().Where(t => t.name == name).Select(t => t.gameObject).ToArray(); }

    /// <summary>
    /// Volumes of the Manager's audio sources in component order, which the settings tests treat as
    /// music first, then sound.
    /// </summary>
    static float[] Volumes() { return GameObject.Find("Manager").GetComponents<AudioSource>().Select(s => s.volume).ToArray(); }

    /// <summary>
    /// Finds the slider under a control of the open settings panel; throws if the panel is not
    /// open, because GameObject.Find then returns null.
    /// </summary>
    static UISlider Slider(string control) { return GameObject.Find("SettingPanel(Clone)").transform.Find(control + "/Slider").GetComponent<UISlider>(); }

    [Fact]
    public void UserPanelShowsOwnerLevelAndBindsToTheOwnerTyped()
    {
        using (Harness h = new Harness("alice:secret", "bob:pw"))
        {
            Account alice = h.Servers.State.Find("alice"), bob = h.Servers.State.Find("bob");
            // Both accounts are made agents on the server before login, so alice's panel shows an
            // owner level and bob's ID is accepted as an owner to bind to.
            alice.IsAgent = bob.IsAgent = true;
            h.LogIn("alice", "secret");
            h.Click("MainPanel(Clone)/HeadImg");
            Assert.True(h.Shows("UserPanel(Clone)"));
            h.Click("MainPanel(Clone)/HeadImg");
            // Runs the loop for 0.3 s on a condition that never holds and ignores the result,
            // giving any second UserPanel opened by the repeated click time to appear before the
            // count below.
            h.Until(() => false, 0.3f);
            Assert.Single(Root("UserPanel(Clone)"));
            Assert.Equal("alice", h.Text("UserPanel(Clone)/uiPlayerName"));
            Assert.Equal(alice.UserId.ToString(), h.Text("UserPanel(Clone)/uiPlayerID"));
            // The level arrives after the panel opens, hence the wait; the text wraps the level
            // number in NGUI colour tags.
            Assert.True(h.Until(() => h.Text("UserPanel(Clone)/lb_Level") == "群主 [BC6E28FF]1[-]"));

            h.Click("UserPanel(Clone)/btn_BindQunZhu");
            Assert.True(h.Shows("MessageBox(Clone)"));
            Assert.Equal("绑定群主可以获得5颗钻石奖励，是否绑定？", h.Text("LabelContent"));
            h.Click("BtnOk");
            Assert.True(h.Shows("BindQunZhu(Clone)"));
            Assert.True(h.Gone("MessageBox(Clone)"));
            // Binding with the ID field empty raises a local alert and leaves the server's
            // BoundOwner at 0.
            h.Click("BindQunZhu(Clone)/btn_Bind");
            Assert.Equal("请输入群主ID", h.Text("alertContent"));
            h.Click("okButton");
            Assert.True(h.Gone("AlertPrefab(Clone)"));
            Assert.Equal(0u, alice.BoundOwner);

            h.Type("Input_QunZhu", bob.UserId.ToString());
            h.Click("BindQunZhu(Clone)/btn_Bind");
            Assert.True(h.Shows("AlertPrefab(Clone)"));
            Assert.Equal("绑定群主" + bob.UserId + "成功，获得5颗钻石", h.Text("alertContent"));
            Assert.True(h.Gone("BindQunZhu(Clone)"));
            Assert.Equal(bob.UserId, alice.BoundOwner);
            // A new account holds 100 diamonds, and the bind reward of 5 makes 105 on the lobby
            // label.
            Assert.True(h.Until(() => h.Text("MainPanel(Clone)/LabelDiamond/uiPlayerDiamond") == "105"));
            h.Click("okButton");

            // the binding is the server's: a second bind is refused, naming the owner bound
            h.Click("UserPanel(Clone)/btn_BindQunZhu");
            Assert.True(h.Shows("MessageBox(Clone)"));
            h.Click("BtnOk");
            h.Type("Input_QunZhu", bob.UserId.ToString());
            h.Click("BindQunZhu(Clone)/btn_Bind");
            // Checks that the alert exists before reading it, since Text would throw on a missing
            // object while the refusal is still on its way.
            Assert.True(h.Until(() => Scene.Find("alertContent") != null && h.Text("alertContent") == "您已绑定群主" + bob.UserId));
            h.Click("okButton");
            h.Click("UserPanel(Clone)/btn_Exit");
            Assert.True(h.Gone("UserPanel(Clone)"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void UnbindCostsDiamondsOnlyWhenBound()
    {
        using (Harness h = new Harness("alice:secret", "bob:pw"))
        {
            Account alice = h.Servers.State.Find("alice");
            // The binding is set straight in server state, so the client learns of it only through
            // the unbind reply.
            alice.BoundOwner = h.Servers.State.Find("bob").UserId;
            h.LogIn("alice", "secret");
            Assert.True(h.Until(() => h.Text("uiPlayerDiamond") == "100"));
            h.Click("MainPanel(Clone)/HeadImg");
            Assert.True(h.Shows("UserPanel(Clone)"));
            // No VIP button is expected on this user panel.
            Assert.Null(Scene.Find("UserPanel(Clone)/btn_Vip"));
            h.Click("UserPanel(Clone)/btn_RemoveBindQunZhu");
            Assert.True(h.Shows("MessageBox(Clone)"));
            Assert.Equal("解绑群主需要消耗钻石10颗，是否解绑？", h.Text("LabelContent"));
            h.Click("BtnOk");
            Assert.True(h.Shows("AlertPrefab(Clone)"));
            Assert.Equal("解绑成功", h.Text("alertContent"));
            // 100 minus the unbind cost of 10 gives 90, both on the panel and on the server.
            Assert.Equal("90", h.Text("UserPanel(Clone)/Diamond/uiPlayerDiamond"));
            Assert.Equal(0u, alice.BoundOwner);
            Assert.Equal(90, alice.Diamonds);
            h.Click("okButton");

            // A second unbind finds no owner bound: the server refuses it and the diamonds stay at
            // 90.
            h.Click("UserPanel(Clone)/btn_RemoveBindQunZhu");
            Assert.True(h.Shows("MessageBox(Clone)"));
            h.Click("BtnOk");
            Assert.True(h.Shows("AlertPrefab(Clone)"));
            Assert.Equal("您还没有绑定群主", h.Text("alertContent"));
            Assert.Equal("90", h.Text("UserPanel(Clone)/Diamond/uiPlayerDiamond"));
            Assert.Equal(90, alice.Diamonds);
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void SettingsVolumeIsSavedAndAppliedAtTheNextStart()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            h.LogIn("alice", "secret");
            h.Click("btnSetting");
            Assert.True(h.Shows("SettingPanel(Clone)"));
            // Both sources start at full volume.
            Assert.Equal(new[] { 1f, 1f }, Volumes());
            Slider("MusicControl").value = 0.3f;
            Slider("SoundControl").value = 0.6f;
            // Setting a slider's value changes the volume at once, while the panel is still open.
            Assert.Equal(new[] { 0.3f, 0.6f }, Volumes());
            h.Click("SettingPanel(Clone)/btn_exit");
            Assert.True(h.Gone("SettingPanel(Clone)"));

            // Reset followed by Start restarts the client in the same harness. The saved login
            // opens the lobby without the login form, and the saved volumes are applied at start.
            EngineLoop.Reset();
            h.Start();
            Assert.True(h.Shows("MainPanel(Clone)"));
            Assert.Equal(new[] { 0.3f, 0.6f }, Volumes());
            h.Click("btnSetting");
            Assert.True(h.Shows("SettingPanel(Clone)"));
            // The sliders reopen at the saved values too.
            Assert.Equal(0.3f, Slider("MusicControl").value);
            Assert.Equal(0.6f, Slider("SoundControl").value);
            Assert.Equal(new[] { 0.3f, 0.6f }, Volumes());
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void SettingsSwitchesOffSilenceTheirSoundsAreKeptAndShownAtTheNextOpening()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            h.LogIn("alice", "secret");
            AudioSource[] sources = GameObject.Find("Manager").GetComponents<AudioSource>();   // music, sound
            h.Click("btnSetting");
            Assert.True(h.Shows("SettingPanel(Clone)"));
            // These two clicks switch music and sound off; the music source stops playing
            // immediately.
            h.Click("musicbtnonoff");
            h.Click("soundbtnonoff");
            Assert.False(sources[0].isPlaying);
            h.Click("SettingPanel(Clone)/btn_exit");
            // Closing the panel is a click whose sound would play on the sound source, which stays
            // silent now.
            Assert.False(sources[1].isPlaying);                                         // no click sound
            // Both switches are saved as -1 under these PlayerPrefs keys.
            Assert.Equal(new[] { -1, -1 }, new[] { PlayerPrefs.GetInt("BgSound"), PlayerPrefs.GetInt("EfSound") });

            EngineLoop.Reset();
            h.Start();
            Assert.True(h.Shows("MainPanel(Clone)"));
            // Fetched again after the restart rather than reusing the array taken before it.
            sources = GameObject.Find("Manager").GetComponents<AudioSource>();
            Assert.False(sources[0].isPlaying);
            h.Click("btnSetting");
            Assert.True(h.Shows("SettingPanel(Clone)"));
            // Both switch labels reopen in their off state.
            Assert.Equal(new[] { "关", "关" }, new[] { h.Text("musicbtnonoff/font_label"), h.Text("soundbtnonoff/font_label") });
            h.Click("musicbtnonoff");
            // Switching music back on restarts playback and saves 1.
            Assert.True(sources[0].isPlaying);
            Assert.Equal(1, PlayerPrefs.GetInt("BgSound"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void SettingsSwitchAccountGoesBackToLoginWithoutAutoLoginAndQuitQuits()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            h.LogIn("alice", "secret");
            h.Click("btnSetting");
            Assert.True(h.Shows("SettingPanel(Clone)"));
            // Quitting only sets Application.quitRequested here; the settings panel stays, so its
            // next button can still be clicked.
            h.Click("btn_ExitGame");
            Assert.True(Application.quitRequested);
            h.Click("btn_ExchangeAccount");
            Assert.True(h.Shows("LoginPanel(Clone)"));
            Assert.True(h.Gone("MainPanel(Clone)"));
            Assert.Null(Scene.Find("SettingPanel(Clone)"));
            Assert.True(h.Shows("btnWeChatLogin"));
            // Waits 1.5 s and ignores the result; the lobby still missing afterwards shows that
            // the client did not log back in by itself.
            h.Until(() => false, 1.5f);
            Assert.Null(Scene.Find("MainPanel(Clone)"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void HelpAndSystemMessagesOpenAndClose()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            h.LogIn("alice", "secret");
            h.Click("btnHelp");
            Assert.True(h.Shows("TeachUserPlayPanel(Clone)"));
            // The help list is filled when the panel opens; only its first line is checked.
            Assert.Equal("一、游戏特色术语", Scene.Find("problem_textlist").GetComponent<UITextList>().Lines[0]);
            h.Click("TeachUserPlayPanel(Clone)/btn_Exit");
            Assert.True(h.Gone("TeachUserPlayPanel(Clone)"));

            // a login by the account form opens the system messages with the lobby; the button toggles them
            Assert.True(h.Shows("SystemMesagePanel(Clone)"));
            h.Click("btnSys");
            Assert.True(h.Gone("SystemMesagePanel(Clone)"));
            h.Click("btnSys");
            Assert.True(h.Shows("SystemMesagePanel(Clone)"));
            // A system message pushed through UIManage replaces the current message label; the
            // wait allows for the update taking several frames.
            UIManage.Instance.ShowSysMsg("系统维护通知");
            Assert.True(h.Until(() => Scene.Find("curMsg") != null && h.Text("curMsg") == "系统维护通知", 5));
            h.Click("btnSys");
            Assert.True(h.Gone("SystemMesagePanel(Clone)"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void DiamondTipShowsTheServersText()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            h.LogIn("alice", "secret");
            h.Click("btnGetDia");
            Assert.True(h.Shows("getDiamondPanel(Clone)"));
            // The tip comes from the server, so the test waits for it and checks only its opening
            // sentence.
            Assert.True(h.Until(() => h.Text("lb_Content").StartsWith("钻石请联系群主或代理购买。")));
            h.Click("getDiamondPanel(Clone)/btn_Exit");
            Assert.True(h.Gone("getDiamondPanel(Clone)"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void AvatarIsDownloadedThenReadFromTheCache()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            h.LogIn("alice", "secret");
            // The avatar is cached under the persistent data path in a file named from the
            // account's user ID.
            string cache = Path.Combine(Application.persistentDataPath, "head" + h.Servers.State.Find("alice").UserId + ".jpg");
            // The texture is set once the download is done, so the test waits for it before
            // looking for the file.
            Assert.True(h.Until(() => Scene.Find("MainPanel(Clone)/HeadImg").GetComponent<UITexture>().mainTexture != null));
            Assert.True(File.Exists(cache));

            // the face URL of the next start leads nowhere: the avatar can only come from the cache
            h.Servers.State.WebBase = "http://127.0.0.1:1";
            // Restarts the client so the avatar is loaded afresh, with the auto-login opening the
            // lobby.
            EngineLoop.Reset();
            h.Start();
            Assert.True(h.Shows("MainPanel(Clone)"));
            Assert.True(h.Until(() => Scene.Find("MainPanel(Clone)/HeadImg").GetComponent<UITexture>().mainTexture != null));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void InviteSharesTheLobbyLinkThroughWechat()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            h.LogIn("alice", "secret");
            // The share call prints to standard output, so Console is redirected to a StringWriter
            // for the click and restored in finally, even if the click fails.
            TextWriter console = Console.Out;
            StringWriter seen = new StringWriter();
            Console.SetOut(seen);
            try { h.Click("btnInvite"); }
            finally { Console.SetOut(console); }
            // Expects the lobby link and the title to reach the WeChat share call.
            Assert.Contains("[Wechat] share link http://www.mahjong-lobby.example title=来这玩血流", seen.ToString());
        }
    }
}

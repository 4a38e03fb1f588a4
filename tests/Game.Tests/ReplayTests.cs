using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Servers;
using UnityEngine;
using Xunit;
using static PlayTests;

/// <summary>A round played at the table is recorded on the device by GamePanel's PlayerBackManager; back in the lobby the
/// game history row's replay button opens PlayBackPanel, whose PlayerBackPanelManager plays the record back.</summary>
public class ReplayTests
{
    // A full wall (a record replays only with all 55 draws), dealt from its end: alice (chair 0, banker) 14, chairs 1-3 13 each.
    // With the dice on 1 alice gives her three tong and gets chair 1's three 1 tiao. She discards 1 wan, pengs the 5 wan chair 3
    // draws and discards, discards a 9 wan and wins on the 9 wan she draws; then the server plays the wall out. The 6 and 9 wan
    // she waits on are all held or drawn by her, so no one discards one she would win on again.
    static readonly byte[] Alice = { 1, 2, 3, 4, 5, 5, 6, 7, 8, 9, 9, 0x21, 0x22, 0x23 },
        Others = { 0x11, 0x11, 0x11, 0x24, 0x24, 0x25, 0x25, 0x26, 0x26, 0x27, 0x27, 0x28, 0x28,
                   6, 6, 6, 9, 0x12, 0x12, 0x12, 0x13, 0x13, 0x13, 0x14, 0x14, 0x14,
                   0x15, 0x15, 0x15, 0x17, 0x17, 0x17, 0x18, 0x18, 0x18, 0x19, 0x19, 0x19, 0x16 },
        FirstDraws = { 5, 0x29, 0x29, 0x29, 9 };

    static List<byte> Wall()
    {
        List<byte> rest = new[] { 0, 0x10, 0x20 }.SelectMany(s => Enumerable.Range(1, 9).SelectMany(v => Enumerable.Repeat((byte)(s + v), 4))).ToList();
        foreach (byte x in Alice.Concat(Others).Concat(FirstDraws)) rest.Remove(x);
        List<byte> wall = Alice.Concat(Others).Concat(FirstDraws).Concat(rest).ToList();
        wall.Reverse();
        return wall;
    }

    static void Tap(byte card) { PlayTests.Tap(Tile(card)); }

    /// <summary>The discards, melds, won tiles (with their tags) of every seat and the local hand.</summary>
    static string Table()
    {
        List<string> seats = new List<string>();
        for (int i = 0; i < 4; i++)
            seats.Add(string.Join(" ", Cards("OutCardGroup" + i)) + " | " + string.Join(" ", Tiles("OperateCard" + i).Select(c => c.name + c.CardData))
                + " | " + string.Join(" ", Tiles("HuCard" + i).Select(c => c.CardData + c.GetComponent<HuCardTag>().Tag.GetComponent<UISprite>().spriteName)));
        return string.Join("\n", seats) + "\n" + string.Join(" ", Cards().OrderBy(x => x));
    }

    [Fact]
    public void TheHistoryRowReplaysTheRecordedRoundToTheTableItEndedWith()
    {
        using (Harness h = PlayTests.Table(n => Wall()))
        {
            Assert.True(h.Shows("btn_Huan3_OK"));
            Tap(0x21); Tap(0x22); Tap(0x23);
            h.Click("btn_Huan3_OK");
            Assert.True(h.Until(() => GameManager.Instance.GetGameStatu() == 101 && Cards().Length == 14));
            Tap(1); Tap(1);
            Assert.True(h.Shows("btn_Peng"));
            h.Click("btn_Peng");
            Assert.True(h.Until(() => Cards("OperateCard0").Length == 1));
            Tap(9); Tap(9);
            Assert.True(h.Shows("btn_Hu"));
            h.Click("btn_Hu");
            Assert.True(h.Until(() => Scene.Find("GameEndPanel(Clone)") != null, 90));
            string played = Table();
            Assert.Equal("PengGroup_H(Clone)5 | 9logo_hu_4", played.Split('\n')[0].Split(" | ", 2)[1]);

            h.Click("btn_DisGame");                                          // the stand-ins agree at once
            h.Click("SettingPanel(Clone)/btn_DisGame");
            Assert.True(h.Shows("AllGameRoundEndPrefabs(Clone)"));
            h.Click("AllGameRoundEndPrefabs(Clone)/btn_Exit");
            Assert.True(h.Shows("MainPanel(Clone)"));
            h.Click("btnVslog");
            Assert.True(h.Shows("VsLogItem(Clone)"));
            h.Click("btn_PlayBack");
            Assert.True(h.Shows("PlayBackPanel(Clone)"));
            Assert.True(h.Gone("VsLogManager(Clone)"));
            h.Click("btn_x3");
            Assert.Equal("set_sound_bt", Scene.Find("btn_x3").GetComponent<UISprite>().spriteName);
            Time.timeScale = 10;                                             // one entry every 0.05 s instead of 0.5 s

            Assert.True(h.Until(() => Scene.Find("BackPlayExchange3Card0(Clone)") != null));   // alice's own three, given away
            Assert.Equal(new byte[] { 0x21, 0x22, 0x23 }, new[] { "CardData1", "CardData2", "CardData3" }.Select(n => Scene.Find("BackPlayExchange3Card0(Clone)/" + n).GetComponent<CardManager>().CardData).OrderBy(x => x));
            Assert.True(h.Until(() => Cards().Length == 14 && !Cards().Any(x => x > 0x20)));
            h.Click("btn_Play");                                             // pause
            int bar = Scene.Find("PlayBackPanel(Clone)/Bar").GetComponent<UIWidget>().width;
            EngineLoop.RunFor(0.3f);
            Assert.Equal(bar, Scene.Find("PlayBackPanel(Clone)/Bar").GetComponent<UIWidget>().width);
            h.Click("btn_Play");
            Assert.True(h.Until(() => Scene.Find("AlertPrefab(Clone)") != null, 30));
            Assert.Equal("播放结束", h.Text("alertContent"));
            Assert.Equal(played, Table());
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void AWinOnADiscardReplayedAtAnotherChairTagsTheWonTileWithTheProvidersSeat()
    {
        using (Harness h = new Harness("alice:secret"))
        {
            uint alice = h.Servers.State.Find("alice").UserId;
            GameRecord r = new GameRecord { ShareId = 101234, Round = 1, Time = DateTime.Now, UserIds = new uint[] { 90001, alice, 90002, 90003 }, Names = new[] { "替身1", "alice", "替身2", "替身3" } };
            lock (h.Servers.State) h.Servers.State.GameRecords.Add(r);
            // code 8 as the recorder writes it in chair 1: winner and provider seats (0: alice, 3: chair 0), the tile, a win flag a chair
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "log0_101234_90001" + alice + "9000290003_1"), "8&0&3&9&0&1&0&0&0#\n7#\n");
            h.LogIn("alice", "secret");
            h.Click("btnVslog");
            Assert.True(h.Shows("VsLogItem(Clone)"));
            h.Click("btn_PlayBack");
            Assert.True(h.Until(() => Scene.Find("HuCard0") != null && Cards("HuCard0").Length == 1));
            Assert.Equal("logo_hu_3", Tiles("HuCard0")[0].GetComponent<HuCardTag>().Tag.GetComponent<UISprite>().spriteName);
            Assert.Empty(EngineLoop.Exceptions);
        }
    }
}

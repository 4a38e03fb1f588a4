/*
 * Plays rounds at a four-chair table through the client's game panel, with the game server dealing
 * from walls that the tests build. Wall lays out alice's 14 tiles, the 39 for chairs 1-3 and the
 * draws, then reverses the list so that dealing from its end hands them out in that order. Table
 * creates a room and readies. Each test then picks three tiles to give, discards by tapping a tile
 * twice, and answers the peng, gang and hu buttons, checking tile groups by their card data. Tile
 * bytes hold the suit in the high nibble and the rank in the low one, which the last three tests
 * use on GameLogic directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The play at the table as GamePanel's managers run it against the stand-in game server, stand-in
/// players in chairs 1-3: pick three, discard and draw, peng, choose a gang, a win and the round end, the summary.</summary>
public class PlayTests
{
    // The server deals chair 0 (alice, the banker) 14 tiles, chairs 1-3 13 each, then the draws, from the wall's end.
    // Alice gives her three tong; with the dice on 1 chair 1 gives her its three 0x11; chair 3 draws first.
    internal static readonly byte[] Alice = { 1, 1, 1, 2, 3, 4, 5, 6, 7, 8, 8, 0x21, 0x22, 0x23 }, Gangs = { 1, 1, 1, 1, 2, 2, 2, 2, 3, 4, 5, 0x21, 0x22, 0x23 },
        Pair8 = { 1, 1, 3, 3, 5, 5, 7, 8, 8, 9, 9, 0x21, 0x22, 0x23 },
        Others = { 0x11, 0x11, 0x11, 0x24, 0x24, 0x25, 0x25, 0x26, 0x26, 0x27, 0x27, 0x28, 0x28,
                   0x12, 0x12, 0x12, 0x13, 0x13, 0x13, 0x14, 0x14, 0x14, 0x29, 0x29, 0x29, 0x16,
                   0x15, 0x15, 0x15, 0x17, 0x17, 0x17, 0x18, 0x18, 0x18, 0x19, 0x19, 0x19, 0x16 };

    /// <summary>
    /// Example: Wall(Alice, 0x26) holds 14 + 39 + 1 = 54 tiles. Reversed, its last element is
    /// Alice[0] and its first is 0x26, so the draw comes after every hand is dealt.
    /// </summary>
    internal static List<byte> Wall(byte[] alice, params byte[] draws)
    {
        List<byte> wall = alice.Concat(Others).Concat(draws).ToList();
        wall.Reverse();
        return wall;
    }

    /// <summary>
    /// The server calls walls with the round number, so a test can deal differently from round 2
    /// on. The other three chairs are filled and the dice fixed before alice logs in.
    /// </summary>
    internal static Harness Table(System.Func<int, List<byte>> walls)
    {
        Harness h = new Harness("alice:secret");
        h.Servers.Game.FillEmptyChairs = true;
        h.Servers.Game.Walls = walls;
        h.Servers.Game.Sice = 0x0101;
        h.LogIn("alice", "secret");
        h.Click("btn_Create");
        Assert.True(h.Shows("CreateRoomPanel(Clone)"));
        h.Click("btn_OK");
        Assert.True(h.Shows("btn_Ready"));
        h.Click("btn_Ready");
        return h;
    }

    /// <summary>
    /// Keeps only tiles whose parent is the group itself, so tiles nested deeper are not counted.
    /// </summary>
    internal static CardManager[] Tiles(string group = "HandCard0") { return Scene.Find(group).GetComponentsInChildren<CardManager>().Where(c => c.transform.parent.name == group).ToArray(); }
    internal static byte[] Cards(string group = "HandCard0") { return Tiles(group).Select(c => c.CardData).ToArray(); }
    /// <summary>
    /// The nth tile in alice's hand holding that card; ElementAt throws if there are fewer copies.
    /// </summary>
    internal static CardManager Tile(byte card, int nth = 0) { return Tiles().Where(c => c.CardData == card).ElementAt(nth); }
    /// <summary>
    /// A frame passes before the click, as in Harness.Click, and the click must be handled.
    /// </summary>
    internal static void Tap(Component c) { EngineLoop.Tick(); Assert.True(UICamera.Click(c.gameObject)); }
    /// <summary>
    /// The hand lists tiles from high to low, so expected hands are sorted descending before
    /// comparing.
    /// </summary>
    internal static byte[] Sorted(IEnumerable<byte> cards) { return cards.OrderByDescending(x => x).ToArray(); }

    /// <summary>Picks the three tong and waits for the hand after the exchange.</summary>
    static void PickThree(Harness h)
    {
        Assert.True(h.Shows("btn_Huan3_OK"));
        Tap(Tile(0x21)); Tap(Tile(0x22)); Tap(Tile(0x23));
        h.Click("btn_Huan3_OK");
        // Status 101 with 14 tiles back in hand marks the exchange as done.
        Assert.True(h.Until(() => GameManager.Instance.GetGameStatu() == 101 && Cards().Length == 14));
    }

    static void Discard(Harness h, byte card)
    {
        // The first tap raises the tile; a tap on the raised tile plays it.
        Tap(Tile(card));
        Tap(Tile(card));
    }

    [Fact]
    public void PickThreeOfOneSuitAndReceiveTheExchange()
    {
        using (Harness h = Table(n => Wall(Alice)))
        {
            Assert.True(h.Shows("btn_Huan3_OK"));
            Assert.Equal(Sorted(Alice), Cards());
            Assert.Equal("请选择三张相同花色牌换出", h.Text("lb_Tip"));
            // Two tong and one wan, which the client refuses with an alert; the hand keeps all 14.
            Tap(Tile(0x21)); Tap(Tile(0x22)); Tap(Tile(1));
            h.Click("btn_Huan3_OK");
            Assert.Equal("请选择3张一样花色的牌", h.Text("alertContent"));
            h.Click("okButton");
            Assert.Equal(14, Cards().Length);

            Tap(Tile(0x23)); Tap(Tile(0x21)); Tap(Tile(0x22));   // the tiles raised three taps ago drop back
            h.Click("btn_Huan3_OK");
            Assert.True(h.Shows("UserExchange3Card0(Clone)"));
            // Alice.Take(11) drops the three tong at the end of the dealt hand, the tiles just
            // given.
            Assert.Equal(Sorted(Alice.Take(11)), Cards());
            Assert.True(h.Gone("btn_Huan3_OK"));
            Assert.True(h.Shows("exchangeCardPanel"));
            Assert.Equal(new byte[] { 0x21, 0x22, 0x23 }, Cards("exchangeCardPanel").OrderBy(x => x));
            // Inactive children are included, since the received tiles may not be active yet in
            // that panel.
            Assert.Equal(new byte[] { 0x11, 0x11, 0x11 }, GameInfoManager.Instance.ExchangeInCardPanel.GetComponentsInChildren<CardManager>(true).Select(c => c.CardData));
            Assert.True(h.Until(() => Cards().Length == 14));
            // The hand is the 11 kept plus the three 0x11 given by chair 1.
            Assert.Equal(Sorted(Alice.Take(11).Concat(new byte[] { 0x11, 0x11, 0x11 })), Cards());
            Assert.True(h.Gone("UserExchange3Card0(Clone)"));
            Assert.Equal("请出牌", h.Text("lb_Tip"));

            h.Click("btn_Hu");                                             // the banker's hand wins as dealt: 111 234 567 88 wan, 111 tiao
            Assert.True(h.Until(() => Cards("HuCard0").Length == 1));
            Assert.Equal("自摸 +3", h.Text("AnimaPoint/Point0/UserHuOperateAnim(Clone)/huObject/HuScore"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void ATimerStartedAsTheLastRunsOutEndsInItsTurn()
    {
        using (Harness h = Table(n => Wall(Alice)))
        {
            Assert.True(h.Shows("btn_Huan3_OK"));                         // the 120 s pick timer is running
            int ended = 0;
            // A 0.3 s timer on id 0 starts a second 0.3 s timer on the same id from its end
            // callback. Ended reaching 1 within 3 s shows that the inner timer runs out and calls
            // back.
            Timer.Instance.StartTimer(0, 0.3f, () => Timer.Instance.StartTimer(0, 0.3f, () => ended++));
            Assert.True(h.Until(() => ended == 1, 3));
        }
    }

    [Fact]
    public void DiscardGoesToTheRowThenTheNextPlayerDrawsAndDiscards()
    {
        using (Harness h = Table(n => Wall(Alice, 0x26, 0x27, 0x27)))
        {
            PickThree(h);
            Tap(Tile(8));
            // A raised tile sits at y 35.
            Assert.Equal(35f, Tile(8).transform.localPosition.y);
            Tap(Tile(5));                                                  // one tile raised at a time
            Assert.Equal(new[] { 0f, 35f }, new[] { Tile(8).transform.localPosition.y, Tile(5).transform.localPosition.y });
            // Tile 8 is raised again before it is played, since tapping 5 lowered it.
            Discard(h, 8);
            Assert.Equal(new byte[] { 8 }, Cards("OutCardGroup0"));
            Assert.Equal(13, Cards().Length);
            Assert.True(h.Shows("OutCardTip(Clone)"));

            // the hand left (wan 1112345678, tiao 111) waits on 2, 3, 5, 6, 8, 9 wan; the Ting button held lists them with the copies unseen
            Assert.True(h.Shows("btn_Ting"));
            // The touch lasts one frame and is then released; the wait list is read after that.
            Input.SetTouch(Scene.Find("btn_Ting"), TouchPhase.Began);
            EngineLoop.Tick();
            Input.SetTouch(null);
            Assert.Equal(new byte[] { 2, 3, 5, 6, 8, 9 }, Cards("Grid").OrderBy(x => x));
            // For 2, 3, 5 and 6 wan, one copy in hand leaves 3 unseen. For 8 wan, one in hand and
            // one discarded leave 2. For 9 wan, none is seen, leaving 4.
            Assert.Equal(new[] { "3", "3", "3", "3", "2", "4" }, Tiles("Grid").OrderBy(c => c.CardData).Select(c => c.GetComponent<TingCount>().lb_count.GetComponent<UILabel>().text));

            // chair 3, on the right, draws and discards what it drew
            Assert.True(h.Until(() => Scene.Find("SendCard3").transform.childCount == 1));
            Assert.True(h.Until(() => Cards("OutCardGroup3").Length == 1, 3));
            // 0x26 is the wall's first draw, so chair 3 plays back the tile it drew, shown both in
            // its row and as its current discard.
            Assert.Equal(new byte[] { 0x26 }, Cards("OutCardGroup3"));
            Assert.Equal(new byte[] { 0x26 }, Cards("CurOutCard3"));
            // Chair 2 draws next.
            Assert.True(h.Until(() => Scene.Find("SendCard2").transform.childCount == 1));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void PengOfferedOnADiscardIsTakenIntoTheMeldRow()
    {
        using (Harness h = Table(n => Wall(Pair8, 8, 0x26, 0x27, 0x27)))
        {
            PickThree(h);
            // Discarding 9 keeps the pair of 8s; chair 3 then draws the 8 placed first among the
            // draws.
            Discard(h, 9);
            Assert.True(h.Shows("btn_Peng"));                             // chair 3 drew and discarded 8 wan; alice holds two
            Assert.NotNull(Scene.Find("btn_Qi"));
            Assert.Null(Scene.Find("btn_Hu"));
            // Both matching 8s are raised to show the tiles the peng would use.
            Assert.Equal(new[] { 35f, 35f }, Tiles().Where(c => c.CardData == 8).Select(c => c.transform.localPosition.y));
            h.Click("btn_Peng");
            Assert.True(h.Until(() => Cards("OperateCard0").Length == 1));
            Assert.Equal("PengGroup_H(Clone)", Tiles("OperateCard0")[0].name);
            Assert.Equal(new byte[] { 8 }, Cards("OperateCard0"));
            Assert.Equal("logo_hu_3", Tiles("OperateCard0")[0].GetComponent<OperateCardTag>().OperateTag.GetComponent<UISprite>().spriteName);
            // The taken 8 leaves chair 3's discard row.
            Assert.Empty(Cards("OutCardGroup3"));
            // Pair8's first 11 plus three 0x11, less the discarded 9 and the two melded 8s, leaves
            // these 11 tiles.
            Assert.Equal(Sorted(new byte[] { 1, 1, 3, 3, 5, 5, 7, 9, 0x11, 0x11, 0x11 }), Cards());
            Assert.NotNull(Scene.Find("AnimaPoint/Point0/UserPengOperateAnim(Clone)"));
            Assert.Null(Scene.Find("btn_Peng"));
            Assert.Equal("请出牌", h.Text("lb_Tip"));

            Discard(h, 1);
            Assert.Equal(new byte[] { 9, 1 }, Cards("OutCardGroup0"));
            // After discarding a 1 the hand holds 10, and chair 3 draws next.
            Assert.Equal(10, Cards().Length);
            Assert.True(h.Until(() => Scene.Find("SendCard3").transform.childCount == 1));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void TwoGangsOpenTheChoiceAndTheOneClickedIsMelded()
    {
        using (Harness h = Table(n => Wall(Gangs, 0x26, 0x27, 0x27)))
        {
            PickThree(h);
            Assert.True(h.Shows("btn_Gang"));                             // the banker holds four 1 wan and four 2 wan
            h.Click("btn_Gang");
            Assert.True(h.Shows("ChooseGangPanel(Clone)"));
            // The choice panel shows the 2 wan in Card1, no Card2, and the 1 wan in Card3; a
            // missing slot reads as 0.
            Assert.Equal(new byte[] { 2, 0, 1 }, new[] { "Card1", "Card2", "Card3" }.Select(n => Scene.Find(n) == null ? (byte)0 : Scene.Find(n).GetComponent<CardManager>().CardData));
            h.Click("Card3");
            Assert.True(h.Until(() => Cards("OperateCard0").Length == 1));
            Assert.Equal("AnGangGroup_H(Clone)", Tiles("OperateCard0")[0].name);
            Assert.Equal(new byte[] { 1 }, Cards("OperateCard0"));
            // The four 1 wan leave as a concealed gang, leaving four 2 wan, the 3, 4 and 5, and
            // three 0x11.
            Assert.Equal(Sorted(new byte[] { 2, 2, 2, 2, 3, 4, 5, 0x11, 0x11, 0x11 }), Cards());
            Assert.True(h.Until(() => Cards("SendCard0").Length == 1));   // the replacement draw
            // The replacement is the wall's first draw, 0x26.
            Assert.Equal(new byte[] { 0x26 }, Cards("SendCard0"));
            Assert.True(h.Gone("ChooseGangPanel(Clone)"));
            Assert.NotNull(Scene.Find("btn_Gang"));                       // the four 2 wan may still be ganged
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void WinPlaysOnToTheRoundEndWhoseScoresAndHandsShowAndReadyStartsTheNext()
    {
        using (Harness h = Table(n => Wall(Alice, 8, 0x27)))
        {
            PickThree(h);
            Discard(h, 8);
            Assert.True(h.Gone("btn_Hu"));                                // the win on the dealt hand is passed by the discard
            Assert.True(h.Shows("btn_Hu"));                               // chair 3 discards the 8 wan alice waits on
            // Alice now holds a single 8, so no peng is offered.
            Assert.Null(Scene.Find("btn_Peng"));
            h.Click("btn_Hu");
            Assert.True(h.Until(() => Cards("HuCard0").Length == 1));
            Assert.Equal(new byte[] { 8 }, Cards("HuCard0"));
            Assert.Equal("logo_hu_3", Tiles("HuCard0")[0].GetComponent<HuCardTag>().Tag.GetComponent<UISprite>().spriteName);
            Assert.Equal("胡 +1", h.Text("AnimaPoint/Point0/UserHuOperateAnim(Clone)/huObject/HuScore"));
            Assert.Equal("放炮 -1", h.Text("AnimaPoint/Point3/UserHuOperateAnim(Clone)/FangPaoObject/FangPaoScore"));
            Assert.Equal(108, GameManager.Instance.GetGameStatu());
            Assert.Equal(new Color(0.8f, 0.8f, 0.8f), Tiles()[0].GetComponent<UISprite>().color);   // the hand is greyed and locked

            Assert.True(h.Until(() => Cards("OutCardGroup3").SequenceEqual(new byte[] { 0x27 }), 4));   // chair 3 plays on
            Assert.True(h.Shows("GameEndPanel(Clone)"));
            Assert.Equal("alice  ID:" + h.Servers.State.Find("alice").UserId, h.Text("Label0"));
            // Scores for chairs 0-3 in NGUI colour tags: one colour for the 1 and the zeros,
            // another for chair 3's -1.
            Assert.Equal(new[] { "[48FF00FF]1[-]", "[48FF00FF]0", "[48FF00FF]0", "[F31A1AFF]-1" }, new[] { 0, 1, 2, 3 }.Select(i => h.Text("lb_Score" + i)));
            Assert.Equal(new[] { "alice", " 屁胡 ", "分数：1" }, new[] { "UserName0", "HUKind0", "Score0" }.Select(h.Text));
            // Alice's final hand is the first 10 dealt tiles (the 11 kept, less the discarded 8)
            // plus three 0x11, 13 in all.
            Assert.Equal(Alice.Take(10).Concat(new byte[] { 0x11, 0x11, 0x11 }), Cards("HandCardGrid0").OrderBy(x => x));
            Assert.Equal(13, Cards("HandCard3").Length);                   // the others' hands shown
            Assert.NotNull(Scene.Find("btn_Ready"));

            h.Click("btn_Start");
            Assert.True(h.Gone("GameEndPanel(Clone)"));
            Assert.True(h.Shows("btn_Huan3_OK"));
            // Walls returns the same wall in every round, so the next round deals Alice again and
            // the win tile is cleared.
            Assert.Equal(Sorted(Alice), Cards());
            Assert.Empty(Cards("HuCard0"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void AfterTheLastRoundTheSummaryShowsTotalsWinsAndTheBiggestWinner()
    {
        // Round 1 deals Alice with one draw, an 8; later rounds deal Pair8 with the 8 as the only
        // draw.
        using (Harness h = Table(n => n == 1 ? Wall(Alice, 8) : Wall(Pair8, 8)))
        {
            for (int round = 1; round <= 3; round++)
            {
                PickThree(h);
                if (round == 1)
                {
                    Discard(h, 8);
                    Assert.True(h.Gone("btn_Hu"));
                    Assert.True(h.Shows("btn_Hu"));
                    h.Click("btn_Hu");
                }
                else
                {
                    // The wall holds 14 + 39 + 1 tiles, one draw only. Once chair 3 draws and
                    // discards the 8 and alice pengs it and discards, no tile is left, and the
                    // round ends without a win.
                    Discard(h, 9);
                    Assert.True(h.Shows("btn_Peng"));
                    h.Click("btn_Peng");
                    Assert.True(h.Until(() => Cards("OperateCard0").Length == 1));
                    Discard(h, 1);
                }
                Assert.True(h.Shows("GameEndPanel(Clone)"));
                Assert.Equal(round == 1 ? new byte[0] : new byte[] { 8 }, Cards("OperateGrid0"));   // this round's meld only
                Assert.Equal(round == 3 ? "查看总成绩" : "准备", h.Text("btn_Start/Label"));
                if (round < 3) h.Click("btn_Start");
            }
            // The summary opens after the third round without btn_Start being clicked, within 8 s.
            Assert.True(h.Until(() => Scene.Find("AllGameRoundEndPrefabs(Clone)") != null, 8));
            EngineLoop.Tick();
            Assert.Null(Scene.Find("GamePanel(Clone)"));
            string[] texts = { "Name", "UserGameInfo/Hu", "UserGameInfo/FangPao", "UserGameInfo/AllScore/Count" };
            // Only round 1 scored: alice won once on chair 3's discard, so the totals are +1 and
            // -1, and the pengs changed no score.
            Assert.Equal(new[] { "alice", "胡牌次数：1", "放炮次数：0", "+1" }, texts.Select(t => h.Text("UI_Players0/Wrap/" + t)));
            Assert.Equal(new[] { "替身3", "胡牌次数：0", "放炮次数：1", "-1" }, texts.Select(t => h.Text("UI_Players3/Wrap/" + t)));
            Assert.Equal(new[] { true, false, false, false }, new[] { 0, 1, 2, 3 }.Select(i => Scene.Find("UI_Players" + i + "/Wrap/WinTag") != null));
            Assert.Equal(new[] { true, false, false, false }, new[] { 0, 1, 2, 3 }.Select(i => Scene.Find("UI_Players" + i + "/Wrap/Host") != null));
            h.Click("AllGameRoundEndPrefabs(Clone)/btn_Exit");
            Assert.True(h.Shows("MainPanel(Clone)"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void ThreeToGiveMustBeOfOneSuit()
    {
        // The high nibble is the suit: 0x11, 0x15 and 0x19 share 1, while 0x09 and 0x01 differ
        // from the 0x1 and 0x2 tiles grouped with them.
        Assert.True(GameLogic.IsSameColorCard(new byte[] { 0x11, 0x15, 0x19 }));
        Assert.False(GameLogic.IsSameColorCard(new byte[] { 0x09, 0x11, 0x12 }));
        Assert.False(GameLogic.IsSameColorCard(new byte[] { 0x29, 0x21, 0x01 }));
    }

    [Fact]
    public void PickThreeTakesTheFirstThreeOfTheShortestSuitHoldingThree()
    {
        // First hand: tong 3, tiao 4, wan 6, so the three tong are taken. Second: tong and tiao
        // both hold 4 and wan 5, and the tiao are taken. Third: tong holds only 2 and is skipped,
        // and tiao with 4 beats wan with 7.
        Assert.Equal(new byte[] { 0x29, 0x25, 0x21 }, GameLogic.GetHuna3Cards(new byte[] { 0x29, 0x25, 0x21, 0x19, 0x18, 0x15, 0x12, 0x09, 0x08, 0x07, 0x05, 0x02, 0x01 }));
        Assert.Equal(new byte[] { 0x19, 0x15, 0x12 }, GameLogic.GetHuna3Cards(new byte[] { 0x29, 0x25, 0x24, 0x21, 0x19, 0x15, 0x12, 0x11, 0x09, 0x08, 0x07, 0x05, 0x02 }));
        Assert.Equal(new byte[] { 0x19, 0x18, 0x17 }, GameLogic.GetHuna3Cards(new byte[] { 0x29, 0x21, 0x19, 0x18, 0x17, 0x16, 0x09, 0x08, 0x07, 0x06, 0x05, 0x04, 0x03 }));
    }

    [Fact]
    public void AHandAfterADiscardHoldsOneMoreThanSets()
    {
        // The legal counts below 15 are those of the form 3k + 1: 1, 4, 7, 10 and 13.
        Assert.Equal(new[] { 1, 4, 7, 10, 13 }, Enumerable.Range(0, 15).Where(GameLogic.IsLegleCount));
    }
}

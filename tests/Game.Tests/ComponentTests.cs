/*
 * Checks two GamePanel animations through what they put on screen. The first is the first die's
 * sprite, which changes while idle and holds one face once the round reaches status 103. The
 * second is each player's head, which starts away from its HeadPoc seat and ends exactly on it
 * after Ready. Both tests build the room through Table, which sets the server's dice value and has
 * it fill the empty chairs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The components that only their views put to work: the table's dice (SaiZiAnima) and the heads moving to
/// their seats (HeadimageAnim) on GamePanel.</summary>
public class ComponentTests
{
    /// <summary>Logs alice in, creates a room that stand-in players fill and readies: the round starts.</summary>
    static Harness Table(ushort sice)
    {
        Harness h = new Harness("alice:secret");
        h.Servers.Game.FillEmptyChairs = true;
        h.Servers.Game.Sice = sice;
        h.LogIn("alice", "secret");
        h.Click("btn_Create");
        Assert.True(h.Shows("CreateRoomPanel(Clone)"));
        h.Click("btn_OK");
        Assert.True(h.Shows("btn_Ready"));
        return h;
    }

    [Fact]
    public void DiceRollsThenStopsOnTheServersFaceAndGoes()
    {
        using (Harness h = Table(0x0305))
        {
            UISprite die = Scene.Find("Saizi/Saizi1").GetComponent<UISprite>();
            HashSet<string> rolled = new HashSet<string>();
            // Six sprite names are sampled one frame apart; more than one distinct name shows the
            // die is cycling before any throw.
            for (int i = 0; i < 6; i++, EngineLoop.Tick()) rolled.Add(die.spriteName);
            Assert.True(rolled.Count > 1);
            h.Click("btn_Ready");
            Assert.True(h.Until(() => GameManager.Instance.GetGameStatu() == 103));
            // With Sice set to 0x0305, the first die must read dice_3 on five frames in a row,
            // after which Saizi disappears.
            for (int i = 0; i < 5; i++, EngineLoop.Tick()) Assert.Equal("dice_3", die.spriteName);
            Assert.True(h.Gone("Saizi"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void HeadsMoveToTheirSeatsWhenTheRoundStarts()
    {
        using (Harness h = Table(0x0101))
        {
            Transform[] heads = new Transform[4], seats = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                Assert.True(h.Shows("Players" + i));
                heads[i] = Scene.Find("Players" + i).transform;
                seats[i] = Scene.Find("HeadPoc" + i).transform;
                Assert.NotEqual(seats[i].localPosition, heads[i].localPosition);
            }
            h.Click("btn_Ready");
            for (int i = 0; i < 4; i++)
            {
                Transform head = heads[i], seat = seats[i];
                // head and seat are declared inside the loop, so each lambda captures its own
                // pair. The message names the head that never reached its seat.
                Assert.True(h.Until(() => head.localPosition == seat.localPosition), "Players" + i);
            }
            Assert.Empty(EngineLoop.Exceptions);
        }
    }
}

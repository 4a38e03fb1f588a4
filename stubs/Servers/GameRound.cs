// Stands in for the game's game server: the play of one round at a table (dice, deal, exchange of
// three, draw and discard turns, peng/gang/hu offers and claims, wins that play on, round end and
// the all-rounds totals), each packet laid out the way the client's CmdXueLiu structs read it.
// Turns go counter-clockwise on the client's table: the next chair after c is (c + 3) % 4.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Servers
{
    public class Round
    {
        public int No, Banker, Turn = -1, From = -1, Step, FirstWinner = -1;
        /// <summary>103 while the three tiles are chosen, 104 while the exchange is shown, 101 in play (the client's GF_OPTION status).</summary>
        public int Phase = 103;
        public ushort Sice;
        /// <summary>Drawn: the tile the chair in turn drew (0 when it plays after a peng or as banker); Card: the discard open to claims (From).</summary>
        public byte Drawn, Card;
        public bool MustDiscard;
        public List<byte> Wall;
        public readonly List<byte>[] Hands = new List<byte>[4], Discards = new List<byte>[4], Dealt = new List<byte>[4];
        public readonly List<Meld>[] Melds = new List<Meld>[4];
        public readonly List<KeyValuePair<int, byte>>[] Wins = new List<KeyValuePair<int, byte>>[4];   // provider, tile
        public readonly byte[][] Out = new byte[4][], In = new byte[4][];
        public readonly bool[] Won = new bool[4];
        public readonly ushort[] Kind = new ushort[4];
        public readonly long[] Score = new long[4], GangMing = new long[4], GangAn = new long[4];
        /// <summary>Offer: the mask offered on the open discard; Answer: -1 waiting, else the claim (0 pass).</summary>
        public readonly int[] Offer = new int[4], Answer = new int[4];

        public Round()
        {
            for (int i = 0; i < 4; i++)
            {
                Hands[i] = new List<byte>();
                Discards[i] = new List<byte>();
                Melds[i] = new List<Meld>();
                Wins[i] = new List<KeyValuePair<int, byte>>();
            }
        }
    }

    public partial class GameServer
    {
        const byte PENG = GameRules.PENG, GANG = GameRules.GANG, HU = GameRules.HU;

        /// <summary>For tests: the wall of round n (dealt and drawn from its end; it may be short) and the dice, else a shuffled wall and random dice.</summary>
        public Func<int, List<byte>> Walls;
        public ushort Sice;

        void StartRound(Table t)
        {
            Round r = t.Cur = new Round { No = t.Played + 1, Banker = t.Banker, Wall = Walls != null ? new List<byte>(Walls(t.Played + 1)) : GameRules.NewWall() };
            if (t.Played == 0) lock (State) State.FindById(t.Seats[0].UserId).Diamonds -= t.Cost;   // the owner pays as the first round starts
            r.Sice = Sice != 0 ? Sice : (ushort)(Random.Shared.Next(1, 7) << 8 | Random.Shared.Next(1, 7));   // the high byte is the face shown
            for (int i = 0; i < 4; i++)
            {
                for (int k = i == r.Banker ? 14 : 13; k > 0; k--) Take(r, i);
                r.Dealt[i] = new List<byte>(r.Hands[i]);
                t.Seats[i].Status = US_PLAY;
                Tell(t, GR_USER, CmdGame.SUB_GR_USER_STATUS, StatusOf(t, i));
            }
            // 111 QueDingPaiDun: i64 cell, u16 banker, u16 current, u16 sice, u8 time, u16 zhuangdong, u8 trustee[4]
            Tell(t, GF_GAME, CmdXueLiu.SUB_S_QUE_DING_PAI_DUN, Wire.Build(w =>
            {
                w.Write(1L); w.Write((ushort)r.Banker); w.Write((ushort)r.Banker); w.Write(r.Sice); w.Write((byte)15); w.Write((ushort)0); w.Write(new byte[4]);
            }));
            // 109 HuanSanZhang, each its own hand: i64 cell, u16 sice, u16 banker, u16 current, u8 cards[14], u8 count, u8 send, u8 trustee[4];
            // after the dice, in a later frame than 111 (which starts the client's timer, whose Start would fire a callback set at once)
            After(t, 500, () =>
            {
                for (int i = 0; i < 4; i++)
                    SendTo(t, i, GF_GAME, CmdXueLiu.SUB_S_HUAN_SAN_ZHANG, Wire.Build(w =>
                    {
                        w.Write(1L); w.Write(r.Sice); w.Write((ushort)r.Banker); w.Write((ushort)r.Banker);
                        Tiles(w, r.Hands[i], 14); w.Write((byte)r.Hands[i].Count); w.Write((byte)0); w.Write(new byte[4]);
                    }));
                Poke(t);
            });
        }

        static byte Take(Round r, int chair)
        {
            byte tile = r.Wall[r.Wall.Count - 1];
            r.Wall.RemoveAt(r.Wall.Count - 1);
            r.Hands[chair].Add(tile);
            return tile;
        }

        static void Tiles(BinaryWriter w, IEnumerable<byte> tiles, int n)
        {
            byte[] b = new byte[n];
            int k = 0;
            if (tiles != null) foreach (byte x in tiles.OrderBy(x => x)) if (k < n) b[k++] = x;
            w.Write(b);
        }

        /// <summary>Acts at once for the chairs the server plays for, wherever the round waits on them.</summary>
        void Poke(Table t)
        {
            Round r = t.Cur;
            if (r == null) return;
            if (r.Phase == 103)
            {
                for (int i = 0; i < 4; i++)
                    if (r.Out[i] == null && t.Seats[i].Auto && t.Cur == r) GiveThree(t, i, GameLogic.GetHuna3Cards(r.Hands[i].ToArray()));
            }
            else if (r.From >= 0)
            {
                for (int i = 0; i < 4; i++) if (r.Answer[i] == -1 && t.Seats[i].Auto) r.Answer[i] = 0;
                if (!r.Answer.Contains(-1)) Resolve(t);
            }
            else AutoTurn(t);
        }

        /// <summary>400/5: three tiles of one suit given; 116 {u16 chair} to all at once; when all four have given, the exchange.</summary>
        void GiveThree(Table t, int chair, byte[] three)
        {
            Round r = t.Cur;
            if (r == null || r.Phase != 103 || r.Out[chair] != null || !GameRules.CanGiveThree(r.Hands[chair], three)) return;
            foreach (byte x in three) r.Hands[chair].Remove(x);
            r.Out[chair] = three;
            Tell(t, GF_GAME, CmdXueLiu.SUB_S_CARD_EXCHANGER, BitConverter.GetBytes((ushort)chair));
            if (r.Out.Any(o => o == null)) return;
            // dice 1-2: to the chair after (c + 3), 3-4: across, 5-6: to (c + 1), as the client's animation moves them
            int face = r.Sice >> 8, shift = face <= 2 ? 3 : face <= 4 ? 2 : 1;
            for (int c = 0; c < 4; c++) r.In[(c + shift) % 4] = r.Out[c];
            for (int c = 0; c < 4; c++) r.Hands[c].AddRange(r.In[c]);
            r.Phase = 104;
            // 112 QueDingHuanJia {u16 sice, u8 time, u16 zhuangdong}; 117 ExchangeCardResult {u16 sice, u8 out[3], u8 in[3]}
            Tell(t, GF_GAME, CmdXueLiu.SUB_S_QUE_DING_HUAN_JIA, Wire.Build(w => { w.Write(r.Sice); w.Write((byte)0); w.Write((ushort)0); }));
            for (int c = 0; c < 4; c++)
                SendTo(t, c, GF_GAME, CmdXueLiu.SUB_S_CARD_EXCHANGE_RESULT, Wire.Build(w => { w.Write(r.Sice); w.Write(r.Out[c]); w.Write(r.In[c]); }));
            After(t, 2500, () => StartPlay(t));                           // 100 ends the exchange animation
        }

        /// <summary>100 GameStart, each its own hand: i64 cell, u16 banker, u16 current, u8 action, u8 actionCard, u8 cards[14], u8 trustee[4].</summary>
        void StartPlay(Table t)
        {
            Round r = t.Cur;
            r.Phase = 101;
            r.Turn = r.Banker;
            r.MustDiscard = true;
            r.Step++;
            for (int c = 0; c < 4; c++)
            {
                List<byte> gangs = c == r.Banker ? GameRules.OwnGangs(r.Hands[c], r.Melds[c]) : new List<byte>();
                SendTo(t, c, GF_GAME, CmdXueLiu.SUB_S_GAME_START, Wire.Build(w =>
                {
                    w.Write(1L); w.Write((ushort)r.Banker); w.Write((ushort)r.Banker);
                    w.Write(c == r.Banker ? OwnMask(t, c) : (byte)0); w.Write(gangs.Count > 0 ? gangs[0] : (byte)0);
                    Tiles(w, r.Hands[c], 14); w.Write(new byte[4]);
                }));
            }
            AutoTurn(t);
        }

        /// <summary>The chair in turn is played for: a stand-in or offline user discards what it drew; a user who has won wins again or discards it.</summary>
        void AutoTurn(Table t)
        {
            Round r = t.Cur;
            if (r == null || r.Turn < 0 || !r.MustDiscard || !(t.Seats[r.Turn].Auto || r.Won[r.Turn])) return;
            After(t, 1000, () =>
            {
                int c = r.Turn;
                if (r.Won[c] && r.Drawn != 0 && GameRules.WinKind(r.Hands[c], r.Melds[c]) != 0) SelfWin(t, c);
                else Discard(t, c, r.Drawn != 0 ? r.Drawn : r.Hands[c].Last());
            });
        }

        /// <summary>Runs the action later unless the round has moved on meanwhile.</summary>
        void After(Table t, int ms, Action action)
        {
            Round r = t.Cur;
            int step = r.Step;
            Later(ms, () => { if (!t.Closed && t.Cur == r && r.Step == step) action(); });
        }

        /// <summary>What the chair in turn may do with its hand: hu and gang, never offered to those who have won or are played for.</summary>
        byte OwnMask(Table t, int c)
        {
            Round r = t.Cur;
            if (r.Won[c] || t.Seats[c].Auto) return 0;
            return (byte)((GameRules.WinKind(r.Hands[c], r.Melds[c]) != 0 ? HU : 0) | (r.Wall.Count > 0 && GameRules.OwnGangs(r.Hands[c], r.Melds[c]).Count > 0 ? GANG : 0));
        }

        /// <summary>102 SendCard {u8 card, u8 mask, u16 current, bool gang}: the tile to all (each client records every draw for its replay), the mask only to the drawer. An empty wall ends the round.</summary>
        void Draw(Table t, int c, bool gang)
        {
            Round r = t.Cur;
            if (r.Wall.Count == 0) { EndRound(t); return; }
            byte tile = Take(r, c);
            r.Turn = c;
            r.Drawn = tile;
            r.MustDiscard = true;
            r.Step++;
            byte mask = OwnMask(t, c);
            for (int i = 0; i < 4; i++)
                SendTo(t, i, GF_GAME, CmdXueLiu.SUB_S_SEND_CARD, Wire.Build(w => { w.Write(tile); w.Write(i == c ? mask : (byte)0); w.Write((ushort)c); w.Write(gang); }));
            AutoTurn(t);
        }

        /// <summary>400/1: 101 OutCard {u16 chair, u8 card} to all, then 103 offers to the chairs whose hands allow a claim.</summary>
        void Discard(Table t, int c, byte card)
        {
            Round r = t.Cur;
            if (r == null || r.Phase != 101 || r.Turn != c || !r.MustDiscard || !r.Hands[c].Remove(card)) return;
            r.Discards[c].Add(card);
            r.Turn = -1;
            r.MustDiscard = false;
            r.Drawn = 0;
            r.From = c;
            r.Card = card;
            r.Step++;
            Tell(t, GF_GAME, CmdXueLiu.SUB_S_OUT_CARD, Wire.Build(w => { w.Write((ushort)c); w.Write(card); }));
            bool waiting = false;
            for (int o = 0; o < 4; o++)
            {
                r.Offer[o] = r.Answer[o] = 0;
                if (o == c) continue;
                int held = GameRules.Count(r.Hands[o], card);
                bool hu = GameRules.WinKind(r.Hands[o].Append(card).ToList(), r.Melds[o]) != 0;
                if (r.Won[o]) { if (hu) r.Answer[o] = HU; continue; }           // those who have won win again at once
                if (t.Seats[o].Auto) continue;                                // stand-ins never claim
                int mask = (hu ? HU : 0) | (held == 3 && r.Wall.Count > 0 ? GANG : 0) | (held >= 2 ? PENG : 0);
                if (mask == 0) continue;
                r.Offer[o] = mask;
                r.Answer[o] = -1;
                waiting = true;
                // 103 OperateNotify {u16 resume, u8 card, u8 mask, bool robGang}
                SendTo(t, o, GF_GAME, CmdXueLiu.SUB_S_OPERATE_NOTIFY, Wire.Build(w => { w.Write((ushort)0); w.Write(card); w.Write((byte)mask); w.Write(false); }));
            }
            if (waiting) After(t, 15000, () => Resolve(t));                   // no answer is a pass
            else Resolve(t);
        }

        /// <summary>400/2 {u8 code, u8 card}: a claim on the open discard, or hu / gang on one's own turn.</summary>
        void Operate(Table t, int c, byte code, byte card)
        {
            Round r = t.Cur;
            if (r == null || r.Phase != 101) return;
            if (r.From >= 0 && r.Answer[c] == -1)
            {
                r.Answer[c] = (code & r.Offer[c]) != 0 ? code : 0;
                if (!r.Answer.Contains(-1)) Resolve(t);
            }
            else if (r.Turn == c && r.MustDiscard && (OwnMask(t, c) & code) != 0)
            {
                if (code == HU) SelfWin(t, c);
                else if (code == GANG && GameRules.OwnGangs(r.Hands[c], r.Melds[c]).Contains(card)) OwnGang(t, c, card);
            }
        }

        /// <summary>The claims on the open discard: hu (several may win) before gang before peng; else the next chair draws.</summary>
        void Resolve(Table t)
        {
            Round r = t.Cur;
            int from = r.From;
            byte card = r.Card;
            r.From = -1;
            r.Step++;
            for (int i = 0; i < 4; i++) if (r.Answer[i] == -1) r.Answer[i] = 0;
            List<int> winners = new[] { 3, 2, 1 }.Select(k => (from + k) % 4).Where(o => r.Answer[o] == HU).ToList();
            int gang = Array.IndexOf(r.Answer, (int)GANG), peng = Array.IndexOf(r.Answer, (int)PENG);
            if (winners.Count > 0)
            {
                r.Discards[from].RemoveAt(r.Discards[from].Count - 1);
                long[] delta = new long[4];
                ushort[] kinds = new ushort[4];
                foreach (int w in winners)
                {
                    kinds[w] = GameRules.WinKind(r.Hands[w].Append(card).ToList(), r.Melds[w]);
                    int v = GameRules.Value(kinds[w]);
                    delta[w] += v;
                    delta[from] -= v;
                    Won(t, w, from, card, kinds[w]);
                }
                t.Pao[from]++;
                NotifyWin(t, card, delta, kinds, from, winners[0]);
                Draw(t, (winners[winners.Count - 1] + 3) % 4, false);
            }
            else if (gang >= 0 || peng >= 0)
            {
                int o = gang >= 0 ? gang : peng;
                r.Discards[from].RemoveAt(r.Discards[from].Count - 1);
                for (int k = gang >= 0 ? 3 : 2; k > 0; k--) r.Hands[o].Remove(card);
                r.Melds[o].Add(new Meld { Kind = gang >= 0 ? GANG : PENG, Card = card, Public = true, Provider = from });
                if (gang >= 0) { Pay(t, o, from, 2, r.GangMing); t.MingGang[o]++; }
                OperateResult(t, o, from, gang >= 0 ? GANG : PENG, card);
                if (gang >= 0) Draw(t, o, true);
                else { r.Turn = o; r.MustDiscard = true; r.Drawn = 0; AutoTurn(t); }
            }
            else Draw(t, (from + 3) % 4, false);
        }

        /// <summary>A concealed gang of four held, or one held added to its own peng; then a replacement draw.</summary>
        void OwnGang(Table t, int c, byte card)
        {
            Round r = t.Cur;
            Meld peng = r.Melds[c].Find(m => m.Kind == PENG && m.Card == card);
            if (GameRules.Count(r.Hands[c], card) == 4)
            {
                r.Hands[c].RemoveAll(x => x == card);
                r.Melds[c].Add(new Meld { Kind = GANG, Card = card, Public = false, Provider = c });
                for (int o = 0; o < 4; o++) if (o != c) Pay(t, c, o, 2, r.GangAn);
                t.AnGang[c]++;
            }
            else
            {
                r.Hands[c].Remove(card);
                peng.Kind = GANG;
                for (int o = 0; o < 4; o++) if (o != c) Pay(t, c, o, 1, r.GangMing);
                t.MingGang[c]++;
            }
            OperateResult(t, c, c, GANG, card);
            Draw(t, c, true);
        }

        static void Pay(Table t, int to, int from, int points, long[] gangScore)
        {
            t.Cur.Score[to] += points;
            t.Cur.Score[from] -= points;
            gangScore[to] += points;
        }

        /// <summary>104 OperateResult {u16 operator, u16 provider, u8 code, u8 card}: code 8 or 0x20 only.</summary>
        static void OperateResult(Table t, int op, int provider, byte code, byte card)
        {
            Tell(t, GF_GAME, CmdXueLiu.SUB_S_OPERATE_RESULT, Wire.Build(w => { w.Write((ushort)op); w.Write((ushort)provider); w.Write(code); w.Write(card); }));
        }

        /// <summary>A win on one's own draw: every other chair pays.</summary>
        void SelfWin(Table t, int c)
        {
            Round r = t.Cur;
            byte card = r.Drawn != 0 ? r.Drawn : r.Hands[c].Last();
            ushort[] kinds = new ushort[4];
            kinds[c] = GameRules.WinKind(r.Hands[c], r.Melds[c]);
            int v = GameRules.Value(kinds[c]);
            long[] delta = new long[4];
            for (int o = 0; o < 4; o++) delta[o] = o == c ? 3 * v : -v;
            r.Hands[c].Remove(card);
            r.Turn = -1;
            r.MustDiscard = false;
            r.Drawn = 0;
            Won(t, c, c, card, kinds[c]);
            NotifyWin(t, card, delta, kinds, c, c);
            Draw(t, (c + 3) % 4, false);
        }

        static void Won(Table t, int w, int provider, byte card, ushort kind)
        {
            Round r = t.Cur;
            r.Won[w] = true;
            r.Kind[w] = kind;
            r.Wins[w].Add(new KeyValuePair<int, byte>(provider, card));
            if (r.FirstWinner < 0) r.FirstWinner = w;
            t.Hu[w]++;
        }

        /// <summary>107 NotifyUserHu: u8 card, bool win[4], u16 ming[4], u16 an[4], i64 score[4], u16 provider, u16 winner, u8[400], u16 kind[4], bool robGang.</summary>
        static void NotifyWin(Table t, byte card, long[] delta, ushort[] kinds, int provider, int winner)
        {
            Round r = t.Cur;
            for (int i = 0; i < 4; i++) r.Score[i] += delta[i];
            Tell(t, GF_GAME, CmdXueLiu.SUB_S_NOTIFY_USER_HU, Wire.Build(w =>
            {
                w.Write(card);
                foreach (ushort k in kinds) w.Write(k != 0);
                foreach (long v in r.GangMing) w.Write((ushort)v);
                foreach (long v in r.GangAn) w.Write((ushort)v);
                foreach (long v in delta) w.Write(v);
                w.Write((ushort)provider); w.Write((ushort)winner);
                w.Write(new byte[400]);
                foreach (ushort k in kinds) w.Write(k);
                w.Write(false);
            }));
        }

        /// <summary>The wall is empty: 106 GameEnd and 130 scores to all, a record for the history; after the last round 121 totals.</summary>
        void EndRound(Table t)
        {
            Round r = t.Cur;
            r.Step++;
            t.Cur = null;
            t.Played++;
            for (int i = 0; i < 4; i++)
            {
                t.Total[i] += r.Score[i];
                if (r.Won[i]) t.WinRounds[i]++;
            }
            if (r.FirstWinner >= 0) t.Banker = r.FirstWinner;
            // 106: u16 provider[4], u16 chajiao[4], i64 score[4], u16 kind[4], u8 count[4], u8 cards[56], u8[400], i64 tax,
            // bool quit, bool drawn game, u8 cardsSrc[56], u8 exchanged[12], i64 huazhu[4], i64 dajiao[4]
            Tell(t, GF_GAME, CmdXueLiu.SUB_S_GAME_END, Wire.Build(w =>
            {
                foreach (var wins in r.Wins) w.Write((ushort)(wins.Count > 0 ? wins[wins.Count - 1].Key : NONE));
                w.Write(new byte[8]);
                foreach (long v in r.Score) w.Write(v);
                foreach (ushort k in r.Kind) w.Write(k);
                foreach (var h in r.Hands) w.Write((byte)Math.Min(h.Count, 14));
                for (int i = 0; i < 4; i++) Tiles(w, r.Hands[i], 14);
                w.Write(new byte[400]);
                w.Write(0L); w.Write(false); w.Write(r.FirstWinner < 0);
                for (int i = 0; i < 4; i++) Tiles(w, r.Dealt[i], 14);
                for (int i = 0; i < 4; i++) Tiles(w, r.Out[i], 3);
                w.Write(new byte[64]);
            }));
            // 130 PlayerScore {i64 total[4], i64 round[4]}
            Tell(t, GF_GAME, CmdBaofang.SUB_S_SEND_USER_SCORE, Wire.Build(w => { foreach (long v in t.Total.Concat(r.Score)) w.Write(v); }));
            GameRecord record = new GameRecord { ShareId = t.ShareId, Round = r.No, Time = DateTime.Now, Scores = (long[])r.Score.Clone() };
            for (int i = 0; i < 4; i++) { record.UserIds[i] = t.Seats[i].UserId; record.Names[i] = t.Seats[i].Name; }
            lock (State) State.GameRecords.Add(record);
            for (int i = 0; i < 4; i++) t.Seats[i].Status = US_PLAY;
            if (t.Played >= t.Rounds)
            {
                Tell(t, GF_GAME, CmdBaofang.SUB_S_ALL_GAME_ROUNDS_END, Totals(t));
                Close(t);
                return;
            }
            for (int i = 0; i < 4; i++) if (t.Seats[i].Bot && t.Cur == null) SetReady(t, i);
        }

        /// <summary>401/101 GF_SCENE for a client coming (back) to the table, by phase: StatusFree, StatusXuanSanZhang, StatusQueDingHuanJia or StatusPlay.</summary>
        byte[] Scene(Table t, int c)
        {
            Round r = t.Cur;
            if (r == null)   // StatusFree: i64 cell, u16 banker, u8 trustee[4], u8 hide, u16 server type
                return Wire.Build(w => { w.Write(1L); w.Write((ushort)t.Banker); w.Write(new byte[4]); w.Write((byte)0); w.Write((ushort)CMD.GAME_GENRE_PRIVATE_ROOM); });
            if (r.Phase == 103)
                return Wire.Build(w =>
                {
                    // StatusXuanSanZhang: trustee[4], i64 cell, u16 banker, u16 current, u16 sice, u8 left, u8 count, u8 cards[14],
                    // u8 send, u8 hide, bool exchanged[4], u8 out[3]; the hand still holds the three given
                    List<byte> hand = new List<byte>(r.Hands[c]);
                    if (r.In[c] != null) foreach (byte x in r.In[c]) hand.Remove(x);
                    if (r.Out[c] != null) hand.AddRange(r.Out[c]);
                    w.Write(new byte[4]); w.Write(1L); w.Write((ushort)r.Banker); w.Write((ushort)r.Banker); w.Write(r.Sice);
                    w.Write((byte)r.Wall.Count); w.Write((byte)hand.Count); Tiles(w, hand, 14); w.Write((byte)0); w.Write((byte)0);
                    foreach (byte[] o in r.Out) w.Write(o != null);
                    Tiles(w, r.Out[c], 3);
                });
            if (r.Phase == 104)
                return Wire.Build(w =>
                {
                    // StatusQueDingHuanJia: trustee[4], u16 sice, u16 first sice, u8 time, u16 zhuangdong, i64 cell, u16 banker,
                    // u16 current, u8 left, u8 count, u8 cards[14], u8 send, u8 hide, u8 out[3]
                    w.Write(new byte[4]); w.Write(r.Sice); w.Write(r.Sice); w.Write((byte)0); w.Write((ushort)0); w.Write(1L); w.Write((ushort)r.Banker); w.Write((ushort)r.Banker);
                    w.Write((byte)r.Wall.Count); w.Write((byte)r.Hands[c].Count); Tiles(w, r.Hands[c], 14); w.Write((byte)0); w.Write((byte)0);
                    Tiles(w, r.Out[c], 3);
                });
            return Wire.Build(w =>
            {
                // StatusPlay (3032 bytes), in the order CMD_S_StatusPlay.Init reads it
                bool offered = r.From >= 0 && r.Answer[c] == -1, turn = r.Turn == c && r.MustDiscard;
                ushort none = NONE;
                w.Write(1L); w.Write(r.Sice); w.Write((ushort)r.Banker); w.Write(r.Turn >= 0 ? (ushort)r.Turn : none);
                w.Write(offered ? r.Card : turn ? r.Drawn : (byte)0); w.Write(offered ? (byte)r.Offer[c] : turn ? OwnMask(t, c) : (byte)0);
                w.Write((byte)r.Wall.Count); w.Write(r.Won[c]);
                w.Write(turn ? r.Drawn : (byte)0); w.Write((ushort)(turn && r.Drawn != 0 ? c : (c + 1) % 4)); w.Write(new byte[4]);   // drawer must be a chair
                w.Write(r.From >= 0 ? (ushort)r.From : none); w.Write(r.From >= 0 ? r.Card : (byte)0);
                for (int twice = 0; twice < 2; twice++)
                {
                    foreach (var d in r.Discards) w.Write((byte)d.Count);
                    foreach (var d in r.Discards) { byte[] b = new byte[55]; d.CopyTo(0, b, 0, Math.Min(d.Count, 55)); w.Write(b); }
                }
                w.Write((byte)r.Hands[c].Count); Tiles(w, r.Hands[c], 14);
                foreach (var m in r.Melds) w.Write((byte)m.Count);
                foreach (var melds in r.Melds)
                    for (int j = 0; j < 4; j++)
                    {
                        Meld m = j < melds.Count ? melds[j] : new Meld();
                        w.Write(m.Kind); w.Write(m.Card); w.Write(m.Public); w.Write((ushort)m.Provider);
                    }
                foreach (long v in r.GangMing) w.Write((int)v);
                foreach (long v in r.GangAn) w.Write((int)v);
                foreach (var wins in r.Wins) w.Write(wins.Count);
                w.Write((byte)0); w.Write((ushort)CMD.GAME_GENRE_PRIVATE_ROOM);
                foreach (var wins in r.Wins)
                    for (int j = 0; j < 200; j++)
                    {
                        w.Write((ushort)(j < wins.Count ? wins[j].Key : 0)); w.Write(j < wins.Count ? wins[j].Value : (byte)0);
                    }
                Tiles(w, r.Out[c], 3); Tiles(w, r.In[c], 3);
            });
        }
    }
}

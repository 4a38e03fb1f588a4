// Stands in for the game's game server: the plain tile rules it deals and keeps turns by (win
// check, peng and gang chances, the value of a win). Tiles are 0x01-0x09, 0x11-0x19, 0x21-0x29.
using System.Collections.Generic;
using System.Linq;

namespace Servers
{
    /// <summary>A peng or gang on the table: kind 8 or 0x20, public false for a concealed gang.</summary>
    public class Meld
    {
        public byte Kind, Card;
        public bool Public;
        public int Provider;
    }

    public static class GameRules
    {
        public const byte PENG = 0x08, GANG = 0x20, HU = 0x40;
        /// <summary>Win kinds as the round-end view names them.</summary>
        public const ushort PLAIN = 256, ALL_PENG = 768, ONE_SUIT = 1536, ONE_SUIT_PENG = 2304;

        public static List<byte> NewWall()
        {
            List<byte> wall = new List<byte>();
            for (int suit = 0; suit < 3; suit++)
                for (int n = 1; n <= 9; n++)
                    for (int k = 0; k < 4; k++) wall.Add((byte)(suit << 4 | n));
            for (int i = wall.Count - 1; i > 0; i--)
            {
                int j = System.Random.Shared.Next(i + 1);
                byte t = wall[i]; wall[i] = wall[j]; wall[j] = t;
            }
            return wall;
        }

        public static int Count(List<byte> hand, byte tile) { return hand.Count(t => t == tile); }

        /// <summary>Three tiles of one suit, all held.</summary>
        public static bool CanGiveThree(List<byte> hand, byte[] three)
        {
            if (three == null || three.Length != 3 || three.Any(t => t >> 4 != three[0] >> 4)) return false;
            List<byte> rest = new List<byte>(hand);
            return three.All(t => rest.Remove(t));
        }

        /// <summary>Tiles the owner of this hand may gang on its own turn (four held, or one held onto its peng).</summary>
        public static List<byte> OwnGangs(List<byte> hand, List<Meld> melds)
        {
            return hand.Distinct().Where(t => Count(hand, t) == 4 || melds.Any(m => m.Kind == PENG && m.Card == t)).ToList();
        }

        /// <summary>
        /// The kind of win of a full hand (3n+2 tiles with the melds making up the rest), 0 if none:
        /// at most two suits over hand and melds, then seven pairs or sets and a pair.
        /// </summary>
        public static ushort WinKind(List<byte> hand, List<Meld> melds)
        {
            if (hand.Count % 3 != 2) return 0;
            int suits = hand.Concat(melds.Select(m => m.Card)).Select(t => t >> 4).Distinct().Count();
            if (suits > 2) return 0;
            int[] c = new int[27];
            foreach (byte t in hand) c[(t >> 4) * 9 + (t & 15) - 1]++;
            ushort kind = 0;
            if (hand.Count == 14 && c.All(n => n % 2 == 0)) kind = PLAIN;
            for (int p = 0; p < 27 && kind != ALL_PENG; p++)
            {
                if (c[p] < 2) continue;
                c[p] -= 2;
                if (Sets(c, false)) kind = ALL_PENG;
                else if (kind == 0 && Sets(c, true)) kind = PLAIN;
                c[p] += 2;
            }
            if (kind != 0 && suits == 1) kind = kind == ALL_PENG ? ONE_SUIT_PENG : ONE_SUIT;
            return kind;
        }

        static bool Sets(int[] c, bool runs)
        {
            int i = System.Array.FindIndex(c, n => n > 0);
            if (i < 0) return true;
            bool ok = false;
            if (c[i] >= 3) { c[i] -= 3; ok = Sets(c, runs); c[i] += 3; }
            if (!ok && runs && i % 9 <= 6 && c[i + 1] > 0 && c[i + 2] > 0)
            {
                c[i]--; c[i + 1]--; c[i + 2]--;
                ok = Sets(c, runs);
                c[i]++; c[i + 1]++; c[i + 2]++;
            }
            return ok;
        }

        /// <summary>What a win of this kind is worth from each payer.</summary>
        public static int Value(ushort kind)
        {
            return kind == ONE_SUIT_PENG ? 8 : kind == ONE_SUIT ? 4 : kind == ALL_PENG ? 2 : 1;
        }
    }
}

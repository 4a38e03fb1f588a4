/*
 * Static mahjong helpers shared across the client: seat mapping between server chairs and
 * on-screen positions, tile-array edits, sorting, suit checks, timeouts, and lookup tables indexed
 * by tile byte. Tiles are bytes, and the ranges 0x01–0x09, 0x11–0x19 and 0x21–0x29 are treated as
 * three suits. SetMeChairTable must run before the seat mapping is used, because GetPlayerChair
 * and GetPlayerNum read the stored chair. The mapping tables have four rows, so that chair must be
 * 0–3.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameLogic {

	public static float OutTime_OperateCard = 15;
	public static float OutTime_Huan3Z = 120;
	/// <summary>
	/// Discard wait in seconds is 1 while GameManager reports GS_AREADY_HU and 15 otherwise,
	/// including when no GameManager exists yet.
	/// </summary>
	public static float OutTime_OutCard
	{
		get
		{
			if (GameManager.Instance == null) return 15;
			if (GameManager.Instance.GetGameStatu() == Global.GS_AREADY_HU)
				return 1;
			else
				return 15;
		}
	}                       // 出牌等待
	/// <summary>
	/// chairMap[me, p] equals (me + p) % 4 and playerMap[me, c] equals (c - me + 4) % 4, so each
	/// undoes the other. With local chair 2, chair 0 appears at position 2, and chairMap[2, 2]
	/// gives chair 0 back. Position 0 is always the local player.
	/// </summary>
	public static ushort[,] chairMap = new ushort[,] { { 0, 1, 2, 3 }, { 1, 2, 3, 0 }, { 2, 3, 0, 1 }, { 3, 0, 1, 2 } };
	public static int[,] playerMap = new int[,] { { 0, 1, 2, 3 }, { 3, 0, 1, 2 }, { 2, 3, 0, 1 }, { 1, 2, 3, 0 } };
	public static ushort GetPlayerChair(int player)
	{
		return chairMap[m_ChairID, player];
	}

	public static int GetPlayerNum(ushort chair)
	{
		return playerMap[m_ChairID, chair];
	}

	public static ushort GetMeTable()
	{
		return m_TableID;
	}
	public static ushort GetMeChair()
	{
		return m_ChairID;
	}

	public static void SetMeChairTable(ushort table, ushort chair)
	{
		m_ChairID = chair;
		m_TableID = table;
	}

	/// 删除牌数组
	public static byte[] DeleteArr(byte[] removeCards, byte[] arr)
	{
		// Each entry of removeCards removes at most one matching tile, so duplicates are removed one
		// at a time. Returns null, not an empty array, when nothing is left.
		List<byte> list = new List<byte>();
		foreach (byte b in arr)
		{
			list.Add(b);
		}

		for (int i = 0; i < removeCards.Length; i++)
			list.Remove(removeCards[i]);
		if (list.Count == 0)
		{
			return null;
		}
		arr = new byte[list.Count];
		for (int j = 0; j < list.Count; j++)
		{
			arr[j] = list[j];
		}
		return arr;
	}

	/// <summary>
	/// Removes only the first occurrence of card; if card is absent the result is an unchanged
	/// copy. Like DeleteArr, it returns null instead of an empty array, so callers must check for
	/// null.
	/// </summary>
	public static byte[] DeleteItem(byte card, byte[] arr)
	{
		List<byte> list = new List<byte>();
		foreach (byte b in arr)
		{
			list.Add(b);
		}
		list.Remove(card);

		if (list.Count == 0)
		{
			return null;
		}
		arr = new byte[list.Count];
		for (int i = 0; i < list.Count; i++)
		{
			arr[i] = list[i];
		}
		return arr;
	}

	/// <summary>
	/// Always returns a new array one longer, with card appended at the end; arr itself is not
	/// modified.
	/// </summary>
	public static byte[] AddItem(byte card, byte[] arr)
	{
		List<byte> list = new List<byte>();
		foreach (byte b in arr)
		{
			list.Add(b);
		}
		list.Add(card);
		arr = new byte[list.Count];
		for (int i = 0; i < list.Count; i++)
		{
			arr[i] = list[i];
		}
		return arr;
	}

	public static bool IsNumberInNumbers(byte number, byte[] numbers)
	{
		for (int i = 0; i < numbers.Length; i++)
		{
			if (number == numbers[i])
			{
				return true;
			}
		}
		return false;
	}

	public static bool IsNumberInList(byte number, List<byte> numbers)
	{
		return numbers.Contains(number);
	}

	/// <summary>
	/// 数值牌范围检验
	/// </summary>
	/// <returns><c>true</c> if this instance is value in map the specified card; otherwise, <c>false</c>.</returns>
	/// <param name="card">Card.</param>
	public static bool IsValueInMap(byte card)
	{
		// Bytes between the suit ranges, such as 0x0A or 0x10, fail this check.
		if ((card >= 0x11 && card <= 0x19) || (card >= 0x21 && card <= 0x29) || (card >= 0x01 && card <= 0X09))
		{
			return true;
		}else
		{
			return false;
		}

	}

	//排序数组
	public static byte[] SortCard(byte[] cards)
	{
		// Sorts a copy in descending order by swapping any later, larger tile forward; cards is
		// left untouched. For example, {0x03, 0x21, 0x12} becomes {0x21, 0x12, 0x03}.
		byte[] sortCards = new byte[cards.Length];
		Array.Copy(cards,sortCards,cards.Length);
		int i = sortCards.Length;
		byte temp = 0;
		for (int j = 0; j < i; j++)
		{
			for (int k = j+1; k < i; k++)
			{
				if(sortCards[j] < sortCards[k])
				{
					temp = sortCards[j];
					sortCards[j] = sortCards[k];
					sortCards[k] = temp;
				}
			}
		}
		return sortCards;
	}

	/// 排序
	public static byte[] SortCard1(byte[] cards)
	{
		// Uses the same swap sort as SortCard but in ascending order, again on a copy.
		byte[] sorted=new byte[cards.Length];
		Array.Copy(cards, sorted, cards.Length);
		for (int i = 0; i < sorted.Length-1; i++)
		{
			for (int j = i + 1; j < sorted.Length; j++)
			{
				if (sorted[i] > sorted[j])
				{
					byte swap = sorted[i];
					sorted[i] = sorted[j];
					sorted[j] = swap;
				}
			}
		}
		return sorted;
	}

	/// <summary>
	///判断手牌是否是一门花色
	/// </summary>
	public static bool IsSameColorCard(byte[] Cards)
	{
		bool hasWan = false;
		bool hasTiao = false;
		bool hasTong = false;
		for (int i = 0; i < Cards.Length; i++)
		{
			if(Cards[i] >= 0x01 && Cards[i] <= 0x09)
			{
				hasWan = true;
			}
			if(Cards[i] >= 0x11 && Cards[i] <= 0x19)
			{
				hasTiao = true;
			}
			if(Cards[i] >= 0x21 && Cards[i] <= 0x29)
			{
				hasTong = true;
			}
		}
		// Counts how many of the three suits appear. Tiles outside the ranges are ignored, so an
		// empty hand gives 0 and returns false.
		int max = 0;
		if (hasWan)max ++;
		if (hasTiao)max ++;
		if (hasTong)max ++;
		return max == 1;
	}

	/// <summary>
	/// 获取最少牌数的可换三张
	/// </summary>
	public static byte[] GetHuna3Cards(byte[] Cards)
	{
		List<byte> wanCards = new List<byte>();
		List<byte> tiaoCards = new List<byte>();
		List<byte> tongCards = new List<byte>();
		for (int i = 0; i < Cards.Length; i++)
		{
			if(Cards[i] >= 0x01 && Cards[i] <= 0x09)
			{
				wanCards.Add (Cards[i]);
			}
			if(Cards[i] >= 0x11 && Cards[i] <= 0x19)
			{
				tiaoCards.Add (Cards[i]);
			}
			if(Cards[i] >= 0x21 && Cards[i] <= 0x29)
			{
				tongCards.Add (Cards[i]);
			}
		}
		// Picks the suit with the fewest tiles among suits holding at least three. Ties go to wan,
		// then tiao, then tong, because they are tested in that order. For example, wan 4, tiao 3,
		// tong 6 chooses tiao. The first three tiles in input order are taken.
		byte[] CardData = new byte[3];
		//数量从少到多,必须大于3
		if (wanCards.Count >= 3 && (tiaoCards.Count >= 3?wanCards.Count <= tiaoCards.Count:true)
		    && (tongCards.Count >= 3?wanCards.Count <= tongCards.Count:true))
		{
			CardData[0] = wanCards[0];
			CardData[1] = wanCards[1];
			CardData[2] = wanCards[2];
			return CardData;
		}
		if (tiaoCards.Count >= 3 && (wanCards.Count >= 3?tiaoCards.Count <= wanCards.Count:true) 
		    && (tongCards.Count >= 3?tiaoCards.Count <= tongCards.Count:true))
		{
			CardData[0] = tiaoCards[0];
			CardData[1] = tiaoCards[1];
			CardData[2] = tiaoCards[2];
			return CardData;
		}
		if (tongCards.Count >= 3 && (tiaoCards.Count >= 3?tongCards.Count <= tiaoCards.Count:true) 
		    && (wanCards.Count >= 3?tongCards.Count <= wanCards.Count:true))
		{
			CardData[0] = tongCards[0];
			CardData[1] = tongCards[1];
			CardData[2] = tongCards[2];
			return CardData;
		}
		// Reached only when no suit holds three tiles, in which case the array holds three zeros.
		return CardData;
	}

	/// <summary>
	/// 当前牌数能否结算一局
	/// </summary>
	public static bool IsLegleCount(int count)
	{
		// Accepts counts of the form 3k + 1 from 1 up to 13.
		if (count == 1 || count == 4 || count == 7 || count == 10 || count == 13)
			return true;
		return false;
	}
	/// <summary>
	/// The 27 tile bytes that the suit checks accept, in ascending order.
	/// </summary>
	public static byte[] CardIndex =
	{
		0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09,
		0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18, 0x19,
		0x21, 0x22, 0x23, 0x24, 0x25, 0x26, 0x27, 0x28, 0x29
	};
	/// <summary>
	/// Indexed directly by tile byte, with placeholder entries filling the gaps between suits, so
	/// index 0x11 lands on "tiao1". Indices above 0x2F are out of range.
	/// </summary>
	public static string[] CardSprite =
	{
		"0x00",
		"wan1","wan2","wan3","wan4","wan5","wan6","wan7","wan8","wan9","0x0A","0x0B","0x0C","0x0D","0x0E","0x0F","0x10",
		"tiao1","tiao2","tiao3","tiao4","tiao5","tiao6","tiao7","tiao8","tiao9","0x1A","0x1B","0x1C","0x1D","0x1E","0x1F","0x20",
		"tong1","tong2","tong3","tong4","tong5","tong6","tong7","tong8","tong9","0x2A","0x2B","0x2C","0x2D","0x2E","0x2F",
	};
	/// <summary>
	/// Same layout as CardSprite, giving a display name for each tile byte.
	/// </summary>
	public static string[] CardName =
	{
		"0x00",
		"一万","二万","三万","四万","五万","六万","七万","八万","九万","0x0A","0x0B","0x0C","0x0D","0x0E","0x0F","0x10",
		"一条","二条","三条","四条","五条","六条","七条","八条","九条","0x1A","0x1B","0x1C","0x1D","0x1E","0x1F","0x20",
		"一同","二同","三同","四同","五同","六同","七同","八同","九同","0x2A","0x2B","0x2C","0x2D","0x2E","0x2F",

	};

	public const byte WIK_PENG = 0x08;
	public const byte WIK_GANG = 0x20;

	public const byte WIK_NULL = 0x00;                                        // 没有类型
	public const byte WIK_CHI_HU = 0x40;                                      // 吃胡类型

	/// <summary>
	/// Each value is a separate bit, so several can be combined in one byte.
	/// </summary>
	public const byte CHR_QUEYISE_HU = 0x01;                                  // 缺一色胡牌类型
	public const byte CHR_DUI_DUI_HU = 0x02;                                  // 对对胡牌类型
	public const byte CHR_QING_YI_SE = 0x04;                                  // 清一色胡牌类型
	public const byte CHR_GANG_SHANG_KAI_HUA = 0x08;                          // 杠上开花

	/// <summary>
	/// Static and 0 until SetMeChairTable runs; shared by every caller of the seat mapping.
	/// </summary>
	private static ushort m_ChairID;                                  // 本地用户椅子
	private static ushort m_TableID;                                  // 本地用户桌子
}

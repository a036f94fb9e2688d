using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The game's state and data, shared by every scene. SaveGameController saves and loads most of it.
/// </summary>
public class GameManager {
	// 1 is sound on.
	public static int key_sound = 1;
	public static int key_stage = 0;
	public static int stage = 0;
	public static int idPlayer = 0;
	public static int idSword = 0;
	public static int idGun = 0;
	// The least that lets the tutorial's three purchases go through after the first stage's reward.
	public static int totalCoin = 6800;
	public static int totalGem = 10;
	public static int totalUnitBattle = 1;
	public static int Tutorial = 0;
	public static int TutorialNoSave = 0;
	public static int _saveDay = 0;
	public static int countAds = 0;
	public static int countEnemy = 0;
	public static int rate = 0;
	public static int BonusGift = 0;
	public static int FakeIdSword = 0;
	public static int FakeIdGun = 0;
	public static bool isWin = false;
	public static bool isLose = false;
	public static bool isVip = false;

	public static List<GameObject> Enemy = new List<GameObject> ();
	public static List<GameObject> AllUnit = new List<GameObject> ();

	public static int[] levelCharacter = { 1, 0, 0 };
	// Swords 0 to 5, then guns 6 to 11.
	public static int[] levelWeapon = { 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0 };
	// Unit 0 is deployed in the tutorial.
	public static int[] levelUnit = { 1, 0, 0, 0, 0, 0, 0 };
	// [0] is the house's level; 0 would give it no health.
	public static int[] levelTower = { 1, 0, 0 };
	// -1 is an empty slot.
	public static int[] unitListBattle = { -1, -1, -1, -1 };
	public static int[] numberUnitBattle = new int[7];
	// One card press's burst, as UnitCard.maxCanOut.
	public static int[] numberMaxUnit = { 1, 3, 1, 2, 1, 1, 1 };
	public static int[] numberItems = new int[3];
	// -1 locked, 0 claimable, 1 claimed.
	public static int[] BonusDailyRewards = Enumerable.Repeat (-1, 10).ToArray ();
	public static int[] progressMision = new int[20];
	public static int[] receiveMision = new int[20];
	public static int[] star = new int[90];
	// -1 is a stage not yet rewarded.
	public static int[] BonusStage = Enumerable.Repeat (-1, 90).ToArray ();
	public static int[] BonusGiftcode = new int[0];

	public static string[] nameUnit = { "Meat", "Crystal", "Historic", "Spy", "Shinobi", "PunkGirl", "Ninja" };
	public static string[] nameMissionEN = {
		"Upgrade hero 1", "Upgrade hero 2", "Upgrade hero 3", "", "", "", "", "",
		"Win stages", "Win stages", "Win stages",
		"Kill enemies", "Kill enemies", "Kill enemies", "Kill enemies", "Kill enemies",
		"Use health potions", "Use power potions", "", "Use special skills"
	};
	public static string[] nameMissionVN = {
		"Nâng cấp anh hùng 1", "Nâng cấp anh hùng 2", "Nâng cấp anh hùng 3", "", "", "", "", "",
		"Chiến thắng màn chơi", "Chiến thắng màn chơi", "Chiến thắng màn chơi",
		"Tiêu diệt quái vật", "Tiêu diệt quái vật", "Tiêu diệt quái vật", "Tiêu diệt quái vật", "Tiêu diệt quái vật",
		"Dùng bình máu", "Dùng bình sức mạnh", "", "Dùng kỹ năng đặc biệt"
	};

	/// <summary>
	/// The enemy ids of each stage: up to five normal ids (0 to 11), newer ones as the stages go on,
	/// and on the six boss stages four normal ids and the boss (12 to 17).
	/// </summary>
	public static int[][] DataEnemy = Enumerable.Range (0, 90).Select (s => {
		bool boss = (s + 1) % 15 == 0;
		int last = System.Math.Min (11, s * 12 / 75);
		int first = System.Math.Max (0, last - (boss ? 3 : 4));
		var ids = Enumerable.Range (first, last - first + 1);
		return (boss ? ids.Concat (new[] { 12 + s / 15 }) : ids).ToArray ();
	}).ToArray ();
}

/*
 * Keeps the game's global state in static fields and saves it. Save writes progress as one
 * space-separated string in a fixed order, encrypts it with AES and stores it under "save0"; Load
 * reads the same order back and then calls Calc. Calc derives upgrade prices and food limits from
 * levels and artifact bonuses, and it reads artifact definitions through CDataBase, so
 * CDataBase.Init must run first. Load writes levels into unitList entries that already exist, so
 * SetDefault must run before it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CCommon : MonoBehaviour {

	public CCommon()
	{

	}


	public static enumLanguage language = enumLanguage.english;
	public static bool isFirstRun = true;
	public static int curTicket = 20;
	public static decimal curGold = 0;
	public static int volume = 1;
	public static bool isPaused = false;
	public static int curWave = 1;
	public static int maxWave = 1;
	public static int waveGab = 10;
	public static bool noAD = true;
	public static long lastADViewTime = 0;
	public static long lastShareTicketTime = 0;
	public static int curMeat = 10;
	public static int maxMeat = 10;
	public static float foodTime = 0;
	public static float maxFoodTime = 0;
	public static bool autoUseTicket = false;
	public static bool isDoubleSpeed = false;
	public static decimal goldDrop = 0;
	/// <summary>
	/// Filled in SKU order by AndroidIAPManager.GetPrices.
	/// </summary>
	public static string[] iapInfoPrice = new string[6];

	public static int foodGrowLevel = 0;
	public static int maxFoodGrowLevel = 30;
	public static decimal foodGrowPrice = 0;

	public static int foodMaxLevel = 0;
	public static int maxFoodMaxLevel = 20;
	public static decimal foodMaxPrice = 0;

	public static int goldGetLevel = 0;
	public static int maxGoldGetLevel = 50;
	public static decimal goldGetPrice = 0;

	public static List<CUnit> unitList = new List<CUnit>();
	public static List<CArtifact> artifactList = new List<CArtifact>();
	/// <summary>
	/// Load writes skills by index, so a saved skill count above 3 would not fit these three slots.
	/// </summary>
	public static CSkill [] skill = {new CSkill(),new CSkill(),new CSkill()};

	public static float frozenTimeForMonsterCreate = 0f;

	public static int [] helpFlag = {1,1};
	public static bool [] availableFlag = new bool[4];
	public static void Save()
	{
		// The field order is maxWave, curGold, maxMeat, the unit count and each unit's level,
		// foodGrowLevel, foodMaxLevel, goldGetLevel, curTicket, the artifact count with id and
		// level pairs, and the skill count with level and coolTime pairs. For example maxWave 5,
		// 100 gold, maxMeat 10 and one unit at level 2 start "5 100 10 1 2 ". Load depends on this
		// exact order.
		string str = maxWave + " " + curGold.ToString() + " " + maxMeat + " ";
		str = str + unitList.Count.ToString() + " ";
		for (int i=0;i<unitList.Count;i++) str = str + unitList[i].level + " ";

		str = str + foodGrowLevel.ToString() + " " + foodMaxLevel.ToString() + " " + goldGetLevel.ToString() + " " + curTicket.ToString() + " ";
		str = str + artifactList.Count.ToString() + " ";
		for (int i=0;i<artifactList.Count;i++)
		{
			str = str + artifactList[i].id.ToString() + " " + artifactList[i].level.ToString() + " ";
		}
		str = str + skill.Length + " ";//스킬갯수.
		for (int i=0;i<skill.Length;i++)
		{
			str = str + skill[i].level.ToString() + " ";
			str = str + skill[i].coolTime.ToString() + " ";
		}

		// Seven trailing zeros are written and never read by Load.
		str = str + "0 0 0 0 0 0 0";//예비셈플.
		// The help flags are stored under their own keys, outside the encrypted string.
		PlayerPrefs.SetInt("help0",helpFlag[0]);
		PlayerPrefs.SetInt("help1",helpFlag[1]);

		PlayerPrefs.SetString ("save0", AES.encrypt(str));
		PlayerPrefs.Save();

	}

	public static void Load()
	{
		string str = PlayerPrefs.GetString("save0","none");
		// With no save the method returns at once, leaves every default in place and skips Calc.
		if (str.CompareTo("none") == 0) return;

		str = AES.decrypt(str);
		string [] parseStr = str.Split(' ');

		maxWave = System.Convert.ToInt32(parseStr[0]);
		curGold = System.Convert.ToDecimal(parseStr[1]);
		maxMeat = System.Convert.ToInt32(parseStr[2]);
		int cnt = System.Convert.ToInt32(parseStr[3]);
		int curIdx = 4;
		for (int i=0;i<cnt;i++)
		{
			// Each saved level is written into the unit at the same index, so unitList must
			// already hold at least cnt units.
			unitList[i].level = System.Convert.ToInt32(parseStr[curIdx++]);
			unitList[i].Setting();
		}

		foodGrowLevel = System.Convert.ToInt32(parseStr[curIdx++]);
		foodMaxLevel = System.Convert.ToInt32(parseStr[curIdx++]);
		goldGetLevel = System.Convert.ToInt32(parseStr[curIdx++]);
		curTicket = System.Convert.ToInt32(parseStr[curIdx++]);
		int artCnt = System.Convert.ToInt32(parseStr[curIdx++]);
		for (int i=0;i<artCnt;i++)
		{
			CArtifact buffer = new CArtifact();
			buffer.id = System.Convert.ToInt32(parseStr[curIdx++]);
			buffer.level = System.Convert.ToInt32(parseStr[curIdx++]);
			// Artifacts are appended; any entries already in artifactList stay.
			artifactList.Add(buffer);
		}
		int sCnt = System.Convert.ToInt32(parseStr[curIdx++]);
		for (int i=0;i<sCnt;i++)
		{
			skill[i].level = System.Convert.ToInt32(parseStr[curIdx++]);
			skill[i].coolTime = System.Convert.ToSingle(parseStr[curIdx++]);
		}

		helpFlag[0] = PlayerPrefs.GetInt("help0", 1);
		helpFlag[1] = PlayerPrefs.GetInt("help1", 1);

		// The ad and share times come from their own keys, which Save does not write.
		string adTimeBuff = PlayerPrefs.GetString("adtime", "0");
		lastADViewTime = System.Convert.ToInt64(adTimeBuff);


		string shareTimeBuff = PlayerPrefs.GetString("sharetime", "0");
		lastShareTicketTime = System.Convert.ToInt64(shareTimeBuff);

		Calc();

		Debug.Log ("Load complete");
	}

	public static void SetDefault()
	{
		// Builds the six units in enumUnit order, and Load later matches saved levels to units by
		// this index. Only the Normal unit starts at level 1; the others start at 0.
		CUnit unit = new CUnit ();
		unit.unitClass = enumUnit.Normal;

		unit.level = 1;
		unit.Setting ();
		unitList.Add (unit);

		unit = new CUnit ();
		unit.unitClass = enumUnit.BulletFire;
		
		unit.level = 0;
		unit.Setting ();
		unitList.Add (unit);
		
		unit = new CUnit ();
		unit.unitClass = enumUnit.Defender;
		
		unit.level = 0;
		unit.Setting ();
		unitList.Add (unit);
		
		unit = new CUnit ();
		unit.unitClass = enumUnit.Dealer;
		
		unit.level = 0;
		unit.Setting ();
		unitList.Add (unit);
		
		unit = new CUnit ();
		unit.unitClass = enumUnit.Healer;
		
		unit.level = 0;
		unit.Setting ();
		unitList.Add (unit);
		
		unit = new CUnit ();
		unit.unitClass = enumUnit.SpearMan;
		
		unit.level = 0;
		unit.Setting ();
		unitList.Add (unit);

		foodGrowLevel = 0;
		foodMaxLevel = 0;
		goldGetLevel = 0;

		Calc ();
	}

	public static void Calc()
	{
		// Price = 1000 plus 1000 × 1.5^k for each k below the level; level 2 gives 1000 + 1000 +
		// 1500 = 3500. An artifact value of 10 then takes 10% off, giving 3150.
		decimal x = 1000;
		foodGrowPrice = 1000;
		for (int i=0;i<foodGrowLevel;i++)
		{
			foodGrowPrice += x;
			x*= 1.5m;

		}

		decimal rate = 1m - (decimal)GetArtifactValue("price_foodspeed") / 100m;
		Debug.Log ("price_foodspeed price disount : " + rate);
		foodGrowPrice = foodGrowPrice * rate;


		foodMaxPrice = 1000;
		x = 1000;
		for (int i=0;i<foodMaxLevel;i++)
		{
			foodMaxPrice += x;
			x*= 1.5m;
		}
		rate = 1m - (decimal)GetArtifactValue("price_foodmax") / 100m;
		Debug.Log ("price_foodmax price disount : " + rate);
		foodMaxPrice = foodMaxPrice * rate;

		goldGetPrice = 1000;
		x = 1000;
		for (int i=0;i<goldGetLevel;i++)
		{
			goldGetPrice += x;
			x*= 1.5m;
		}
		rate = 1m - (decimal)GetArtifactValue("price_gold") / 100m;
		Debug.Log ("price_gold price disount : " + rate);
		goldGetPrice = goldGetPrice * rate;

		//Max Meat
		maxMeat = 10 + foodMaxLevel;
		// The base is 10 plus foodMaxLevel, raised by the artifact percentage and truncated; level
		// 5 with a 20 bonus gives 15 × 1.2 = 18.
		float mmRate = 1f + GetArtifactValue("max_food") / 100f;

		Debug.Log("max_food price bonus : " + mmRate);
		maxMeat = (int)(maxMeat * mmRate);

		// Drops by 0.1 per grow level from 5, down to 2 at the maximum level of 30.
		maxFoodTime = 5 - foodGrowLevel * 0.1f;

	}

	/// <summary>
	/// Returns the first owned artifact with a matching effect, as its table value times its level;
	/// value 5 at level 3 gives 15. Later matches are ignored, and 0 is returned when nothing
	/// matches.
	/// </summary>
	public static float GetArtifactValue(string effect)
	{
		for (int i=0;i<artifactList.Count;i++)
		{
			CArtifactData buffer = CDataBase.GetArtifactDataByID(artifactList[i].id);
			if ( buffer.effect.CompareTo(effect) == 0 )
			{
				return buffer.value * artifactList[i].level;
			}
		}

		return 0;
	}

	/// <summary>
	/// Any class not listed maps to "none".
	/// </summary>
	public static string ClassEnum2String(enumUnit unitClass)
	{
		switch (unitClass)
		{
		case enumUnit.Normal : return "knight";
		case enumUnit.BulletFire : return "archer";
		case enumUnit.Defender : return "defender";
		case enumUnit.Dealer : return "assassin";
		case enumUnit.Healer : return "healer";
		case enumUnit.SpearMan : return "spearman";
		default : return "none";
		}
	}

}

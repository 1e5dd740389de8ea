/*
 * Derives a unit's combat stats and upgrade price from a base-stat table indexed by its class.
 * Setting must run again whenever unitClass or level changes, since the stored values are not
 * recomputed otherwise.
 */
using UnityEngine;


/// <summary>
/// The row index is (int)unitClass; the table has eight rows.
/// </summary>
public class CUnitData{
	//defDmg, defDef, defHp, defFood, defPrice, defPriceup, defspeed
	public static decimal [,] value = {	{8, 1, 20, 1, 50, 100, 1},
		{8, 1, 10, 1, 200, 110, 0.7m},
		{5, 8, 80, 2, 400, 200, 0.5m},
		{20, 1, 20, 2, 800, 220, 1.0m},
		{15, 1, 10, 3, 1000, 300, 0.4m},
		{12, 2, 25, 3, 1500, 330, 1.2m},
		{8, 1, 20, 3, 5000, 500, 0.7m},
		{8, 1, 20, 3, 5000, 500, 0.3m}
	};
};

public class CUnit {
	public enumUnit unitClass;
	public decimal damage;
	public decimal defense;
	public decimal hp;
	public decimal maxHp;
	public int food;
	public float coolTime;
	public float speed = 1;
	public decimal price;
	public int level = 1;
	public float coolTimeMax = 1.5f;
	public void Setting()
	{
		// Damage, defense and hp grow linearly with level, so a level-0 unit has 0 of each.
		damage = CUnitData.value[(int)unitClass,0] * level;
		defense = CUnitData.value[(int)unitClass,1] * level;
		hp = CUnitData.value[(int)unitClass,2] * level;
		price = CUnitData.value[(int)unitClass,4];
		decimal mul = CUnitData.value[(int)unitClass,5];
		// Price is the base plus priceup × 1.02^k for each k below the level, rounded down. For
		// the first row, level 1 costs 50 + 100 = 150 and level 2 costs 50 + 100 + 102 = 252.
		for (int i=0;i<level;i++)
		{
			price += mul;
			mul *= 1.02m;
		}
		price = System.Math.Floor (price);

		food = (int)CUnitData.value[(int)unitClass,3];

		speed = (float)CUnitData.value[(int)unitClass,6];

		maxHp = hp;
	}
}

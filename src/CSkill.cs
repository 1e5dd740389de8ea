/*
 * Holds one skill's level, current and maximum cooldown, and level cost; CCommon saves only level
 * and coolTime.
 */
using UnityEngine;

public class CSkill {
	public int level = 0;
	public float coolTime = 0;
	public float coolTimeMax = 30 * 60;
	public decimal levelCost = 1000000;
}

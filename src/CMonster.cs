using UnityEngine;

/// <summary>
/// A monster from the summon gate: walks left, fights the heroes and then the gem, and drops gold.
/// Its damage, defense and hp are half of its CUnitData row times the wave.
/// </summary>
public class CMonster : CFighter {
	public int goldRate = 1;
	private bool isTreasure = false;
	private float frozenTime = 0.0f;

	protected override string EnemyTag() {
		return "Player";
	}

	protected override float Direction() {
		return -1.0f;
	}

	protected override void Start () {
		base.Start();

		decimal wave = CCommon.curWave;
		damage = CUnitData.value[(int)unitClass, 0] * wave / 2;
		defense = CUnitData.value[(int)unitClass, 1] * wave / 2;
		hp = CUnitData.value[(int)unitClass, 2] * wave / 2;
		maxHp = hp;
		speed = (float)CUnitData.value[(int)unitClass, 6];
	}

	protected override void Update () {
		if (isTreasure) return;

		if (frozenTime > 0.0f) {
			frozenTime -= Time.deltaTime;
			return;
		}

		base.Update();
	}

	protected override GameObject FindTarget() {
		GameObject target = base.FindTarget();
		if (target == null) {
			GameObject gem = GameObject.Find("GemStone(Clone)");
			if (gem && Distance(gem) <= Reach()) target = gem;
		}
		return target;
	}

	public enumUnit GetUnitClass() {
		return unitClass;
	}

	/// <summary>
	/// A treasure chest stands still, never attacks and drops a hundred times the gold.
	/// </summary>
	void SetTreasure() {
		isTreasure = true;
	}

	void Frozen(decimal value) {
		SetDamage(value);
		frozenTime = 10.0f;
	}

	void Tornado(decimal value) {
		transform.position += new Vector3(3.0f, 0, 0);
	}

	protected override void Die() {
		if (isTreasure) {
			gameMode.gameObject.SendMessage("CreateGoldx100", transform.position);
		}
		else if (goldRate == 10) {
			gameMode.gameObject.SendMessage("CreateGoldx10", transform.position);
		}
		else {
			gameMode.CreateGold(transform.position);
		}
		base.Die();
	}
}

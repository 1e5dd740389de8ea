using UnityEngine;

/// <summary>
/// A hired hero: walks right and fights the monsters.
/// </summary>
public class CPlayer : CFighter {
	protected override string EnemyTag() {
		return "Monster";
	}

	protected override float Direction() {
		return 1.0f;
	}

	public void SetData(enumUnit _unitClass, decimal _damage, decimal _defense, decimal _hp, float _speed) {
		unitClass = _unitClass;
		damage = _damage;
		defense = _defense;
		hp = _hp;
		maxHp = _hp;
		speed = _speed;
	}

	/// <summary>
	/// Bitten by the vampire clan: the hero becomes a vampire where it stands.
	/// </summary>
	void TurnVampire() {
		if (hp <= 0) return;
		hp = 0;

		gameMode.CreateEffect(CGameMode.enumEffect.turn, transform.position);
		Instantiate(Resources.Load("Prefabs/EnemyGroup/VampireClan/Vampire"), transform.position, Quaternion.identity);
		Destroy(gameObject);
	}
}

using UnityEngine;

/// <summary>
/// What heroes (CPlayer) and monsters (CMonster) share. A fighter walks toward the other side,
/// stops at the nearest enemy within reach, measured along x, and hits it once a second; a healer
/// heals the most wounded friend within 2 instead while there is one. Every timer runs on
/// Time.deltaTime, so all stands still while the game is paused.
/// </summary>
public abstract class CFighter : MonoBehaviour {
	public enumUnit unitClass = enumUnit.Normal;
	public CGameMode.enumEffect hitEffect = CGameMode.enumEffect.blood;
	public GameObject bulletPrefab;
	public decimal damage;
	public decimal defense;
	public decimal hp;
	public decimal maxHp;
	public float speed = 1.0f;
	protected CGameMode gameMode;
	private float attackTime = 0.0f;

	protected abstract string EnemyTag();

	/// <summary>
	/// 1 for walking right, -1 for walking left.
	/// </summary>
	protected abstract float Direction();

	protected virtual void Start () {
		GameObject gameModeObj = GameObject.Find("GameMode");
		if (gameModeObj) gameMode = gameModeObj.GetComponent<CGameMode>();
	}

	protected virtual void Update () {
		attackTime -= Time.deltaTime;

		if (unitClass == enumUnit.Healer) {
			CFighter wounded = FindWounded();
			if (wounded) {
				if (attackTime <= 0.0f) {
					attackTime = 1.0f;
					wounded.hp = System.Math.Min(wounded.maxHp, wounded.hp + damage);
					gameMode.CreateEffect(CGameMode.enumEffect.heal, transform.position);
					gameMode.CreateEffect(CGameMode.enumEffect.healtarget, wounded.transform.position);
				}
				return;
			}
		}

		GameObject target = FindTarget();
		if (target == null) {
			transform.position += new Vector3(Direction() * speed * Time.deltaTime, 0, 0);
			return;
		}

		if (attackTime <= 0.0f) {
			attackTime = 1.0f;
			Attack(target);
		}
	}

	protected float Reach() {
		if (unitClass == enumUnit.BulletFire) return 4.0f;
		if (unitClass == enumUnit.SpearMan) return 1.2f;
		return 0.6f;
	}

	protected float Distance(GameObject obj) {
		return Mathf.Abs(obj.transform.position.x - transform.position.x);
	}

	protected virtual GameObject FindTarget() {
		GameObject target = null;
		float nearest = Reach();
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag(EnemyTag())) {
			if (Distance(obj) <= nearest) {
				nearest = Distance(obj);
				target = obj;
			}
		}
		return target;
	}

	CFighter FindWounded() {
		CFighter wounded = null;
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag(gameObject.tag)) {
			CFighter friend = obj.GetComponent<CFighter>();
			if (friend == null || friend.hp <= 0 || friend.hp >= friend.maxHp || Distance(obj) > 2.0f) continue;
			if (wounded == null || friend.maxHp - friend.hp > wounded.maxHp - wounded.hp) wounded = friend;
		}
		return wounded;
	}

	void Attack(GameObject target) {
		if (unitClass == enumUnit.BulletFire) {
			GameObject bullet = Instantiate(bulletPrefab, transform.position, Quaternion.identity) as GameObject;
			bullet.GetComponent<CBullet>().Init(damage, Direction() > 0);
			return;
		}

		target.SendMessage("SetDamage", damage);
		gameMode.CreateEffect(hitEffect, target.transform.position);
		if (hitEffect == CGameMode.enumEffect.turn) {
			target.SendMessage("TurnVampire");
		}
	}

	/// <summary>
	/// Defense is taken off first; a hit that leaves nothing is a miss.
	/// </summary>
	public void SetDamage(decimal value) {
		if (hp <= 0) return;

		value -= defense;
		if (value <= 0) {
			gameMode.CreateEffect(CGameMode.enumEffect.miss, transform.position);
			return;
		}

		hp -= value;
		if (hp <= 0) {
			Die();
		}
	}

	public void SetDamageByBullet(decimal value) {
		SetDamage(value);
	}

	protected virtual void Die() {
		Destroy(gameObject);
	}
}

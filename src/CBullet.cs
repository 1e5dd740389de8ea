/*
 * Moves a 2D projectile sideways and delivers its damage on first trigger contact. Init must be
 * called after spawning to set the damage, the critical chance and multiplier, and the direction.
 * True sends it right at 15 units per second on the PlayerBullet layer; false sends it left,
 * flipped, on MonsterBullet. Bullets past x = ±10 are destroyed.
 */
using UnityEngine;

public class CBullet : MonoBehaviour {
	decimal damage;
	float criticalRate;
	float criticalDamage;
	CGameMode gameMode;

	// Use this for initialization
	void Start () {
		GameObject gameModeObj = GameObject.Find("GameMode");
		if (gameModeObj) gameMode = gameModeObj.GetComponent<CGameMode>();
	}
	
	// Update is called once per frame
	void Update () {
		if (transform.position.x < -10f || transform.position.x > 10f) Destroy(gameObject);
	}

	public void Init(decimal _damage, bool direction, float cr = 0, float cd = 0)
	{
		damage = _damage;
		criticalDamage = cd;
		criticalRate = cr;
		Rigidbody2D body = GetComponent<Rigidbody2D>();
		if (direction) 
		{
			body.velocity = new Vector2(15f,0f);
			gameObject.layer = LayerMask.NameToLayer("PlayerBullet");
			gameObject.tag = "PlayerBullet";
			gameObject.transform.localScale = new Vector3(3f,3f,1f);
		}
		else 
		{
			body.velocity = new Vector2(-15f,0f);
			gameObject.layer = LayerMask.NameToLayer("MonsterBullet");
			gameObject.tag = "MonsterBullet";
			gameObject.transform.localScale = new Vector3(-3f,3f,1f);
		}
	}

	void  SetDamage( decimal  value  ){
		
	}

	public void OnTriggerEnter2D(Collider2D coll)
	{
		// criticalRate is a chance from 0 to 1 tested against Random.value; a hit multiplies the
		// damage, so 10 damage with cd = 2 becomes 20.
		if (criticalRate > 0 && Random.value < criticalRate)
		{
			damage *= (decimal)criticalDamage;
			gameMode.CreateEffect(CGameMode.enumEffect.criticalhit, coll.gameObject.transform.position);
		}
		// The target gets the damage through a SetDamageByBullet message, and the bullet is then
		// destroyed, so each bullet hits once.
		coll.gameObject.SendMessage ("SetDamageByBullet", damage);
		Destroy (gameObject);
	}
}

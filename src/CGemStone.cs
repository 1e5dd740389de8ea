using UnityEngine;

public class CGemStone : MonoBehaviour {
	//HP
	private decimal	hp;
	private decimal maxHp;

	void Start () {
		hp			= (decimal)50.0f;
		decimal wv = (decimal) CCommon.curWave;
		// The gem's HP is 50 times the wave it spawns on, so wave 10 gives 500.
		hp *= wv;
		maxHp = hp;
	}
	
	void Update () {

	}

	void SetDamage(decimal value) {
		hp	-= value;
		//HP가 0이하가 되면 게임오버
		if (hp <= (decimal)0.0f) {
			Destroy(this.gameObject);
			GameObject obj = GameObject.Find("GameMode");
			obj.SendMessage("GameOver");

			obj = Instantiate(Resources.Load("Prefabs/GenStone_ruins"), transform.position, Quaternion.identity) as GameObject;
			Destroy(obj, 2.1f);
		}
	}
	
	void SetDamageByBullet(decimal value) 
	{
		// Bullets do half damage to the gem.
		value /= (decimal)2.0f;
		SetDamage(value);
	}
	
	public void OnTriggerEnter2D(Collider2D coll) {
		// Anything touching the gem gets a zero-damage SetDamage message.
		decimal val = 0;
		coll.gameObject.SendMessage("SetDamage", val);
	}
	
	
	void TurnVampire() {
		
	}
}

/*
 * Keeps the defended gem's HP at 50 times the wave when it spawns. Bullets deal half damage, and
 * at zero HP the gem destroys itself, ends the game and leaves ruins for 2.1 s.
 */
using UnityEngine;

public class CGemStone : MonoBehaviour {
	//HP
	private decimal	hp;
	private decimal maxHp;

	void Start () {
		hp			= 50;
		hp *= CCommon.curWave;
		maxHp = hp;
	}
	
	void Update () {

	}

	void SetDamage(decimal value) {
		hp	-= value;
		//HP가 0이하가 되면 게임오버
		if (hp <= 0) {
			Destroy(this.gameObject);
			GameObject obj = GameObject.Find("GameMode");
			obj.SendMessage("GameOver");

			obj = Instantiate(Resources.Load("Prefabs/GenStone_ruins"), transform.position, Quaternion.identity) as GameObject;
			Destroy(obj, 2.1f);
		}
	}
	
	void SetDamageByBullet(decimal value) 
	{
		value /= 2;
		SetDamage(value);
	}
	
	/// <summary>
	/// Anything entering its trigger gets SetDamage with zero.
	/// </summary>
	public void OnTriggerEnter2D(Collider2D coll) {
		coll.gameObject.SendMessage("SetDamage", 0m);
	}
	
	
	void TurnVampire() {
		
	}
}

using UnityEngine;

/// <summary>
/// The gate the monsters come out of, the gem's twin: destroying it clears the wave.
/// </summary>
public class CSummonGate : MonoBehaviour {
	private decimal hp;

	void Start () {
		hp = (decimal)50.0f * (decimal)CCommon.curWave;
	}

	void SetDamage(decimal value) {
		hp -= value;
		if (hp <= (decimal)0.0f) {
			Destroy(this.gameObject);
			GameObject obj = GameObject.Find("GameMode");
			obj.SendMessage("ClearWave");
		}
	}

	void SetDamageByBullet(decimal value) {
		SetDamage(value);
	}
}

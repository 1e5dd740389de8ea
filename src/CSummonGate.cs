using UnityEngine;

/// <summary>
/// The gate the monsters come out of, the gem's twin: destroying it clears the wave.
/// </summary>
public class CSummonGate : MonoBehaviour {
	// Set as the gate is made, so that a hit in its first frame only lowers it.
	private decimal hp = 50m * CCommon.curWave;

	void SetDamage(decimal value) {
		hp -= value;
		if (hp <= 0) {
			Destroy(this.gameObject);
			GameObject obj = GameObject.Find("GameMode");
			obj.SendMessage("ClearWave");
		}
	}

	void SetDamageByBullet(decimal value) {
		SetDamage(value);
	}

	void Frozen(decimal value) {

	}

	void Tornado(decimal value) {

	}
}

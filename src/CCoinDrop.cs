/*
 * Animates a dropped coin or ticket and credits it to CCommon. Start gives it a random upward
 * speed and sideways drift and schedules Get after 5 to 6 seconds. Unless the game is paused,
 * Update moves it each frame under a simple gravity, clamps it to the floor at y = 0.3, and
 * collects it early when the pointer comes close. Get adds the amount set by SetGold to curGold,
 * or its truncated value to curTicket with a save, plays a sound and destroys the object.
 */
using UnityEngine;

public class CCoinDrop : MonoBehaviour {
	public enum enumCoinType {small,big,ticket};
	public enumCoinType type = enumCoinType.small;
	float initForce = 0.2f;
	float curForce;
	float deltaX;
	decimal gold;
	Vector3 position;

	GameObject uiObject;
	// Use this for initialization
	void Start () {
		// The start speed is 0.75 to 0.95 of initForce; with 0.2 it falls between 0.15 and 0.19.
		curForce = initForce * 0.75f + initForce * (Random.value / 5);
		position = transform.position;
		deltaX = Random.Range(-2f,2f);
		uiObject = GameObject.Find ("UI Root");
		Invoke ("Get", 5f + Random.value);

		if (type == enumCoinType.ticket)
		{
			GameObject soundObj = (GameObject)Instantiate(Resources.Load( "Sound/sfxPrefab_dropTicket"), transform.position, Quaternion.identity);
			Destroy( soundObj, 0.5f );		
		}

	}

	public void SetGold(decimal value)
	{
		gold = value;
	}


	void Get()
	{
		if (type == enumCoinType.ticket)
		{
			CCommon.curTicket += (int)gold;
			CCommon.Save();
			GameObject soundObj = (GameObject)Instantiate(Resources.Load( "Sound/sfxPrefab_getTicket"), transform.position, Quaternion.identity);
			Destroy( soundObj, 0.5f );
		}
		else
		{
			CCommon.curGold += gold;
			GameObject soundObj = (GameObject)Instantiate(Resources.Load( "Sound/sfxPrefab_getGold"), transform.position, Quaternion.identity);
			Destroy( soundObj, 0.5f );
		}
		Destroy (gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		if (CCommon.isPaused) return;
		position.x += deltaX * Time.smoothDeltaTime;

		// Vertical speed is added to y once per frame and lowered by elapsed time each frame.
		position.y += curForce;
		curForce -= Time.deltaTime;
		if (position.y < 0.3f)
		{
			// A small coin bounces back with half its last launch speed: 0.2, 0.1, 0.05, 0.025,
			// 0.0125, then 0.00625, which is below 0.01, so its drift stops on the fifth landing.
			// Other coin types stop on their first landing.
			if (type == enumCoinType.small)
			{
				initForce /= 2;
				if (initForce < 0.01f) deltaX = 0;
				curForce = initForce;
			}
			else
			{
				curForce = 0;
				deltaX = 0;
			}
			position.y = 0.3f;
		}
		transform.position = position;
		Vector3 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		wp.z = position.z;
		// The squared distance limit of 0.3 means the pointer must be within about 0.55 world
		// units.
		if (Vector3.SqrMagnitude( position - wp ) < 0.3f) Get();
	}
}

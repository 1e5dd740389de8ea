/*
 * Help window that removes its whole GameObject when its close button calls OnCloseBtn.
 */
using UnityEngine;

public class CHelpUI : MonoBehaviour {
	void Start () {
	
	}
	

	void Update () {
	
	}


	public void OnCloseBtn() {
		Destroy(gameObject);
	}
}

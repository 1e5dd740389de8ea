/*
 * Shows the wave banner text, formatting the given number as, for example, WAVE 7.
 */
using UnityEngine;

public class CNewWaveEft : MonoBehaviour {
    public UILabel wave;
	void Start () {
	
	}
	

	void Update () {
	
	}


    public void SetText(int _wave) {
        wave.text = "WAVE " + _wave;
    }
}

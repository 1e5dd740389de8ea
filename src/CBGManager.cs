using UnityEngine;

public class CBGManager : MonoBehaviour {
	private GameObject curBG = null;
	// Use this for initialization
	void Start () {
		SetBG ();

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void SetBG()
	{
		// Removes the previous background before adding another, so only one exists.
		if (curBG!=null)
		{
			Destroy(curBG);
		}
		string[] bgName = {"Prefabs/Bg/bg_1","Prefabs/Bg/bg_2"};

		// The integer Random.Range excludes its maximum, so either entry can be picked.
		curBG = (GameObject)Instantiate(Resources.Load( bgName[Random.Range(0,bgName.Length)] ));
	}
}

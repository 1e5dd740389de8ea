/*
 * Keeps one active screen. SetUI destroys the previous UI instance, instantiates the prefab
 * matching the requested UiMode, and parents it at the origin with unit scale under this object's
 * child named Camera.
 */
using UnityEngine;

public class CUiManager : MonoBehaviour {
    public GameObject WarningUI = null;
    public GameObject TitleUI = null;
    public GameObject GameUI = null;
    public GameObject ResultUI = null;

    private GameObject UiObject = null;
	
    void Start() {

    }
	
	void Update () {
	
	}
    public void SetUI(UiMode _mode)
    {
        if(UiObject != null)
        {
            // Destroy takes effect at the end of the frame, so the old and new screens coexist
            // until then.
            Destroy(UiObject);
        }

        if(_mode == UiMode.UM_WARNING)
        {
            UiObject = (GameObject)Instantiate(WarningUI);
        }

        if(_mode == UiMode.UM_TITLE)
        {
            UiObject = (GameObject)Instantiate(TitleUI);
        }

        if (_mode == UiMode.UM_GAME)
        {
            UiObject = (GameObject)Instantiate(GameUI);
        }

        if (_mode == UiMode.UM_RESULT)
        {
            UiObject = (GameObject)Instantiate(this.ResultUI);
        }

        // Requires a child transform named Camera under this object.
        GameObject target = this.transform.FindChild("Camera").gameObject;
        UiObject.transform.parent = target.transform;
        UiObject.transform.localPosition = new Vector3(0, 0, 0);
        UiObject.transform.localScale = new Vector3(1, 1, 1);
    }
}

using UnityEngine;

public class CModeControl : MonoBehaviour {
	public static GameObject loadingObj;
	public GameObject loading;
	private CModeObject curMode;

	void Start () {
		loadingObj = loading;

		if (Application.systemLanguage == SystemLanguage.Korean) {
			CCommon.language = enumLanguage.korean;
		}

		CDataBase.Init();
		CCommon.SetDefault();
		CCommon.Load();

		if (Application.platform == RuntimePlatform.Android) {
			new AndroidIAPManager().Init();
		}

		Set("TitleMode");
	}

	/// <summary>
	/// Closes and hides the current mode, then shows the child of that name and starts it.
	/// </summary>
	public void Set(string mode) {
		if (curMode != null) {
			curMode.Close();
			curMode.gameObject.SetActive(false);
		}

		GameObject modeObj = transform.FindChild(mode).gameObject;
		modeObj.SetActive(true);
		curMode = modeObj.GetComponent<CModeObject>();
		curMode.Init();
	}

	public void Pause(bool isPause) {
		if (curMode != null) {
			curMode.Pause(isPause);
		}
	}
}

using UnityEngine;

public class CTitleMode : CModeObject {
	public CUiManager uiManager;

	/// <summary>
	/// The warning comes first on the first run only; CWarning moves on to the title itself.
	/// </summary>
	public override void Init() {
		if (CCommon.isFirstRun) {
			CCommon.isFirstRun = false;
			uiManager.SetUI(UiMode.UM_WARNING);
		}
		else {
			uiManager.SetUI(UiMode.UM_TITLE);
		}
	}
}

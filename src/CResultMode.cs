/*
 * Switches the UI to the result screen when the result mode starts.
 */
using UnityEngine;

public class CResultMode : CModeObject {
	public CUiManager uiManager;

	public override void Init() {
		uiManager.SetUI(UiMode.UM_RESULT);
	}
}

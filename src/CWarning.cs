/*
 * Startup warning screen that sets localized text, then leaves for the title screen after about 3
 * seconds or on touch. Outside Android it switches directly. On Android it requests an ad, and
 * Update switches to the title and shows the ad once admob.LoadorFail() returns true.
 */
using UnityEngine;

public class CWarning : MonoBehaviour
{
    private CUiManager uiManager;
    public UILabel warningTxt;
    private string txt;

    private float warningTime = 3.0f;

    void Start()
    { 
        // Requires an object named UI Root carrying CUiManager.
        uiManager = GameObject.Find("UI Root").GetComponent<CUiManager>();

        txt = "Warning!\n\nIf you delete this game,\nsave data DELETE too!\n\nDo not delete or modify this game\n";

        if (CCommon.language == enumLanguage.korean) {
            txt = "주의!\n\n게임 삭제 시\n저장 데이타가 삭제되니,\n\n게임 삭제 또는\n기기를 변경하지 말아주세요";
        }
       
        SetWarningTxt(txt);
    }

   void Update()
    {
        // Once time runs out, OnTouchScreen is called again every frame until the screen is
        // replaced.
        if (warningTime < 0f)
        {
            OnTouchScreen();
        }

        warningTime -= Time.smoothDeltaTime;

        CADManager admob = CADManager.GetInstance();
        if (admob.LoadorFail()) {
            uiManager.SetUI(UiMode.UM_TITLE);
            admob.Show();
        }
    }

    public void OnTouchScreen()
    {
        if (Application.platform != RuntimePlatform.Android) {
            uiManager.SetUI(UiMode.UM_TITLE);
            return;
        }

        CADManager admob = CADManager.GetInstance();
        admob.SetCmdShow();
    }

   private void SetWarningTxt(string _txt)
    {
        warningTxt.text = _txt;
    }
}

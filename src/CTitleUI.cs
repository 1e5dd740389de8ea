/*
 * Builds and runs the title screen. Start shows the logo for the current language, sizes the stage
 * scroll panel to the screen's aspect ratio, fills the grid with start buttons for reachable waves
 * and shifts the grid toward the highest one. Update advances a notice banner carousel built from
 * CNoticeManager textures. On Android, it also turns the back key into an ad request followed by a
 * quit confirmation. AddNoticeItem and UpdateNotice share the carousel state held in the notice
 * fields.
 */
using UnityEngine;
using System.Collections.Generic;
using UnionAssets.FLE;

public class CTitleUI : MonoBehaviour
{
	public GameObject logoEn;
	public GameObject logoKo;
	public GameObject startBtnPrefab;
	public UIPanel scrollPanel;
	public GameObject uiGrid;
	public GameObject nanooBtn;

	public GameObject noticeArea;
	public GameObject noticeItemPrefab;

	private Vector2 screenSize;
	/// <summary>
	/// Seconds left before the carousel moves to the next notice.
	/// </summary>
	private float noticeWaitTime = 0f;

	private List<GameObject> noticeList = new List<GameObject>();
    private int noticeIdx = 0;
    private float noticeMoveXPos;
    /// <summary>
    /// True while the carousel is sliding toward noticeIdx; the wait timer only counts down while
    /// this is false.
    /// </summary>
    private bool isChange;

	void Start()
	{
        if (CCommon.language == enumLanguage.korean) {
            logoKo.SetActive(true);
            logoEn.SetActive(false);
            nanooBtn.SetActive(false);
        }
        else {
            logoKo.SetActive(false);
            logoEn.SetActive(true);
            nanooBtn.SetActive(false);
        }

		noticeWaitTime = 0f;
        isChange = false;

        screenSize = new Vector2(Screen.width, Screen.height);
        float ratio = screenSize.x / screenSize.y;
        float sizeX = 1080f;
        float sizeY = 300f;

        // Panel width follows the aspect ratio; for example, 1920x1080 gives about 1.78 and a
        // width of 1280. Ratios from 1.4 to 1.55, and exactly 1.55, 1.66 or 1.77, keep the 1080
        // default.
        if (ratio < 1.4f) {
            sizeX = 960f;
        }
        else if (ratio > 1.55f && ratio < 1.66f) {
            sizeX = 1152f;
        }
        else if (ratio > 1.66f && ratio < 1.77f) {
            sizeX = 1200f;
        }
        else if (ratio > 1.77f) {
            sizeX = 1280f;
        }

        scrollPanel.SetRect(0f, 0f, sizeX, sizeY);

        // One button per waveGab block up to maxWave, starting at waves 1, waveGab+1 and so on.
        // For example, maxWave 25 with waveGab 10 gives 24/10+1 = 3 buttons for waves 1, 11 and
        // 21, and the check below adds one for 25.
        int btnNum = (CCommon.maxWave - 1) / CCommon.waveGab + 1;
        for(int i = 0; i < btnNum; i++) {
            AddStartBtn(CCommon.waveGab * i + 1);
        }

        // The extra button for the highest wave is added unless maxWave is the first wave of a
        // waveGab block, which already has its button.
        if (CCommon.maxWave % CCommon.waveGab != 1) {
            AddStartBtn(CCommon.maxWave);
        }

        Vector3 movePos = uiGrid.transform.localPosition;
        // The grid shifts left 350 units per whole block; with maxWave 25 and waveGab 10 it moves
        // to -700.
        movePos.x = -350 * (CCommon.maxWave / CCommon.waveGab);
        uiGrid.transform.localPosition = movePos;

        // BG setting
        GameObject bgManager = GameObject.Find("BGManager");
        if(bgManager) {
            bgManager.SendMessage("SetBG");
        }

        // WebNotice setting
        GameObject webNotice = GameObject.Find("WebNotice");
        if(webNotice) {
            webNotice.SendMessage("Show", true);
        }
    }

	void Update()
	{
        UpdateNotice();

        CADManager admob = CADManager.GetInstance();
        // Back on Android only requests the ad here. The ad is shown and the quit dialog created
        // in whichever frame admob.LoadorFail() returns true.
        if (Input.GetKeyUp(KeyCode.Escape) && Application.platform == RuntimePlatform.Android) {
            admob.SetCmdShow();
		}

        if (admob.LoadorFail()) {
            admob.Show();

            AndroidDialog dlg;

            if (Application.systemLanguage == SystemLanguage.Korean) {
                dlg = AndroidDialog.Create("Quit?", "정말 종료하시겠습니까?");
            } else {
                dlg = AndroidDialog.Create("Quit?", "Are you sure?");
            }

            // OnDialogClose removes this listener again, so each dialog calls it once.
            dlg.addEventListener("complete", OnDialogClose);
        }
    }

    private void OnDialogClose(CEvent e) {
        ((AndroidDialog)e.dispatcher).removeEventListener("complete", OnDialogClose);

        // e.data carries the result as a boxed int, hence the double cast. Only YES saves and
        // quits.
        switch ((AndroidDialogResult)(int)e.data) {
            case AndroidDialogResult.YES:
                CCommon.Save();
                Application.Quit();
                break;
            case AndroidDialogResult.NO:
                break;
        }
    }

    public void AddStartBtn(int _stage) {
        GameObject startBtn = Instantiate(startBtnPrefab) as GameObject;
        startBtn.transform.parent = uiGrid.transform;
        startBtn.transform.localPosition = new Vector3(0, 0, 0);
        startBtn.transform.localScale = new Vector3(1, 1, 1);

        startBtn.GetComponent<CStartBtn>().SetStage(_stage);
        // The grid is laid out again after every added button.
        uiGrid.GetComponent<UIGrid>().Reposition();
    }

    public void AddNoticeItem(Sprite _img) {
        GameObject noticeItem = Instantiate(noticeItemPrefab) as GameObject;
        // The image goes on a child named spr, so the prefab must contain one.
        noticeItem.transform.FindChild("spr").GetComponent<UI2DSprite>().sprite2D = _img;
        noticeItem.transform.parent = noticeArea.transform;
        noticeItem.transform.localPosition = new Vector3(0, 0, 0);
        noticeItem.transform.localScale = new Vector3(1, 1, 1);

        noticeList.Add(noticeItem);

        isChange = false;

        for(int i = 0; i < noticeList.Count; i ++) {
            // All items stay stacked at the origin until the first slide lays them out 360 units
            // apart.
            noticeList[i].transform.localPosition = new Vector3(0f, 0f, 0f);
        }
    }

    public void UpdateNotice() {
        // Items are built only while the list is empty and CNoticeManager.loadingProcess is 0. The
        // start index is random, and since it is incremented before the first slide, that slide
        // targets the item after it.
        if(noticeList.Count == 0) {
            if (CNoticeManager.loadingProcess == 0) {
                noticeIdx = Random.Range(0, CNoticeManager.texList.Count);

                for(int i = 0; i < CNoticeManager.texList.Count; i ++) {
                    Texture2D tex = CNoticeManager.texList[i];

                    AddNoticeItem(Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f)));
                }
            }
        }

        // With zero or one notice there is nothing to rotate, so nothing moves.
        if (noticeList.Count <= 1)
            return;

        if (!isChange) {
            // The first call, with the wait at 0, picks the next index and starts a slide at once.
            // After that, each slide waits 5 seconds.
            if (noticeWaitTime <= 0f) {
                noticeWaitTime = 5f;
                isChange = true;

                noticeIdx++;
                if (noticeIdx >= noticeList.Count) {
                    noticeIdx = 0;
                }
            }
            else {
                noticeWaitTime -= Time.smoothDeltaTime;
            }
        }
        else {
            // Each frame covers 10% of the remaining distance and snaps once within 2 units. From
            // 0 toward -360, for example, the first frame reaches -36.
            float targetMovePos = -360f * noticeIdx;

            noticeMoveXPos += (targetMovePos - noticeMoveXPos) * 0.1f;

            if (Mathf.Abs(noticeMoveXPos - targetMovePos) < 2f) {
                noticeMoveXPos = targetMovePos;
                isChange = false;
            }

            // Item i sits at noticeMoveXPos + 360*i, so the target -360*noticeIdx brings item
            // noticeIdx to x 0. Wrapping to index 0 slides the row back.
            float tempTargetPos = noticeMoveXPos;
            for (int i = 0; i < noticeList.Count; i++) {
                noticeList[i].transform.localPosition = new Vector3(tempTargetPos, 0f, 0f);
                tempTargetPos += 360f;
            }
        }
    }

	public void OnMoreGameBtn()
	{
		// The link opened is chosen per platform, with a fallback for all others.
		if (Application.platform == RuntimePlatform.Android)
		{
			Application.OpenURL("http://www.zalraria.example/applink/app_android.php?name=getmonster");
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Application.OpenURL("http://www.zalraria.example/applink/app_ios.php?name=getmonster");
		}
		else
		{
			Application.OpenURL("http://www.zalraria.example");
		}
	}

	public void OnHelpBtn()
	{
		Debug.Log ("helpWnd");

		GameObject helpPanel;

        // The help prefab is loaded per language and parented to this UI at the origin with unit
        // scale.
        if (CCommon.language == enumLanguage.korean) { 
		    helpPanel = Instantiate (Resources.Load ("UI/Prefabs/HelpUI_Ko")) as GameObject;
        }
        else {
            helpPanel = Instantiate (Resources.Load ("UI/Prefabs/HelpUI_En")) as GameObject;
        }

		helpPanel.transform.parent = gameObject.transform;
		helpPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
		helpPanel.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public void OnDaltaTiaNoticeBtn() {
        Debug.Log("DaltaTia Notice");
    }

	public void OnNanoosoBtn()
	{
		Debug.Log ("Open Nanooso");
		Application.OpenURL("https://game.nanoo.so/getmon");
	}

	public void OnMoreGameDaltaTia()
	{
		Debug.Log ("Open MoreGame DaltaTia");
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=DaltaTia");
	}

	public void OnFacebookDaltaTia()
	{
		Debug.Log ("Open Facebook DaltaTia");
		Application.OpenURL ("https://www.facebook.com/TorviLix");
	}
}

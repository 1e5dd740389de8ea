/*
 * Runs the in-game HUD: it lays out the unit, upgrade, skill, shop and artifact panels for the
 * screen's aspect ratio, builds their slots from CCommon data, then redraws every label, gauge,
 * badge and button state from CCommon's static fields every 0.05 seconds. Button handlers spend or
 * grant gold, tickets or levels in CCommon, then usually call CCommon.Calc and/or CCommon.Save.
 * Pause, return-to-title, wave end and ticket or gold purchases go out through SendMessage to
 * scene objects named "ModeControl" and "GameMode". Rewarded ads and store purchases go through
 * the Unity Ads API and the platform purchase managers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CGameUI : MonoBehaviour
{

	public UILabel curWave;

    public UILabel curTicket;
    public UILabel curGold;
    public UILabel curMeat;
    public UILabel maxMeat;
    public UISlider meatCoolTimeGauge;
    public GameObject unitSlotPrefab;
    public UIPanel unitScrollPanel;
    public GameObject unitUiGrid;
   
	// update upgrade
	public UIPanel upgScrollPanel;
	public GameObject upgUiGrid;
	/// <summary>
	/// Fixed order used by UpdateUI: slot 0 shows the food-grow upgrade, slot 1 the food-max
	/// upgrade and slot 2 the gold-get upgrade.
	/// </summary>
	public GameObject[] upgBtnListSlot = new GameObject[3];

	// skill
	public UIPanel skillScrollPanel;
	public GameObject skillUiGrid;
	public GameObject[] skillBtnListSlot = new GameObject[3];

	/// <summary>
	/// One instantiated slot per CCommon.unitList entry, in the same order, so UpdateUI can pair
	/// slot i with unit i.
	/// </summary>
	List<GameObject> unitSlotList = new List<GameObject>();


	// shop
	public UIPanel shopScrollPanel;
	public GameObject shopUiGrid;

	// artifact
	public GameObject artifactItemPrefab;
	public UIPanel artifactScrollPanel;
    public GameObject artifactUiGrid;
    public UILabel artifactPrice;
    public UIButton artifactBuyBtn;
    public UILabel artifactOffSaleLeftTime;


    /// <summary>
    /// Tickets charged for the next random artifact; set by UpdateArtifactList and read by UpdateUI
    /// and OnRandomArtifact.
    /// </summary>
    int artifactTicketNeed;
    /// <summary>
    /// Sum of the levels of all owned artifacts, rebuilt from zero on each UpdateArtifactList.
    /// </summary>
    int totalArtifactLevel;
    /// <summary>
    /// When true, UpdateArtifactList halves the artifact price with integer division.
    /// </summary>
    bool artifact50Off;

    /// <summary>
    /// Parallel to CCommon.artifactList: entry i displays owned artifact i, so a slot must be added
    /// whenever an artifact is added.
    /// </summary>
    List<CArtifactItem> artifactList = new List<CArtifactItem>();

    public GameObject getArtifactBtn;

    public UIToggle autoUseTicketBtn;

    public UILabel[] iapPrice = new UILabel[6];
    public UIButton buyTicketBtn;
    public UIButton buyTicket10Btn;
    public UIButton viewAdBtn;
    public UISlider viewAdGauge;

    public GameObject pausePanel;

    public GameObject helpCreateUnit;
    public GameObject helpUpgUnit;

    public UILabel helpCreateUnitTxt;
    public UILabel helpUpgUnitTxt;


    public GameObject unitNewSpr;
    public GameObject upgNewSpr;
    public GameObject artifactNewSpr;
    public GameObject skillNewSpr;

    /// <summary>
    /// Last artifact drawn by PickRandomArtifact, kept so OnRandomArtifact can show its name and
    /// icon in the pickup effect.
    /// </summary>
    CArtifactData recentArtifact;

    Sprite[] heroSprSheet;
    Sprite[] artifactIconSheet;

    Vector2 screenSize;

    public GameObject buyFoodBtn;
    public GameObject resetSkillCoolBtn;

    public GameObject speedDefaultBtn;
    public GameObject speedDoubleBtn;

    public GameObject eftGetArtifact;



	// Use this for initialization
	void Start ()
	{
        // Restores the saved game speed and shows the matching speed button before anything else
        // runs.
        if (CCommon.isDoubleSpeed) {
            Time.timeScale = 2.0f;
            speedDefaultBtn.SetActive(false);
            speedDoubleBtn.SetActive(true);
        }
        else {
            Time.timeScale = 1.0f;
            speedDefaultBtn.SetActive(true);
            speedDoubleBtn.SetActive(false);
        }
        
        screenSize = new Vector2(Screen.width, Screen.height);
        // Width divided by height, e.g. 1920x1080 gives about 1.78 and 1024x768 about 1.33.
        float rate = screenSize.x/screenSize.y; 

        float width = 1080.0f;
        float height = 300.0f;

        Vector3 unitGridPos = unitUiGrid.transform.localPosition;

        Vector3 artifactGridPos = artifactUiGrid.transform.localPosition;
        Debug.Log("artifactGridPos " + artifactGridPos);

        // Defaults for the 1080 width; each grid x is half the panel width minus 80 on the
        // negative side (-540 + 80 = -460), and the artifact grid sits 190 further right (-270).
        unitGridPos.x = -460.0f;
        artifactGridPos.x = -270.0f;

        // Picks a panel width per ratio band: below 1.4 gets 960, 1.55-1.66 gets 1152, 1.66-1.7
        // gets 1200, above 1.7 gets 1280; ratios from 1.4 to 1.55 keep 1080. A 16:9 screen (1.78)
        // thus gets width 1280 and unit grid x -640 + 80 = -560.
        if (rate < 1.4f) {
            width = 960.0f;
            unitGridPos.x = -400.0f;
            artifactGridPos.x = -210.0f;
        }
        else if (rate > 1.55f && rate < 1.66f) {
            width = 1152.0f;
            unitGridPos.x = -496.0f;
            artifactGridPos.x = -306.0f;
        }
        else if (rate > 1.66f && rate < 1.7f) {
            width = 1200.0f;
            unitGridPos.x = -520.0f;
            artifactGridPos.x = -330.0f;
        }
        else if (rate > 1.7f) {
            width = 1280.0f;
            unitGridPos.x = -560.0f;
            artifactGridPos.x = -370.0f;
        }

        unitScrollPanel.SetRect(0.0f, 0.0f, width, height);
        upgScrollPanel.SetRect(0.0f, 0.0f, width, height);
        skillScrollPanel.SetRect(0.0f, 0.0f, width, height);
        shopScrollPanel.SetRect(0.0f, 0.0f, width, height);
        // The artifact panel is inset by 80 on its left and narrowed by 160.
        artifactScrollPanel.SetRect(80.0f, 0.0f, width - 160, height);

        unitUiGrid.transform.localPosition = unitGridPos;
        // The skill, upgrade and shop grids share the unit grid's x so all tabs line up.
        skillUiGrid.transform.localPosition = unitGridPos;
        upgUiGrid.transform.localPosition = unitGridPos;
        shopUiGrid.transform.localPosition = unitGridPos;
        artifactUiGrid.transform.localPosition = artifactGridPos;


        // All four "new" badges start hidden; UpdateUI then turns them on from
        // CCommon.availableFlag.
        ShowHideNewUnit(false);
        ShowHideNewUpg(false);
        ShowHideNewSkill(false);
        ShowHideNewArtifact(false);

        heroSprSheet = Resources.LoadAll<Sprite>("oryx_16bit_fantasy_creatures_trans");

		for (int i = 0; i < CCommon.unitList.Count; i++) {
            GameObject unitItem = (GameObject)Instantiate(unitSlotPrefab);
			unitItem.transform.parent = unitUiGrid.transform;
			unitItem.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			unitItem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			CUnitBtn temp = unitItem.GetComponent<CUnitBtn>();
			if (temp) {
                
                // Sprite indices into the loaded sheet, chosen by slot position i.
                int[] iconIdx = { 0, 2, 128, 126, 4, 51 };
				// SetData fills the slot once with its icon and current stats; later refreshes go
				// through UpdateData in UpdateUI.
				temp.SetData (heroSprSheet[iconIdx[i]],
				              CCommon.unitList [i].level,
				              CCommon.unitList [i].food,
				              CCommon.unitList [i].damage,
				              CCommon.unitList [i].defense,
				              CCommon.unitList [i].price,
                              i);
			}
			unitSlotList.Add (unitItem);
			// Repositions the grid after each slot is added so the new slot takes its place in the
			// layout.
			unitUiGrid.GetComponent<UIGrid> ().Reposition ();

            if (i == 0) {
                // Both help overlays are re-parented under the first unit slot, so they follow
                // that slot's position in the grid.
                helpCreateUnit.transform.parent = unitItem.transform;
                helpUpgUnit.transform.parent = unitItem.transform;
            }
		}

        artifactIconSheet = Resources.LoadAll<Sprite>("artifact_icon");

		// Needs artifactIconSheet, so it must run after the sheet is loaded.
		MakeArtifactList ();

        for (int i = 0; i < upgBtnListSlot.Length; i++) {
            CUpgradeBtn temp = upgBtnListSlot[i].GetComponent<CUpgradeBtn>();
            if (temp) {
                // Placeholder values only; UpdateUI overwrites every upgrade slot on its first
                // run.
                temp.SetData(1, new System.Decimal(1));
            }
        }

        if (CCommon.autoUseTicket) {
            // Sets the toggle's initial state from the saved flag; OnAutoUseTicketToggleBtn keeps
            // the flag in step afterwards.
            autoUseTicketBtn.startsActive = true;
        }
        else {
            autoUseTicketBtn.startsActive = false;
        }

        ShowHideHelpCreateUnit();
        ShowHideUpgCreateUnit();

        buyFoodBtn.SetActive(false);
        resetSkillCoolBtn.SetActive(false);

        // Repeats UpdateUI every 0.05 seconds; the direct call right after fills the labels at
        // once rather than waiting for the first repeat.
        InvokeRepeating("UpdateUI", 0.0f, 0.05f);
        UpdateUI ();
	}

    public void SetEnableGetArtifactBtn(bool _flag)
    {
        UIButton btn = getArtifactBtn.GetComponent<UIButton>();
        btn.isEnabled = _flag;
    }

    public void SetEnableBuyTicketBtn(bool _flag)
    {
        buyTicketBtn.isEnabled = _flag;
    }

    public void SetEnableBuyTicket10Btn(bool _flag)
    {
        buyTicket10Btn.isEnabled = _flag;
    }

    public void SetEnableViewAdBtn(bool _flag)
    {
        viewAdBtn.isEnabled = _flag;
    }

    void UpdateUI()
	{
        // The badge flags are rebuilt on every refresh: indices 1 and 2 can be set true further
        // down, while 0 and 3 are only cleared in this method.
        CCommon.availableFlag[0] = false;
        CCommon.availableFlag[1] = false;
        CCommon.availableFlag[2] = false;
        CCommon.availableFlag[3] = false;

        curTicket.text = CCommon.curTicket.ToString("#,##0");
        curGold.text = CCommon.curGold.ToString("#,##0");
        curMeat.text = CCommon.curMeat.ToString("#,##0");
        maxMeat.text = CCommon.maxMeat.ToString("#,##0");


        curWave.text = "WAVE " + CCommon.curWave;


		// Relies on unitSlotList and CCommon.unitList having matching order and index.
		for (int i = 0; i < unitSlotList.Count; i++) {
		
			CUnitBtn temp = unitSlotList[i].GetComponent<CUnitBtn>();
			
			if (temp) {
                temp.UpdateData(CCommon.unitList[i].level, 
			                CCommon.unitList[i].food,
			                CCommon.unitList[i].damage, 
			                CCommon.unitList[i].defense,
			                CCommon.unitList[i].price);
			}
		}

        CUpgradeBtn upgBtn = upgBtnListSlot[0].GetComponent<CUpgradeBtn>();
        if (upgBtn) {
            upgBtn.UpdateData(CCommon.foodGrowLevel, CCommon.foodGrowPrice);
            // Once the level reaches its cap, CheckMaxLv is called on the button.
            if (CCommon.foodGrowLevel >= CCommon.maxFoodGrowLevel)
            {
                upgBtn.CheckMaxLv();
            }
        }

        upgBtn = upgBtnListSlot[1].GetComponent<CUpgradeBtn>();
        if (upgBtn) {
            upgBtn.UpdateData(CCommon.foodMaxLevel, CCommon.foodMaxPrice);
        }

        if (CCommon.foodMaxLevel >= CCommon.maxFoodMaxLevel)
        {
            upgBtn.CheckMaxLv();
        }
        

        upgBtn = upgBtnListSlot[2].GetComponent<CUpgradeBtn>();
        if (upgBtn) {
            upgBtn.UpdateData(CCommon.goldGetLevel, CCommon.goldGetPrice);
            if (CCommon.goldGetLevel >= CCommon.maxGoldGetLevel)
            {
                upgBtn.CheckMaxLv();
            }
        }
		
        // Skill 0's cost grows with the wave reached, and every other skill is shown a flat cost
        // of 15.
        for (int i = 0; i < CCommon.skill.Length; i++) {
            CSkillBtn temp = skillBtnListSlot[i].GetComponent<CSkillBtn>();
            decimal curLevelCost = 15;

            if (i == 0) {
                decimal totalPlayTime = 0;
                decimal playTimeLimit = 2.0m;

                // Adds 2.0 for the first wave and 0.02 more for each later one, then subtracts 1
                // after the 8th wave, subtracts 2 after the 16th and adds 10 after the 102nd. At
                // wave 3 this gives 2.00 + 2.02 + 2.04 = 6.06, so the cost is 303. At wave 8 the
                // sum is 16.56 - 1 = 15.56, so the cost is 778.
                for (int j = 0; j < CCommon.curWave; j++) {
                    totalPlayTime += playTimeLimit;
                    playTimeLimit += 0.02m;

                    if (j == 7) {
                        totalPlayTime -= 1.0m;
                    }
                    if (j == 15) {
                        totalPlayTime -= 2.0m;
                    }
                    if (j == 101) {
                        totalPlayTime += 10.0m;
                    }
                }
                
                curLevelCost = totalPlayTime*50;
            }

            temp.UpdateData(CCommon.skill[i].level,
                curLevelCost,
                CCommon.skill[i].coolTime,
                CCommon.skill[i].coolTimeMax,
                CCommon.skill[i].levelCost);
        }

        // A full meat store shows a full gauge. Otherwise the gauge shows the fraction left of the
        // food timer, e.g. foodTime 3 of maxFoodTime 10 gives 0.7.
        if (CCommon.curMeat == CCommon.maxMeat) {
            UpdateMeatGauge(1.0f);
        }
        else {
            UpdateMeatGauge(1.0f - (CCommon.foodTime / CCommon.maxFoodTime));
        }

        for (int i = 0; i < iapPrice.Length; i++) {
            iapPrice[i].text = CCommon.iapInfoPrice[i];
        }

        // These gold thresholds match the prices deducted in OnBuyTicketBtn (100,000) and
        // OnBuyTicket10Btn (900,000).
        if (CCommon.curGold < 100000) {
            SetEnableBuyTicketBtn(false);
        }
        else {
            SetEnableBuyTicketBtn(true);
        }

        if (CCommon.curGold < 900000) {
            SetEnableBuyTicket10Btn(false);
        }
        else {
            SetEnableBuyTicket10Btn(true);
        }


        // DateTime ticks are 100 ns, so dividing by 10,000, then 1,000, then 60 gives whole
        // minutes since the last ad.
        long ticketLeftTime = (DateTime.Now.Ticks - CCommon.lastADViewTime) / 10000 / 1000 / 60;

        // The ad gauge fills over 60 minutes, e.g. 30 minutes gives 0.5, and stays full from 60
        // on; OnViewAdBtn uses the same 60-minute limit.
        if (ticketLeftTime < 60) {
            viewAdGauge.value = (ticketLeftTime / 60.0f);
        }
        else {
            viewAdGauge.value = 1.0f;
        }

        if (CCommon.curTicket >= artifactTicketNeed)
        {
            getArtifactBtn.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            // Every artifact counts as maxed when the level total equals ten per database entry.
            // The draw button then stays disabled even with enough tickets.
            if (totalArtifactLevel == (CDataBase.artifact.Count * 10))
            {
                SetEnableGetArtifactBtn(false);
                CCommon.availableFlag[2] = false;
            }
            else
            {
                SetEnableGetArtifactBtn(true);
                //아티팩트 뽑을때 네비게이션 메뉴 뱃지 표시
                CCommon.availableFlag[2] = true;
            }
        }
        else
        {
            SetEnableGetArtifactBtn(false);
            getArtifactBtn.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(1.0f, 0.0f, 0.0f, 1.0f);
            CCommon.availableFlag[2] = false;
        }

        // The upgrade badge appears whenever gold reaches 100,000, regardless of individual
        // upgrade prices.
        if (CCommon.curGold >= 100000) {
            CCommon.availableFlag[1] = true;
        }

        ShowHideNewUnit(CCommon.availableFlag[0]);
        ShowHideNewUpg(CCommon.availableFlag[1]);
        ShowHideNewArtifact(CCommon.availableFlag[2]);
        ShowHideNewSkill(CCommon.availableFlag[3]);

        // The refill button is offered only when meat is below half of max and at least one ticket
        // (its cost in OnBuyFoodBtn) is held.
        if (CCommon.curMeat < (CCommon.maxMeat / 2)
            && CCommon.curTicket >= 1)
        {
            buyFoodBtn.SetActive(true);
        }
        else {
            buyFoodBtn.SetActive(false);
        }

        // Hidden first, then shown if the player has the 3 tickets that OnResetSkillCoolBtn
        // charges and at least one skill is still cooling down.
        resetSkillCoolBtn.SetActive(false);
        if (CCommon.curTicket >= 3)
        {
            for (int i = 0; i < CCommon.skill.Length; i++)
            {
                if (CCommon.skill[i].coolTime > 0)
                {
                    resetSkillCoolBtn.SetActive(true);
                    break;
                }
            }
        }

        // Each refresh puts the buy button back on its normal sprite and clears the sale countdown
        // label.
        SetEnableOffSaleArtifactBuyBtn(false);
	}

    void Update()
    {
        // The pause panel mirrors CCommon.isPaused every frame, so pausing from any source shows
        // it.
        if (CCommon.isPaused)
        {
            pausePanel.SetActive(true);
        }
        else
        {
            pausePanel.SetActive(false);
        }

        CADManager cadManager = CADManager.GetInstance();
        if (cadManager)
        {
            // When the ad manager reports LoadorFail, the game is unpaused and sent to TitleMode
            // before the ad manager's Show is called.
            if (cadManager.LoadorFail())
            {
                GameObject gameModeObj = GameObject.Find("ModeControl");
                if (gameModeObj != null)
                {
                    gameModeObj.SendMessage("Pause", false);
                    gameModeObj.SendMessage("Set", "TitleMode");
                }
                cadManager.Show();
            }
        }

        // Escape toggles pause by sending the inverse of the current CCommon.isPaused.
        if (Input.GetKeyUp(KeyCode.Escape)) {
            GameObject gameModeObj = GameObject.Find("ModeControl");
            if (gameModeObj != null) {
                gameModeObj.SendMessage("Pause", !CCommon.isPaused);
            }
        }
    }

    public void ShowHideNewUnit(bool _flag)
    {
        unitNewSpr.SetActive(_flag);
    }

    public void ShowHideNewUpg(bool _flag)
    {
        upgNewSpr.SetActive(_flag);
    }

    public void ShowHideNewArtifact(bool _flag)
    {
        artifactNewSpr.SetActive(_flag);
    }

    public void ShowHideNewSkill(bool _flag)
    {
        skillNewSpr.SetActive(_flag);
    }

    public void ShowHideHelpCreateUnit()
    {
        // The overlay shows only while helpFlag[0] is exactly 1; its text is then picked for
        // Korean or English.
        if (CCommon.helpFlag[0] == 1)
        {
            helpCreateUnit.SetActive(true);
        }
        else
        {
            helpCreateUnit.SetActive(false);
        }

        if(CCommon.language == enumLanguage.korean) {
            helpCreateUnitTxt.text = "이곳을 터치하면 영웅을 고용할 수 있습니다.";
        }
        else {
            helpCreateUnitTxt.text = "Touch this button.\nYou can create unit";
        }
        
    }

    public void ShowHideUpgCreateUnit()
    {
        // Same rule as ShowHideHelpCreateUnit, using helpFlag[1] and the upgrade overlay.
        if (CCommon.helpFlag[1] == 1)
        {
            helpUpgUnit.SetActive(true);
        }
        else
        {
            helpUpgUnit.SetActive(false);
        }

        if(CCommon.language == enumLanguage.korean) {
            helpUpgUnitTxt.text = "이곳을 터치하면 영웅을 업그래이드 할 수 있습니다.";
        }
        else {
            helpUpgUnitTxt.text = "Touch this button.\nYou can upgrade unit.";
        }
        
    }

	void MakeArtifactList()
	{
		// Creates one empty slot per owned artifact; UpdateArtifactList then fills them, relying
		// on the two lists having equal length.
		for (int i = 0; i < CCommon.artifactList.Count; i++) {
			AddArtifactListSlot();
		}

		UpdateArtifactList ();
	}

	void UpdateArtifactList()
	{
        totalArtifactLevel = 0;
		for (int i = 0; i < (CCommon.artifactList.Count); i++) {

			CArtifactData artifact = CDataBase.GetArtifactDataByID(CCommon.artifactList[i].id);
			// Name and description are indexed by the language enum value. The bonus text is value
			// times level in two decimals, e.g. value 0.5 at level 3 reads "+ 1.50" followed by
			// the unit.
			artifactList[i].SetArtifactData( artifactIconSheet[artifact.iconIdx],
                artifact.name[(int)CCommon.language],
                artifact.desc[(int)CCommon.language],
                "+ " + (artifact.value * CCommon.artifactList[i].level).ToString("N2") + " " + artifact.unit,
			                                 CCommon.artifactList[i].level,
                                             artifact.maxLevel,
			                                 i);

            totalArtifactLevel += CCommon.artifactList[i].level;
		}

        // The price is 10 plus the total level, capped at 100. A total of 15 costs 25 (12 with the
        // half-price flag), and a total of 95 or more costs 100.
        artifactTicketNeed = 10 + totalArtifactLevel;
        if (artifactTicketNeed > 100) {
            artifactTicketNeed = 100;
        }

        if (artifact50Off) {
            artifactTicketNeed /= 2;
        }
        artifactPrice.text = artifactTicketNeed.ToString();
    }

	public void AddArtifactListSlot()
	{
		// Each slot is created under the artifact grid with zeroed position and unit scale, and
		// the grid is repositioned so it lines up.
		GameObject artifactItem = (GameObject)Instantiate(artifactItemPrefab);
		artifactItem.transform.parent = artifactUiGrid.transform;
		artifactItem.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		artifactItem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		CArtifactItem temp = artifactItem.GetComponent<CArtifactItem>();
		artifactList.Add (temp);
		artifactUiGrid.GetComponent<UIGrid> ().Reposition ();
	}

	public void UpdateMeatGauge(float _value)
	{
		meatCoolTimeGauge.value = _value;
	}

    /// <summary>
    /// true swaps in the discount sprite and shows _leftTime; false restores the normal sprite and
    /// clears the label.
    /// </summary>
    public void SetEnableOffSaleArtifactBuyBtn(bool _flag, string _leftTime = "")
    {
        if (_flag) {
            artifactBuyBtn.normalSprite = "get_random_artifact_50off";
            artifactOffSaleLeftTime.text = _leftTime;
        }
        else {
            artifactBuyBtn.normalSprite = "get_random_artifact";
            artifactOffSaleLeftTime.text = "";
        }
    }

    
    public GameObject popNextWnd;
    public UILabel popClearMsg;
    public UILabel popNextMsg;

    public void SetActivePopNextWnd(bool _flag, int _wave)
    { 
        Debug.Log("pop next wave wnd");
        
        // Switching the window off before applying _flag means a true call re-enables it even if
        // it is already open. Only Korean and English set the texts; any other language keeps
        // whatever text was there before.
        popNextWnd.SetActive(false);
        popNextWnd.SetActive(_flag);
        if (_flag) {
            if(CCommon.language == enumLanguage.korean) {
                popClearMsg.text = _wave + " 웨이브 클리어";
                popNextMsg.text = "다음 웨이브";
            }
            if(CCommon.language == enumLanguage.english) {
                popClearMsg.text = _wave + " WAVE CLEAR";
                popNextMsg.text = "NEXT WAVE";
            }
        }
    }

    public void OnPopNextWaveBtn()
    {
        Debug.Log("on pop next wave btn");
        GameObject gameModeObj = GameObject.Find("GameMode");
        // Looks the object up by name and sends it "SetEndWave".
        gameModeObj.SendMessage("SetEndWave");
    }

	public void OnPauseBtn()
	{
        GameObject gameModeObj = GameObject.Find("ModeControl");
        if (gameModeObj != null) {
            gameModeObj.SendMessage("Pause", true);
        }
	}

    public void OnHomeBtn()
    {
        pausePanel.SetActive(false);

        // On Android this only calls the ad manager's SetCmdShow. The switch to TitleMode in this
        // class happens in Update once LoadorFail reports true. Other platforms unpause and switch
        // to TitleMode immediately.
        if (Application.platform == RuntimePlatform.Android)
        {
            CADManager cadManager = CADManager.GetInstance();
            if (cadManager)
            {
                cadManager.SetCmdShow();
            }
        }
        else
        {
            GameObject gameModeObj = GameObject.Find("ModeControl");
            if (gameModeObj != null)
            {
                gameModeObj.SendMessage("Pause", false);
                gameModeObj.SendMessage("Set", "TitleMode");
            }
        }
    }

    public void OnResumeBtn()
    {
        pausePanel.SetActive(false);

        GameObject gameModeObj = GameObject.Find("ModeControl");
        if (gameModeObj != null) {
            gameModeObj.SendMessage("Pause", false);
        }
    }

    public void OnAutoUseTicketToggleBtn()
    {
        // Flips the saved flag rather than reading the toggle, so it stays in step only if each
        // toggle click calls this once.
        CCommon.autoUseTicket = !CCommon.autoUseTicket;
    }

    public void OnBuyFoodBtn()
    {
        // One ticket refills meat to the current maximum and the new state is saved.
        if (CCommon.curTicket <= 0) {
            return;
        }
        CCommon.curTicket--;

        CCommon.curMeat = CCommon.maxMeat;

        CCommon.Save();
    }

    public void OnResetSkillCoolBtn()
    {
        Debug.Log("Reset Skill Cool");

        // Costs three tickets and clears every skill's cooldown; a player with fewer tickets is
        // left unchanged.
        if (CCommon.curTicket < 3) {
            return;
        }
        CCommon.curTicket -= 3;

        for (int i = 0; i < CCommon.skill.Length; i++) {
            CCommon.skill[i].coolTime = 0.0f;
        }

        CCommon.Save();
    }

    public void OnSpeedBtn()
    {
        // The buttons and time scale are set from the old value, and then the flag is flipped;
        // Start reads the flag to restore the same speed.
        if (CCommon.isDoubleSpeed) {
            speedDefaultBtn.SetActive(true);
            speedDoubleBtn.SetActive(false);
            Time.timeScale = 1.0f;
        }
        else {
            speedDefaultBtn.SetActive(false);
            speedDoubleBtn.SetActive(true);
            Time.timeScale = 2.0f;
        }

        CCommon.isDoubleSpeed = !CCommon.isDoubleSpeed;
    }

	public void OnHelpBtn()
	{
        Debug.Log("helpWnd");
        // Pauses first, then opens the help prefab for the current language as a child of this
        // HUD, at zero local position and unit scale.
        GameObject gameModeObj = GameObject.Find("ModeControl");
        if (gameModeObj != null) {
            gameModeObj.SendMessage("Pause", true);
        }
        GameObject clone;
        if (CCommon.language == enumLanguage.korean)
        {
            clone = (GameObject)Instantiate(Resources.Load("UI/Prefabs/HelpUI_Ko"));
        }
        else
        {
            clone = (GameObject)Instantiate(Resources.Load("UI/Prefabs/HelpUI_En"));
        }
        
        clone.transform.parent = this.gameObject.transform;
        
        clone.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        clone.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

	public void OnUpgradeMaxFoodBtn()
	{
		Debug.Log ("OnUpgradeMaxFoodBtn");
		// Each upgrade handler checks both the gold price and the level cap before spending. Calc
		// runs after the level change so anything it derives sees the new level, and only then is
		// the state saved.
		if (CCommon.curGold >= CCommon.foodMaxPrice && (CCommon.foodMaxLevel < CCommon.maxFoodMaxLevel)) {
			CCommon.curGold -= CCommon.foodMaxPrice;
			CCommon.foodMaxLevel++;
            CCommon.Calc();
            CCommon.Save();
		}
	}

	public void OnUpgradeFoodSpeedBtn()
	{
		Debug.Log ("OnUpgradeFoodSpeedBtn");
		if (CCommon.curGold >= CCommon.foodGrowPrice  && (CCommon.foodGrowLevel < CCommon.maxFoodGrowLevel)) {
			CCommon.curGold -= CCommon.foodGrowPrice;
			CCommon.foodGrowLevel++;
            CCommon.Calc();
            CCommon.Save();
		}
	}

	public void OnUpgradeGainGoldBtn()
	{
		Debug.Log ("OnUpgradeGainGoldBtn");
		if (CCommon.curGold >= CCommon.goldGetPrice  && (CCommon.goldGetLevel < CCommon.maxGoldGetLevel)) {
			CCommon.curGold -= CCommon.goldGetPrice;
			CCommon.goldGetLevel++;
            CCommon.Calc();
            CCommon.Save();
		}
	}

    bool PickRandomArtifact()
    {
        // Integer Range excludes the upper bound, so every database entry can be drawn with equal
        // chance.
        int random = UnityEngine.Random.Range(0, CDataBase.artifact.Count);

        CArtifactData temp = CDataBase.artifact[random];

        // Recorded before the ownership check, so it holds the last drawn artifact even when the
        // draw is rejected.
        recentArtifact = temp;
        int i;
        bool flag = false;
        for (i = 0; i < CCommon.artifactList.Count; i++) {
            if (temp.id == CCommon.artifactList[i].id) {
                // A draw of an artifact already at max level is rejected with no change; an owned
                // one gains a level.
                if (temp.maxLevel == CCommon.artifactList[i].level) {
                    return false;
                }
                CCommon.artifactList[i].level++;
                flag = true;
            }
        }

        // A new artifact starts at level 1 and gets its own UI slot, keeping artifactList parallel
        // to CCommon.artifactList.
        if (flag == false) {
            CArtifact artifact = new CArtifact();
            artifact.id = temp.id;
            artifact.level = 1;

            CCommon.artifactList.Add(artifact);

            AddArtifactListSlot();
        }

        return true;
    }

	public void OnRandomArtifact()
	{
        int index;
        // Up to 100 draws are tried, so a maxed artifact is usually replaced by another. If all
        // 100 are rejected, nothing is charged and the method returns.
        for (index = 0; index < 100; index++) {
            if (PickRandomArtifact() == true) {
                break;
            }
        }

        if (index == 100) {
            Debug.Log("OnRandomArtifact fail");
            return;
        }

        // The price computed by the last UpdateArtifactList is charged, and it is recomputed only
        // afterwards, at the end of this method.
        CCommon.curTicket -= artifactTicketNeed;
        CCommon.Save();
        
        // The pickup effect is shown under "UI Root/Camera" and destroyed after 2.1 seconds.
        GameObject eftGetArtifactObj = (GameObject)Instantiate(eftGetArtifact);

        eftGetArtifactObj.transform.parent = GameObject.Find("UI Root/Camera").transform;
        eftGetArtifactObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        eftGetArtifactObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        Destroy(eftGetArtifactObj, 2.1f);

        CEftGetArtifact eft = eftGetArtifactObj.GetComponent<CEftGetArtifact>();
        eft.SetArtifactData(recentArtifact.name[(int)CCommon.language], artifactIconSheet[recentArtifact.iconIdx]);

		// Recomputes slot texts, the level total and the next price after the new level; then
		// CCommon.Calc runs.
		UpdateArtifactList ();
        CCommon.Calc();
    }

    public void OnBuyTicketBtn()
    {
        // 100,000 gold is spent here; granting the ticket is left to the "BuyTicket" message
        // handled by the GameMode object.
        if (CCommon.curGold < 100000) {
            return;
        }

        CCommon.curGold -= 100000;
        GameObject gameModeObj = GameObject.Find("GameMode");
        gameModeObj.SendMessage("BuyTicket");

        CCommon.Save();

        Debug.Log("Buy Ticket 1 Btn");
    }

    public void OnBuyTicket10Btn()
    {
        // Same flow as OnBuyTicketBtn with 900,000 gold and the "BuyTicket10" message.
        if (CCommon.curGold < 900000) {
            return;
        }

        CCommon.curGold -= 900000;
        GameObject gameModeObj = GameObject.Find("GameMode");
        gameModeObj.SendMessage("BuyTicket10");

        CCommon.Save();

        Debug.Log("Buy Ticket 10 Btn");
    }

    public void OnBuyGoldBtn()
    {
        // Spends 10 tickets, then asks GameMode for the gold through the "BuyGold" message.
        if (CCommon.curTicket < 10) {
            return;
        }

        CCommon.curTicket -= 10;

        GameObject gameModeObj = GameObject.Find("GameMode");
        gameModeObj.SendMessage("BuyGold");

        Debug.Log("Buy Gold Btn");
    }

    /// <summary>
    /// Static so it can serve as the ad result callback. Finished and Failed both grant 5 tickets
    /// and save, while Skipped only logs.
    /// </summary>
    public static void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
    {
        switch (result) {
        case UnityEngine.Advertisements.ShowResult.Finished:
            CCommon.curTicket += 5;
            CCommon.Save();
            break;
        case UnityEngine.Advertisements.ShowResult.Skipped:
            Debug.Log("The ad was skipped before reaching the end.");
            break;
        case UnityEngine.Advertisements.ShowResult.Failed:
            CCommon.curTicket += 5;
            CCommon.Save();
            break;
        }
    }

    public void OnViewAdBtn()
    {
        // Same minute count as in UpdateUI; fewer than 60 minutes since the last ad means the
        // click is ignored.
        long deltaTicketTime = (DateTime.Now.Ticks - CCommon.lastADViewTime) / 10000 / 1000 / 60;

        if (deltaTicketTime < 60) {
            return;
        }

        var options = new UnityEngine.Advertisements.ShowOptions();
        options.pause = true;
        options.resultCallback = HandleShowResult;

        UnityEngine.Advertisements.Advertisement.Show(null, options);

        // The cooldown starts when the ad is requested, not when it ends, and the tick count is
        // stored under "adtime" as text so it survives restarts.
        CCommon.lastADViewTime = DateTime.Now.Ticks;

        PlayerPrefs.SetString("adtime", CCommon.lastADViewTime.ToString());
        PlayerPrefs.Save();
    }

    public void OnIap_1_btn()
    {
        Debug.Log("OnIap_1_btn");

        // Android and iOS pass the product ID to their purchase managers. In the Windows editor
        // this first button grants 1000 tickets directly.
        if (Application.platform == RuntimePlatform.Android) {
            SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase("tk10");
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            IOSInAppPurchaseManager.instance.buyProduct("tk10");
        }

        if (Application.platform == RuntimePlatform.WindowsEditor) {
            CCommon.curTicket += 1000;
        }
    }

    public void OnIap_2_btn()
    {
        Debug.Log("OnIap_2_btn");

        // Same platform dispatch as OnIap_1_btn with a different product ID; on other platforms
        // the button does nothing.
        if (Application.platform == RuntimePlatform.Android) {
            SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase("tk60");
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            IOSInAppPurchaseManager.instance.buyProduct("tk60");
        }
    }

    public void OnIap_3_btn()
    {
        Debug.Log("OnIap_3_btn");

        // Android and iOS each get their purchase call for this button's product ID; other
        // platforms do nothing.
        if (Application.platform == RuntimePlatform.Android) {
            SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase("tk150");
        }


        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            IOSInAppPurchaseManager.instance.buyProduct("tk150");
        }
    }

    public void OnIap_4_btn()
    {
        Debug.Log("OnIap_4_btn");

        // Android and iOS each get their purchase call for this button's product ID; other
        // platforms do nothing.
        if (Application.platform == RuntimePlatform.Android) {
            SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase("tk380");
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            IOSInAppPurchaseManager.instance.buyProduct("tk380");
        }
    }

    public void OnIap_5_btn()
    {
        Debug.Log("OnIap_5_btn");

        // Android and iOS each get their purchase call for this button's product ID; other
        // platforms do nothing.
        if (Application.platform == RuntimePlatform.Android) {
            SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase("tk1200");
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            IOSInAppPurchaseManager.instance.buyProduct("tk1200");
        }
    }

    public void OnIap_6_btn()
    {
        Debug.Log("OnIap_6_btn");

        // Android and iOS each get their purchase call for this button's product ID; other
        // platforms do nothing.
        if (Application.platform == RuntimePlatform.Android) {
            SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase("tk3000");
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            IOSInAppPurchaseManager.instance.buyProduct("tk3000");
        }
    }
}

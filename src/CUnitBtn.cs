/*
 * Drives one hero button tied to CCommon.unitList[unitIndex]. SetData binds the icon and index,
 * and UpdateData applies the artifact price discount and refreshes the enable states and labels.
 * Update keeps the cooldown gauge in step every frame, OnBtnMe spawns the unit through the
 * GameMode object, and OnUpgradeBtn buys a level. unitIndex starts at 0 and Update reads unitList
 * from the first frame. Both click handlers can also clear a one-time help flag and tell the
 * GameUI clone to toggle a help panel.
 */
using UnityEngine;

public class CUnitBtn : MonoBehaviour
{
    public UILabel level;
    public UILabel needMeat;
    private UI2DSprite heroImg;
    public UILabel dmg;
    public UILabel def;
    public UIButton upBtn;
    public UILabel btnName;
    public UILabel price;
    private GameObject gameMode;
    private int unitIndex = 0;
    private decimal upgradePrice;
    public UISlider coolTimeGauge;

    void Start()
    {
        // Cached once; OnBtnMe sends CreatePlayer to it, so a GameMode object must exist when this
        // button starts.
        gameMode = GameObject.Find("GameMode");
    }

    void Update()
    {
        if (CCommon.unitList[unitIndex].coolTime > 0f) {
            // For example, 0.5 s left of 1.5 s fills the gauge to 2/3; a finished cooldown shows
            // it full.
            UpdateCoolTimeGauge(1f - CCommon.unitList[unitIndex].coolTime / CCommon.unitList[unitIndex].coolTimeMax);
        }
        else {
            UpdateCoolTimeGauge(1f);
        }
    }

    public void SetData(Sprite icon, int lv, int food, decimal dmg, decimal def, decimal  price, int _unitIndex)
    {
        heroImg = transform.FindChild("unitInfo/Icon").GetComponent<UI2DSprite>();
        heroImg.sprite2D = icon;

        unitIndex = _unitIndex;
        UpdateData(lv, food, dmg, def, price);
       
    }

    public void UpdateData(int lv, int food, decimal dmg, decimal def, decimal price)
    {
        // The artifact value is a percent discount for this unit's class; for example, 20 gives
        // priceRate 0.8 and turns 1,000 into 800. The discounted price is what is shown, cached
        // and charged.
        decimal priceRate = 1.0m - (decimal)CCommon.GetArtifactValue("price_" + CCommon.ClassEnum2String(CCommon.unitList[unitIndex].unitClass)) / 100.0m;
        price *= priceRate;

        if (CCommon.curGold < price) {
            SetEnableUpBtn(false);
        }
       else {
            // Being able to afford this upgrade raises availableFlag[0]; nothing here lowers it.
            CCommon.availableFlag[0] = true;
            SetEnableUpBtn(true);
        }

        // Locked units (level 0) can't be spawned. Unlocked ones need enough meat and a finished
        // cooldown.
        if (lv == 0) {
            SetEnableUnit(false);
            needMeat.color = new Color(0.7f, 0.7f, 0.7f);
            btnName.text = "UNLOCK";
        }
        else {
            if (CCommon.curMeat < food) {
                SetEnableUnit(false);
            }
            else {
                if(CCommon.unitList[unitIndex].coolTime > 0f) {
                    SetEnableUnit(false);
                }
                else {
                    SetEnableUnit(true);
                }
            }

            btnName.text = "LEVEL UP";
        }

        upgradePrice = price;
        SetLevelTxt(lv);
        SetNeedMeatTxt(food);
        SetDmgTxt(dmg);
        SetDefTxt(def);
        SetPrice(price);
    }

    void SetLevelTxt(int _lv)
    {
        level.text = "LV." + _lv;
    }

    void SetNeedMeatTxt(int _num)
    {
        needMeat.text = "X " + _num;
    }

    void SetDmgTxt(decimal _dmg)
    {
        dmg.text = _dmg.ToString("#,##0");
    }

    void SetDefTxt(decimal _def)
    {
        def.text = _def.ToString("#,##0");
    }

    void SetPrice(decimal _price)
    {
        price.text = _price.ToString("#,##0");    
    }

    public void SetEnableUnit(bool _flag)
    {
        // Needs a UIButton on this GameObject. When disabled, the level and stats turn grey and
        // the meat cost turns reddish.
        gameObject.GetComponent<UIButton>().isEnabled = _flag;

        if (_flag) {
            needMeat.color = new Color(1f, 1f, 1f);
            level.color = new Color(1f, 1f, 1f);
            dmg.color = new Color(1f, 1f, 1f);
            def.color = new Color(1f, 1f, 1f);
        }
        else {
            needMeat.color = new Color(1f, 0.4f, 0.4f);
            level.color = new Color(0.7f, 0.7f, 0.7f);
            dmg.color = new Color(0.7f, 0.7f, 0.7f);
            def.color = new Color(0.7f, 0.7f, 0.7f);
        }
    }

    public void SetEnableUpBtn(bool _flag)
    {
        upBtn.isEnabled = _flag;

        if (_flag) {
            price.color = new Color(0f, 0f, 0f, 1f);
        }
     else {
            price.color = new Color(1f, 0f, 0f, 1f);
        }
    }

    public void UpdateCoolTimeGauge(float _value) {
        coolTimeGauge.value = _value;
    }

    public void OnBtnMe()
   { 
        // Clicks during cooldown do nothing.
        if (CCommon.unitList[unitIndex].coolTime > 0f) {
            return;
        }

        // The cooldown is rebuilt on each spawn as 1.5 seconds minus the class's cooldown artifact
        // value; for example, 0.3 gives 1.2.
        CCommon.unitList[unitIndex].coolTimeMax = 1.5f;
        CCommon.unitList[unitIndex].coolTimeMax -= CCommon.GetArtifactValue("cooltime_" + CCommon.ClassEnum2String(CCommon.unitList[unitIndex].unitClass));
        CCommon.unitList[unitIndex].coolTime = CCommon.unitList[unitIndex].coolTimeMax;
   
        gameMode.SendMessage("CreatePlayer", unitIndex);
       
        // A flag value of 1 means the spawn help is pending. It is cleared and saved before the
        // GameUI clone is messaged, so this runs once.
        if (CCommon.helpFlag[0] == 1)
        {
            CCommon.helpFlag[0] = 0;

            //유저가 초기 영웅 생성시 도움말 UI 표시
            //단, 게임씬에만 해당
            CCommon.Save();

            GameObject gameUi = GameObject.Find("GameUI(Clone)");
            if(gameUi)
                gameUi.SendMessage("ShowHideHelpCreateUnit");
        }
   }

    public void OnUpgradeBtn() {
        // Charges the discounted price cached by UpdateData, raises the level, lets the unit
        // recompute through Setting, and saves.
        if (CCommon.curGold >= upgradePrice) {
            CCommon.curGold -= upgradePrice;
            CCommon.unitList[unitIndex].level++;
            CCommon.unitList[unitIndex].Setting();
            CCommon.Save();
        }

        // The upgrade help flag is checked whether or not the purchase went through.
        if (CCommon.helpFlag[1] == 1) {
            CCommon.helpFlag[1] = 0;

            CCommon.Save();

            GameObject gameUi = GameObject.Find("GameUI(Clone)");
            if (gameUi)
                gameUi.SendMessage("ShowHideUpgCreateUnit");
        }
    }
}

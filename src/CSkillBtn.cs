/*
 * Drives one skill button. Start sets its localized name, UpdateData refreshes the enable state,
 * cooldown gauge and texts from the level, damage, cooldown and price it is given, OnBtnMe casts
 * the skill on every object tagged Monster, and OnUpgradeBtn spends gold to unlock it. The skill's
 * entry in CCommon.skill is found at index skillType minus one. UpdateData caches damage and price
 * in private fields that the click handlers read later, so the numbers a click uses are those from
 * the last UpdateData call.
 */
using UnityEngine;

public class CSkillBtn : MonoBehaviour {
    public enumSkillType skillType = enumSkillType.ST_NONE;
    public UILabel name;
    public UILabel dmg;
    public UILabel coolTime;
    public UIButton upBtn;
    public UILabel btnName;
    public UILabel price;
    /// <summary>
    /// Price from the last UpdateData call; OnUpgradeBtn compares gold against it.
    /// </summary>
    private decimal upgradePrice;
    public UISlider coolTimeGauge;
    /// <summary>
    /// Damage from the last UpdateData call, passed as the SendMessage argument to each monster
    /// when the skill is cast.
    /// </summary>
    private decimal value;

    void Start() {
        if (CCommon.language == enumLanguage.korean) {
            if(skillType == enumSkillType.ST_METEOR) {
                name.text = "운석강하";
            }
            if (skillType == enumSkillType.ST_ICEFIELD) {
                name.text = "얼음영역";
            }
            if(skillType == enumSkillType.ST_TORNADO) {
                name.text = "회오리바람";
            }
        }

        if (CCommon.language == enumLanguage.english) {
            if (skillType == enumSkillType.ST_METEOR) {
                name.text = "METEOR";
            }
            if (skillType == enumSkillType.ST_ICEFIELD) {
                name.text = "ICE FIELD";
            }
            if (skillType == enumSkillType.ST_TORNADO) {
                name.text = "TORNADO";
            }
        }
    }
	

	void Update () {
      
    }


    public void SetData(int lv, decimal dmg, float cool, decimal price) {
        
    }


    public void UpdateData(int lv, decimal dmg, float cool, float coolMax, decimal price) {
        // Affordability only enables and colors the unlock button. Reaching the else branch for a
        // level-0 skill also raises availableFlag[3], which nothing here lowers.
        if(CCommon.curGold < price) {
            SetEnableUpBtn(false);
        }
        else {
            if(lv == 0)
                CCommon.availableFlag[3] = true;
            SetEnableUpBtn(true);
        }

        // Level 0 means locked: the unlock button is shown and the skill itself can't be pressed.
        // Once unlocked, the upgrade button is hidden and the skill is pressable only when its
        // remaining cooldown is zero or less.
        if(lv == 0) {
            upBtn.gameObject.SetActive(true);
            SetEnableSkill(false);

            btnName.text = "UNLOCK";
        }
        else {
            upBtn.gameObject.SetActive(false);

            if(cool > 0f) {
                SetEnableSkill(false);
            }
            else {
                SetEnableSkill(true);
            }

            btnName.text = "UPGRADE";
        }

        // The gauge fills as the cooldown runs down; for example, cool 15 of coolMax 60 gives
        // 0.75. A coolMax of 0 makes the float division yield infinity or NaN.
        UpdateCoolTimeGauge(1f - cool / coolMax);

        upgradePrice = price;
        value = dmg;
        SetDmgTxt(dmg);
        SetCoolTxt(cool);
        SetPrice(price);
    }


    void SetDmgTxt(decimal _dmg) {
        // Damage is shown with group separators and no decimals, so 12345.6 shows as 12,346.
        // Tornado overwrites it with empty text.
        dmg.text = _dmg.ToString("#,##0");

        if(skillType == enumSkillType.ST_TORNADO) {
            dmg.text = string.Empty;
        }
    }

    
    void SetCoolTxt(float _cool) {
        // Cooldown seconds are truncated and shown as mm:ss; for example, 75.9 gives 01:15.
        coolTime.text = ((int)_cool / 60).ToString("D2") + ":" + ((int)_cool % 60).ToString("D2");
    }


    void SetPrice(decimal _price) {
        price.text = _price.ToString("#,##0");
    }


    /// <summary>
    /// Needs a UIButton on this same GameObject. When disabled, the damage and cooldown labels are
    /// greyed to 0.7.
    /// </summary>
    public void SetEnableSkill(bool _flag) {
        gameObject.GetComponent<UIButton>().isEnabled = _flag;

        if(_flag) {
            dmg.color = new Color(1f, 1f, 1f);
            coolTime.color = new Color(1f, 1f, 1f);
        }
        else {
            dmg.color = new Color(0.7f, 0.7f, 0.7f);
            coolTime.color = new Color(0.7f, 0.7f, 0.7f);
        }
    }

    
    public void SetEnableUpBtn(bool _flag) {
        // The price turns red when the unlock can't be afforded and black otherwise.
        upBtn.isEnabled = _flag;

        if(_flag) {
            price.color = new Color(0f, 0f, 0f, 1f);
        }
        else {
            price.color = new Color(1f, 0f, 0f, 1f);
        }
    }

    
    public void UpdateCoolTimeGauge(float _value) {
        coolTimeGauge.value = _value;
    }


    public void OnBtnMe() {
        // The cooldown is reset to its maximum first, for every skill type. Within this class, the
        // only thing keeping a cast from happening during cooldown is the button disable done in
        // UpdateData.
        CCommon.skill[(int)skillType - 1].coolTime = CCommon.skill[(int)skillType - 1].coolTimeMax;
        GameObject eft = null, sound = null;
        // Targets are collected once per cast, and each skill acts on every tagged monster
        // regardless of position.
        GameObject[] mons = GameObject.FindGameObjectsWithTag("Monster");

        if(skillType == enumSkillType.ST_METEOR) {
            Debug.Log("USE METEOR");
            eft = Instantiate(Resources.Load("effect/eftPrefab_meteor")) as GameObject;
            Destroy(eft, 2f);

            for(int i = 0; i < mons.Length; i++) {
                // SendMessage invokes SetDamage on every component of the monster, with the cached
                // damage as argument.
                mons[i].SendMessage("SetDamage", value);
            }
        }

        if(skillType == enumSkillType.ST_ICEFIELD) {
            Debug.Log("USE ICEFIELD");


            for(int i = 0; i < mons.Length; i++) {
                // Each frozen effect is parented to its monster so it follows it, and it is
                // destroyed after 10 seconds.
                eft = Instantiate(Resources.Load("effect/eftPrefab_frozen"), mons[i].transform.position, Quaternion.identity) as GameObject;
                eft.transform.parent = mons[i].transform;
                Destroy(eft, 10f);

                mons[i].SendMessage("Frozen", value);
            }

            eft = Instantiate(Resources.Load("effect/eftPrefab_iceFieldFloor"), Vector3.zero, Quaternion.identity) as GameObject;
            Destroy(eft, 3f);

            sound = Instantiate(Resources.Load("Sound/sfxPrefab_skillIceField"), Vector3.zero, Quaternion.identity) as GameObject;
            Destroy(sound, 1f);

            // Unlike the other skills, ice field also writes 4 into the shared
            // CCommon.frozenTimeForMonsterCreate.
            CCommon.frozenTimeForMonsterCreate = 4f;
        }

        if(skillType == enumSkillType.ST_TORNADO) {
            Debug.Log("USE TORNADO");
            eft = Instantiate(Resources.Load("effect/eftPrefab_tornado")) as GameObject;
            Destroy(eft, 2f);

            for(int i = 0; i < mons.Length; i++) {
                mons[i].SendMessage("Tornado", value);
            }
        }
    }


    public void OnUpgradeBtn() {
        // Gold is checked against the price cached by the last UpdateData. On success, the level
        // becomes 1, the unlock button hides and progress is saved at once.
        if(CCommon.curGold >= upgradePrice) {
            CCommon.curGold -= upgradePrice;
            CCommon.skill[(int)skillType - 1].level = 1;
            upBtn.gameObject.SetActive(false);

            if(skillType == enumSkillType.ST_METEOR) {
                Debug.Log("UP METEOR");
            }

            if(skillType == enumSkillType.ST_ICEFIELD) {
                Debug.Log("UP ICEFIELD");
            }

            if(skillType == enumSkillType.ST_TORNADO) {
                Debug.Log("UP TORNADO");
            }

            CCommon.Save();
        }
    }
}

/*
 * Localizes the in-game tab labels and upgrade button sprites once at startup, choosing English or
 * Korean from CCommon.language. Any other language value leaves the text and sprites set in the
 * inspector unchanged.
 */
using UnityEngine;

public class CGameUiLanTrans : MonoBehaviour {
    public UIButton upgradeSpeedBtn;
    public UIButton upgradeMaxBtn;
    public UIButton upgradeGainBtn;
    public UILabel[] toggleHeroBtnTxt = new UILabel[2];
    public UILabel[] toggleSkillBtnTxt = new UILabel[2];
    public UILabel[] toggleUpgradeBtnTxt = new UILabel[2];
    public UILabel[] toggleArtifactBtnTxt = new UILabel[2];
    
    void Start () {
        // Each tab has two labels, so both indices are filled. The arrays are sized 2, and both
        // slots must be assigned in the inspector.
        for(int i = 0; i < 2; i ++) {
            if(CCommon.language == enumLanguage.english) {
                toggleHeroBtnTxt[i].text = "HERO";
                toggleSkillBtnTxt[i].text = "SKILL";
                toggleUpgradeBtnTxt[i].text = "SHOP";
                toggleArtifactBtnTxt[i].text = "ARTIFACT";
            }
            
            if(CCommon.language == enumLanguage.korean) {
                toggleHeroBtnTxt[i].text = "영웅";
                toggleSkillBtnTxt[i].text = "스킬";
                toggleUpgradeBtnTxt[i].text = "상점";
                toggleArtifactBtnTxt[i].text = "성물";
            }
        }
        

        // Korean uses the same sprite names with a _KO suffix, so both sprite sets must exist in
        // the button's atlas.
        if(CCommon.language == enumLanguage.english) {
            upgradeSpeedBtn.normalSprite = "upgrade_speed";
            upgradeMaxBtn.normalSprite = "upgrade_max";
            upgradeGainBtn.normalSprite = "upgrade_gold";
        }

        if(CCommon.language == enumLanguage.korean) {
            upgradeSpeedBtn.normalSprite = "upgrade_speed_KO";
            upgradeMaxBtn.normalSprite = "upgrade_max_KO";
            upgradeGainBtn.normalSprite = "upgrade_gold_KO";
        }
	}
	

	void Update () {
	
	}
}

/*
 * Upgrade shop button showing a level and price. UpdateData caches the price and enables the
 * button only when not at max level and gold covers it, and OnBtnMe deducts that cached price from
 * CCommon.curGold. CheckMaxLv shows a red LV.MAX; a later UpdateData call replaces that text with
 * the price but keeps the button disabled.
 */
using UnityEngine;

public class CUpgradeBtn : MonoBehaviour
{
    public UILabel level;
    public UILabel price;
    private decimal upgradePrice;
    private bool isMaxLv;
	void Start()
    {
	}

    public void CheckMaxLv()
    {
        isMaxLv = true;

        if(isMaxLv)
        {
            DisplayMaxLv();
        }
    }

    void DisplayMaxLv()
    {
        price.color = Color.red;
        price.text = "LV.MAX";
    }

  public void SetData(int lv, decimal price)
    {
        UpdateData(lv, price);
    }

    public void UpdateData(int lv, decimal price)
    {
        upgradePrice = price;

        // Once isMaxLv is set, the button stays disabled whatever the gold.
        if (isMaxLv)
        {
            SetEnableBtn(false);
        }
        else
        {
            if (CCommon.curGold < upgradePrice)
            {
                SetEnableBtn(false);
            }
            else
            {
                // Affording this upgrade raises the shared availableFlag[1]; nothing here lowers
                // it.
                CCommon.availableFlag[1] = true;
                SetEnableBtn(true);
            }
        }

        SetLevelTxt(lv);
        SetPrice(price);
    }

    void SetLevelTxt(int _lv)
    {
        level.text = "LV." + _lv;
    }

    void SetPrice(decimal _price)
    {
        price.text = _price.ToString("#,##0");        
    }

    public void SetEnableBtn(bool _flag)
    {
        // Needs a UIButton on this same GameObject. When disabled, the price is tinted reddish and
        // the level greyed.
        gameObject.GetComponent<UIButton>().isEnabled = _flag;

        if (_flag)
        {
            level.color = new Color(1f, 1f, 1f);
            price.color = new Color(1f, 1f, 1f);            
        }
        else
        {
            level.color = new Color(0.7f, 0.7f, 0.7f);
            price.color = new Color(1f, 0.4f, 0.4f);            
        }
    }

    void Update()
    {
    }

   public void OnBtnMe()
    {
        Debug.Log("Upgrage");

        if (CCommon.curGold >= upgradePrice)
        {           
            CCommon.curGold -= upgradePrice;
            Debug.Log("Upgrage");
        }
    }
}

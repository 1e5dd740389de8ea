/*
 * Stage-select button that stores a wave number. When pressed, it writes that number to
 * CCommon.curWave and, if a ModeControl object exists, asks it to switch to GameMode.
 */
using UnityEngine;

public class CStartBtn : MonoBehaviour
{
    public UILabel stageTxt;
    private int wave;

    void Start()
    {
    }

    void Update()
    {
    }

    public void SetStage(int _wave)
    {
        wave = _wave;
        stageTxt.text = _wave.ToString();
    }

    public void OnBtnME()
    {
        CCommon.curWave = wave;
        GameObject gameMode = GameObject.Find("ModeControl");
        if(gameMode != null) {
            gameMode.SendMessage("Set", "GameMode");
        }
    }
}

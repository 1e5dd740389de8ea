/*
 * Drives an options screen: it slides the option panel and a credits overlay in and out with
 * tweens, turns sound on or off and keeps that choice, and opens share, web and mail links. Start
 * switches the three tweens off so nothing plays on load, and each handler switches its tween back
 * on before playing it. The sound state lives in the shared CCommon.volume, which is copied into
 * AudioListener.volume and the "sound" PlayerPrefs key so it is restored on the next launch.
 * isOption and isCredit record which way the next tween should run.
 */
using UnityEngine;

public class COption : MonoBehaviour {
	//Option관련 변수ADD
	public GameObject optionPannel;
	public GameObject creditObj;
	public GameObject creditBgObj;
	public GameObject OnStateBtn;
    public GameObject OffStateBtn;
	
	bool isOption;
	bool isCredit;
	
	// Use this for initialization


	void Start () 
	{
        

		if(CCommon.volume == 0)
		{
			OnStateBtn.SetActive(true);
			OffStateBtn.SetActive(false);
		}
		else
		{
			OnStateBtn.SetActive(false);
			OffStateBtn.SetActive(true);
		}
		
		
       // Turning the tweens off here keeps them from playing on load; OnOptionBtn and OnCreditBtn
       // set active back to true before calling Play.
       TweenPosition tp = optionPannel.GetComponent<TweenPosition>();
       tp.active = false;
        
        TweenAlpha ta = creditBgObj.GetComponent<TweenAlpha>();
 		ta.active = false;
	
		TweenPosition tp2 = creditObj.GetComponent<TweenPosition>();
 		tp2.active = false;
        

        // A missing "sound" key defaults to 1, so sound starts on for a new install, and any
        // stored value other than 1 counts as off. This saved value decides the final volume and
        // button state, whatever the branch above set.
        int snd = PlayerPrefs.GetInt("sound" , 1);

        if (snd == 1)
        {
            CCommon.volume = 1;
            OnStateBtn.SetActive(true);
            OffStateBtn.SetActive(false);
        }
        else
        {
            CCommon.volume = 0;
            OnStateBtn.SetActive(false);
            OffStateBtn.SetActive(true);
        }

        AudioListener.volume = CCommon.volume;
    }
	
	
	
	// Update is called once per frame
	void Update () {
	
		
	}
	
	//Option관련 함수ADD
	public void OnOptionBtn()
	{
		
        TweenPosition tp = optionPannel.GetComponent<TweenPosition>();
        // false means the panel is closed, so the tween plays forward to open it; true plays it in
        // reverse to close it. The flag flips after either case, so each click alternates.
        if(isOption)
        {
            tp.PlayReverse();
        }
        else
        {
            tp.active = true;
            tp.Play();
        }
        isOption = !isOption;
		
		Debug.Log("isOption :  " + isOption);
		
	}
	
	
	public void setSndChangeState()
	{
		// Toggles the volume: 0 becomes 1 and any other value becomes 0. The new value goes to the
		// listener and is saved at once, so Start reads it back on the next launch.
		if(CCommon.volume == 0)
		{
            CCommon.volume = 1;
			OnStateBtn.SetActive(true);
			OffStateBtn.SetActive(false);
		}
		else
		{
            CCommon.volume = 0;
			OnStateBtn.SetActive(false);
			OffStateBtn.SetActive(true);
		}
		
        AudioListener.volume = CCommon.volume;

        PlayerPrefs.SetInt("sound", CCommon.volume);
        PlayerPrefs.Save();
	}
	
	public void OnShareBtn()
	{
		Debug.Log("share click");
		// A Korean system language gets the Korean message, and every other language gets the
		// English one.
		if ( Application.systemLanguage == SystemLanguage.Korean )
		{
			UM_ShareUtility.ShareMedia("잡아라! 몬스터를 즐겨보세요.",  "영웅과 몬스터의 대전 액션 알피지! 잡아라! 몬스터 #잡아라몬스터 http://zalraria.example/applink/getmonster.html");	
		}
		else
		{
			UM_ShareUtility.ShareMedia("Fun with Get! Monster", "Hire and upgrade your heroes, then fight and destroy monsters. Get! Monster. #GetMonster http://zalraria.example/applink/getmonster.html");	
		}
		
	}
	
	
	public void OnCreditBtn()
	{
		
        // The background fade and the credit slide start together, and OnCloseCredit reverses
        // both.
        TweenAlpha ta = creditBgObj.GetComponent<TweenAlpha>();
        ta.active = true;
        ta.Play();

        TweenPosition tp = creditObj.GetComponent<TweenPosition>();
        tp.active = true;
        tp.Play();
        
     
		isCredit = true;
		
		Debug.Log("OpenCredit :" + isCredit);
	}
	
	public void OnCloseCredit()
	{
		
        TweenAlpha ta = creditBgObj.GetComponent<TweenAlpha>();
        ta.PlayReverse();

        TweenPosition tp = creditObj.GetComponent<TweenPosition>();
        tp.PlayReverse();
		
        

		isCredit = false;
		
		Debug.Log("CloseCredit :" + isCredit);
	}
	
	public void OnHomePageBtn()
	{
		Application.OpenURL("http://www.zalraria.example");
	}
	
	public void OnFacebookBtn()
	{
		Application.OpenURL("http://www.facebook.com/zalraria");	
	}
	
	public void OnTwitterBtn()
	{
		Application.OpenURL("https://twitter.com/zalrariagames");	
	}
	
	public void OnMailToBtn()
	{
		Application.OpenURL("mailto:admin@zalraria.example");
	}
}

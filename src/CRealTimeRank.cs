/*
 * Sends the player's score to a leaderboard web service and shows the global rank that comes back.
 * Start fixes a per-install id, and Refresh then runs every 30 seconds. Update runs it once more
 * whenever another script sets the static forcePush flag. Each run sends gameCode, uuid and the
 * static score, and parses a reply of space-separated numbers. On success, GetCurRank compares the
 * new rank with the last one, fills the rank, change, percentile and bonus labels, and sets
 * rankingBonus. SetRealTimeRank then shows the up, flat or down icon.
 */
using UnityEngine;
using System.Collections;

public class CRealTimeRank : MonoBehaviour {
	
	/// <summary>
	/// -1 means no rank has arrived yet; the first reply seeds it, so the first result reads as
	/// flat with a change of 0.
	/// </summary>
	private int oldRank = -1;
	
	// 글로벌 랭킹관련
	public string gameCode = "carrush";
	string uuid;
	public UILabel curRankLabel;
	public UILabel changeRankLabel;
	public UILabel percentRankLabel;
	
	public GameObject upIcon;
	public GameObject flatIcon;
	public GameObject downIcon;

	
	public UILabel bonus;
	
	
	private float changeTime;

	
    public static int score;

	/// <summary>
	/// A fraction rather than a percent, recalculated after each successful refresh for other
	/// scripts to read.
	/// </summary>
	public static float rankingBonus = 0.0f;

	// Use this for initialization
	void Start () {
		changeTime = 5.0f;
		
        uuid = GetUniqueID();

        InvokeRepeating("Refresh", 0.0f, 30.0f);
	}
	
	/// <summary>
	/// Any script can set this to ask for a refresh on the next frame. It is cleared before Refresh
	/// runs, so each request fires once.
	/// </summary>
	public static bool forcePush = false;

	// Update is called once per frame
	void Update () {
		if ( forcePush )
		{
			forcePush = false;
			Refresh();
		}
	}
	
	
	
	public static string GetUniqueID()
    {
        string key = "uuid";
        System.DateTime epochStart = new System.DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
        double timestamp = (System.DateTime.UtcNow - epochStart).TotalSeconds;
        // Hex fields in order: language code, platform code, a random number from 0 to 65534,
        // whole seconds since epochStart, another random number, and a random number below
        // 2,000,000,000.
        string uuid = string.Format("{0:X}-{1:X}", (int)Application.systemLanguage, (int)Application.platform) + "-" +
                          string.Format("{0:X}", Random.Range(0, 65535)) + "-" +
                          string.Format("{0:X}", System.Convert.ToInt32(timestamp)) + "-" +
                          string.Format("{0:X}", Random.Range(0, 65535)) + "-" +
                          string.Format("{0:X}", Random.Range(0, 2000000000));
        // A new candidate is built on every call, but it is stored only when the "uuid" key is
        // missing. After that the stored value is returned, so the id stays the same across calls
        // and launches.
        if (PlayerPrefs.HasKey(key))
        {
            uuid = PlayerPrefs.GetString(key);
        }
        else
        {
            PlayerPrefs.SetString(key, uuid);
            PlayerPrefs.Save();
        }
        return uuid;
    }

    void Refresh()
    {
        StartCoroutine("Refresh_co");
    }

    IEnumerator Refresh_co()
    {
        WWW www = new WWW("http://zalraria.example/leaderboard/add.php?gamecode=" + gameCode + "&uuid=" + uuid + "&score=" + score);

        yield return www;

        // Skipped when the request reports an error or the body is exactly "error". The reply is
        // expected to hold four integers split by single spaces, such as "1 0 25 1000"; only a
        // first field of 1 updates the display.
        if (string.IsNullOrEmpty(www.error) && www.text.CompareTo("error") != 0)
        {   
            string[] splited = www.text.Split(' ');

            int result = System.Convert.ToInt32(splited[0]);

            int refresh = System.Convert.ToInt32(splited[1]);

            int curRank = System.Convert.ToInt32(splited[2]);

            int total = System.Convert.ToInt32(splited[3]);

            if (result == 1)
            {
                GetCurRank(curRank, total);
            }
        }
    }
	
	void GetCurRank(int myRank , int allUser){
		
		int result = 1;
		
		if ( oldRank == -1 )
			oldRank = myRank;
		
		// A lower number is a better rank: going from 30 to 25 gives 0 (up), an equal rank gives 1
		// (flat), and a higher number gives 2 (down).
		if (  oldRank > myRank )
		{
			 result = 0;
		}
		else if ( oldRank == myRank )
		{
			result = 1 ;
		}
		else if ( oldRank < myRank )
		{
			result = 2;
		}
		
		// Example: myRank 25 of 1000 gives 2.5, shown as "TOP 2.50%". The bonus is (100 − 2.5) /
		// 10 = 9.75, shown as "BONUS 9.75%", and rankingBonus becomes 0.0975. A rank near the top
		// approaches a 10% bonus, and the last rank gets 0.
		float topPercent = (float)myRank / allUser * 100;
		
		percentRankLabel.text = "TOP " + topPercent.ToString("N2") + "%";
		
		
		float bonusPercent = ( 100 - topPercent ) /10.0f;
		
		bonus.text = "BONUS " + bonusPercent.ToString("N2") + "%";
		
		rankingBonus = bonusPercent / 100.0f;

		
		if ( result == 3 )
		{
			curRankLabel.text = "OFFLINE"; 
		}
		else
		{
			curRankLabel.text = myRank.ToString("#,##0");
		}
		
		// The label shows only the size of the move, for example 5 for 30 → 25; the direction is
		// shown by the icon and colour.
		int changeRank = Mathf.Abs( myRank - oldRank );

        changeRankLabel.text = changeRank.ToString("#,##0");
		
		SetRealTimeRank(result);
		
		oldRank = myRank;
	}
	
	/// <summary>
	/// 0 shows a green up arrow, 1 a white flat mark and 2 a red down arrow, each with both labels
	/// visible. 3 hides all icons and labels, and any other value changes nothing.
	/// </summary>
	void SetRealTimeRank( int type )
	{
			if ( type == 0 )
			{
				upIcon.SetActive(true);
				flatIcon.SetActive(false);
				downIcon.SetActive(false);
					changeRankLabel.gameObject.SetActive(true);
					percentRankLabel.gameObject.SetActive(true);
					
					changeRankLabel.color = new Color(0.39f,1.0f,0.0f/255.0f);
				
			}
			
			if ( type == 1 )
			{
				upIcon.SetActive(false);
				flatIcon.SetActive(true);
				downIcon.SetActive(false);
					changeRankLabel.gameObject.SetActive(true);
					percentRankLabel.gameObject.SetActive(true);
					changeRankLabel.color = new Color(255.0f/255.0f,255.0f/255.0f,255.0f/255.0f);
				
				
			}
			
			if ( type == 2 )
			{
				upIcon.SetActive(false);
				flatIcon.SetActive(false);	
				downIcon.SetActive(true);	
				changeRankLabel.gameObject.SetActive(true);
				percentRankLabel.gameObject.SetActive(true);
					changeRankLabel.color = new Color(255.0f/255.0f,0.0f/255.0f,0.0f/255.0f);
			}
			
			if ( type == 3 ) //  down레벨일 경우.. 다지움.
			{
				upIcon.SetActive(false);
				flatIcon.SetActive(false);	
				downIcon.SetActive(false);	
				changeRankLabel.gameObject.SetActive(false);
				percentRankLabel.gameObject.SetActive(false);		
			}
		}
	}

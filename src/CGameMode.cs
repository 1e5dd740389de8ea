/*
 * Runs the wave battle. Start loads coin, unit, effect and enemy-group prefabs, and Init shows the
 * game UI, calls SetWave and places the player spawn point and gem stone. Update counts down its
 * timers, with a pending game end checked first, then a pending wave end, then the wave-ready
 * countdown, and otherwise spawns monsters. ClearWave and GameOver only arm two-second timers.
 * DoEndWave opens the next-wave popup, and SetEndWave closes it and starts the countdown that
 * advances CCommon.curWave. Meat, wave, gold and cooldowns live in static CCommon fields shared
 * with the rest of the game.
 */
using UnityEngine;
using System.Collections.Generic;

public class CGameMode : CModeObject {
	/// <summary>
	/// Slots 0 to 3 are coins picked by the kind computed in the gold spawners; slot 4 is the
	/// ticket used by CreateTicket.
	/// </summary>
	private Object[] goldObj = new Object[5];
	/// <summary>
	/// Indexed by the integer value of a unit class in CreatePlayer; Start fills slots 0 to 4 and
	/// 6.
	/// </summary>
	private Object[] unitObject = new Object[8];
	/// <summary>
	/// Indexed by casting enumEffect in CreateEffect, so the load order in Start must match the
	/// enum order.
	/// </summary>
	private Object[] effectObj = new Object[8];
	public CUiManager	uiManager;
	private Vector3		playerSpawnPos;
	/// <summary>
	/// Each entry holds every prefab in one folder; SetWave picks one entry per wave through
	/// curGroup.
	/// </summary>
	private List< Object[] > enemyGroup = new List<Object[]>();						//적 그룹
	private Object		treasureEnemyObj;
	private float		CreateMonsterDelay = 3.0f;				//몬스터 생성 딜레이 남은시간
	private int			curGroup;
	private float		CreateMonsterDelayMax = 3.0f;			//몬스터 생성 딜레이 최대 시간
	private Vector3		enemySpawnPos;							//적 생성지점
	/// <summary>
	/// After a healer spawns, further healers are rejected until this drops back to zero.
	/// </summary>
	private float		monsterHealerCoolTime = 0.0f;
	//웨이브
	private float		waveReadyTime = 0.0f;
	private float		doEndWaveTime = 0.0f;
	private float		doEndGameTime = 0.0f;
	/// <summary>
	/// While true, the wave-ready countdown is frozen.
	/// </summary>
	private bool		nextWaveWndPopUp;
	private GameObject	summonGate;

	private GameObject	gemStone;

	/// <summary>
	/// Values index effectObj; max equals its length.
	/// </summary>
	public enum enumEffect {
		heal,
		miss,
		healtarget,
		turn,
		blood,
		spear,
		criticalhit,
		curse,
		
		max
	};
	/**
	 *	초기화
	 */
	void Start () {
		goldObj[0] = Resources.Load("Prefabs/Gold/coin_0");
		goldObj[1] = Resources.Load("Prefabs/Gold/coin_1");
		goldObj[2] = Resources.Load("Prefabs/Gold/coin_2");
		goldObj[3] = Resources.Load("Prefabs/Gold/coin_3");
		goldObj[4] = Resources.Load("Prefabs/Gold/ticket");
		
		unitObject[0] = Resources.Load("Prefabs/Player/Player_Knight");
		unitObject[1] = Resources.Load("Prefabs/Player/Player_Archer");
		unitObject[2] = Resources.Load("Prefabs/Player/Player_Defender");
		unitObject[3] = Resources.Load("Prefabs/Player/Player_Dealer");
		unitObject[4] = Resources.Load("Prefabs/Player/Player_Healer");
		unitObject[6] = Resources.Load("Prefabs/Player/Player_Spearman");

		effectObj[0] = Resources.Load( "effect/eftPrefab_heal" );
		effectObj[1] = Resources.Load( "effect/eftPrefab_miss" );
		effectObj[2] = Resources.Load( "effect/eftPrefab_lifeUp" );
		effectObj[3] = Resources.Load( "effect/eftPrefab_changeVamp" );
		effectObj[4] = Resources.Load( "effect/eftPrefab_blood" );
		effectObj[5] = Resources.Load("effect/eftPrefab_spear");
		effectObj[6] = Resources.Load("effect/eftPrefab_critical");
		effectObj[7] = Resources.Load("effect/eftPrefab_spellCurse");

		enemyGroup.Add( Resources.LoadAll("Prefabs/EnemyGroup/Beast") );
		enemyGroup.Add( Resources.LoadAll("Prefabs/EnemyGroup/MagicOne") );
		enemyGroup.Add( Resources.LoadAll("Prefabs/EnemyGroup/OrcAlliance") );
		enemyGroup.Add( Resources.LoadAll("Prefabs/EnemyGroup/LizardMan") );
		enemyGroup.Add( Resources.LoadAll("Prefabs/EnemyGroup/DarkAlliance") );
		enemyGroup.Add( Resources.LoadAll("Prefabs/EnemyGroup/Undead") );
		treasureEnemyObj	= Resources.Load("Prefabs/EnemyGroup/chest_trap");
	}

	void SetWave() {
		DestroyAllPlayer();
		DestroyAllMonster();
		DestroyAllBullet();

		// Example: wave 10 and goldGetLevel 2 give (40 + 4) * 1.2 = 52.8 gold per drop.
		CCommon.goldDrop = (4 * CCommon.curWave + 4) * (1m + CCommon.goldGetLevel * 0.1m);
		float totalSpawnTime = 30.0f + CCommon.curWave * 0.4f;	//전체 몬스터 공급시간
		// The integer overload excludes 6, so this gives 0 to 5, one for each of the six groups
		// loaded in Start.
		this.curGroup = Random.Range(0, 6);
		float monsterCount = CCommon.curWave * 2.5f + 20.0f;		//생성되는 몬스터 수
		// Example: wave 10 gives 34 s over 45 monsters, about 0.756 s between spawns; the first
		// spawn comes after 2 s.
		this.CreateMonsterDelayMax = totalSpawnTime / monsterCount;
		this.CreateMonsterDelay = 2.0f;
		monsterHealerCoolTime = 0.0f;

		//적 생성지점
		Vector3 tempV3			= Vector3.zero;
		tempV3.x				= Screen.width * 0.95f;
		tempV3.y				= 0;
		tempV3.z				= 0;
		enemySpawnPos			= Camera.main.ScreenToWorldPoint(tempV3);
		enemySpawnPos.y			= 1.5f;
		enemySpawnPos.z			= 0;

		summonGate = Instantiate(Resources.Load("Prefabs/SummonGate"), enemySpawnPos, Quaternion.identity) as GameObject;

		// Each wave starts with full meat and every unit ready to summon.
		CCommon.curMeat = CCommon.maxMeat;
		for (int i=0; i<CCommon.unitList.Count; i++) {
			CCommon.unitList[i].coolTime = 0.0f;
		}
		
		if (CCommon.isDoubleSpeed) {
			Time.timeScale = 2.0f;
		}
		else {
			Time.timeScale = 1.0f;
		}
		// Meat is full here, so no regen runs until some is spent; the first point then comes back
		// on the next frame, because this counter is already at zero.
		CCommon.foodTime = 0;
	}

	void Update () {
		// Below max, one meat is added each time foodTime runs out, and then foodTime restarts at
		// maxFoodTime.
		if (CCommon.curMeat < CCommon.maxMeat) {
			CCommon.foodTime -= Time.smoothDeltaTime;
			if (CCommon.foodTime <= 0) {
				CCommon.curMeat++;
				CCommon.foodTime = CCommon.maxFoodTime;
			}
		}

		if (doEndGameTime > 0.0f) {
			doEndGameTime -= Time.smoothDeltaTime;
			if (doEndGameTime <= 0.0f) {
				DoEndGame();
			}
		}
		else if (doEndWaveTime > 0.0f) {
			doEndWaveTime -= Time.smoothDeltaTime;
			if (doEndWaveTime <= 0.0f) {
				DoEndWave();
			}
		}
		else if (this.waveReadyTime > 0.0f) {
			// The countdown waits while the next-wave popup is open.
			if (!nextWaveWndPopUp) {
				this.waveReadyTime -= Time.smoothDeltaTime;
			}
			if (this.waveReadyTime <= 0.0f) {
				CCommon.curWave ++;
				CRealTimeRank.score = CCommon.curWave;
				if (CCommon.maxWave <= CCommon.curWave) {
					CCommon.maxWave = CCommon.curWave;
				}

				SetWave();
				CCommon.Save();
			}
		}
		else {
			this.CreateMonsterDelay -= Time.smoothDeltaTime;
			
			if (this.CreateMonsterDelay <= 0.0f) {
				// Each delay is ±20% of the wave's mean, such as 0.605 to 0.907 s for a 0.756 s
				// mean.
				this.CreateMonsterDelay = Random.Range(this.CreateMonsterDelayMax * 0.8f, this.CreateMonsterDelayMax * 1.2f);
				CreateMonster();
			}
		}
		
		// Unit and skill cooldowns tick in every state, including between waves.
		for (int i=0; i<CCommon.unitList.Count; i++) {
			if (CCommon.unitList[i].coolTime > 0.0f) {
				CCommon.unitList[i].coolTime -= Time.smoothDeltaTime;
			}
		}
		for (int i=0; i<CCommon.skill.Length; i++) {
			if (CCommon.skill[i].coolTime > 0.0f) {
				CCommon.skill[i].coolTime -= Time.smoothDeltaTime;
			}
		}

		monsterHealerCoolTime -= Time.smoothDeltaTime;

		if (CCommon.frozenTimeForMonsterCreate > 0.0f) {
			CCommon.frozenTimeForMonsterCreate -= Time.smoothDeltaTime;
		}
	}

	void SetEndWave() {
		GameObject uiRoot = GameObject.Find ("GameUI(Clone)");
		if (uiRoot) {
			CGameUI cGameUI = uiRoot.GetComponent<CGameUI>();
			cGameUI.SetActivePopNextWnd(false, CCommon.curWave);
			nextWaveWndPopUp = false;
		}

		CADManager adManager = CADManager.GetInstance();
		adManager.ShowCount(3);

		// At wave 300 the wave number is bumped past 300 and the game ends instead of readying
		// another wave.
		if (CCommon.curWave == 300) {
			CCommon.curWave++;

			GameOver();
		}
		else {
			this.waveReadyTime		= 0.3f;
			
			// Normal speed is kept during the countdown; SetWave restores double speed.
			Time.timeScale			= 1.0f;
			CCommon.frozenTimeForMonsterCreate = 0.0f;
			
			GameObject obj				= Instantiate(Resources.Load("UI/Prefabs/EftPrefab_NewWave")) as GameObject;
			GameObject objRoot			= GameObject.Find("UI Root/Camera");
			obj.transform.parent		= objRoot.transform;
			obj.transform.localPosition	= Vector3.zero;
			obj.transform.localScale	= new Vector3(1,1,1);
			// The banner shows the number of the wave about to start and is removed after 3 s.
			obj.SendMessage("SetText", CCommon.curWave + 1);
			
			Destroy(obj, 3.0f);
		}
	}

	void DoEndWave() {
		// If the countdown is already armed, the popup is not opened again.
		if (this.waveReadyTime > 0.0f) {
			return;
		}
		
		GameObject uiRoot = GameObject.Find ("GameUI(Clone)");
		if (uiRoot) {
			CGameUI cGameUI = uiRoot.GetComponent<CGameUI>();
			cGameUI.SetActivePopNextWnd(true, CCommon.curWave);
			nextWaveWndPopUp = true;
		}

		this.waveReadyTime	= 0.3f;
	}

	void ClearWave() {
		// Repeated calls while the timer runs are ignored, so the 2 s delay is not restarted.
		if (doEndWaveTime > 0.0f) {
			return;
		}
		
		doEndWaveTime		= 2.0f;
	}


	void GameOver() {
		if (doEndGameTime > 0.0f) {
			return;
		}

		doEndGameTime			= 2.0f;
	}

	void DoEndGame() {
		// If double speed is on, the speed button handler is triggered on the UI before the switch
		// to the result mode.
		if (CCommon.isDoubleSpeed) {
			GameObject uiRoot = GameObject.Find ("GameUI(Clone)");
			if (uiRoot) {
				uiRoot.SendMessage("OnSpeedBtn");
			}
		}

		//모드 변경
		GameObject gObj = GameObject.Find("ModeControl");
		if (gObj != null) {
			gObj.SendMessage("Set", "ResultMode");
		}
	}

	
	private void CreateMonster() {
		// A frozen spawn is skipped outright; Update has already drawn the next delay, so that
		// slot is lost.
		if (CCommon.frozenTimeForMonsterCreate > 0.0f) {
			return;
		}

		float tempMoveUpDown = Random.Range(0.8f,1.2f);
		// Height is random from 0.8 to 1.2, and depth is height minus 3, so depth ranges from −2.2
		// to −1.8 along with height.
		Vector3 spawnPos = new Vector3(enemySpawnPos.x, tempMoveUpDown, tempMoveUpDown-3.0f);
		
		bool retry = true;

		while (retry) {
			retry = false;
			GameObject tempObj = null;
			// 0.9% of draws give a treasure chest; after wave 100, 30% of the remaining draws give
			// a vampire-clan unit, and after wave 200, one in five of those is a witch.
			if (Random.value < 0.009f) {
				tempObj = Instantiate(treasureEnemyObj, spawnPos, Quaternion.identity) as GameObject;
				tempObj.SendMessage("SetTreasure");
			}
			else if (CCommon.curWave > 100 && Random.value <= 0.3f) {
				int rnd = 0;
				if (CCommon.curWave > 200) {
					if (Random.Range(0,5) == 0) {
						rnd = 1;
					}
				}

				if (rnd == 1) {
					string [] str = { 
						"Prefabs/EnemyGroup/VampireClan/B_Witch_Blue",
						"Prefabs/EnemyGroup/VampireClan/B_Witch_Dark"
					} ;
			
					// tempObj stays null in this branch, so the healer and wave checks below do
					// not apply to vampire-clan spawns.
					Instantiate(Resources.Load( str[Random.Range(0, str.Length)] ), spawnPos, Quaternion.identity);
				}
				else {
					string [] str = { 
						"Prefabs/EnemyGroup/VampireClan/Vampire",
						"Prefabs/EnemyGroup/VampireClan/Vampire_Captain",
						"Prefabs/EnemyGroup/VampireClan/Vampire_Hunter"
					} ;
			
					Instantiate(Resources.Load( str[Random.Range(0, str.Length)] ), spawnPos, Quaternion.identity);
				}
			}
			else {
				tempObj = Instantiate(enemyGroup[curGroup][Random.Range(0, enemyGroup[curGroup].Length)], spawnPos, Quaternion.identity) as GameObject;
			}
		
			if (tempObj) {
				CMonster monster = tempObj.GetComponent<CMonster>();
				// A rejected draw loops again and may land in a different branch.
				if (monsterHealerCoolTime > 0.0f && monster.GetUnitClass() == enumUnit.Healer) {
					retry = true;
					Destroy(tempObj);
					Debug.Log("Healer skip because cooltime");
					continue;
				}
				
				// The cooldown is set before the wave gate below, so a healer rejected there still
				// starts the 1.5 s cooldown.
				if (monster.GetUnitClass() == enumUnit.Healer) {
					monsterHealerCoolTime = 1.5f;
				}
				
				// Classes are barred until set waves: BulletFire below 4, Defender below 8, Dealer
				// below 12, Healer below 16.
				if (CCommon.curWave < 4 && monster.GetUnitClass() == enumUnit.BulletFire ) {
					retry = true;
					Destroy (tempObj);
				} else if (CCommon.curWave < 8 && monster.GetUnitClass() == enumUnit.Defender) {
					retry = true;
					Destroy (tempObj);
				} else if (CCommon.curWave < 12 && monster.GetUnitClass() == enumUnit.Dealer) {
					retry = true;
					Destroy (tempObj);
				} else if (CCommon.curWave < 16 && monster.GetUnitClass() == enumUnit.Healer) {
					retry = true;
					Destroy (tempObj);
				}
			}
		}
	}


	public void CreateEffect( enumEffect eft, Vector3 pos ) 
	{
		GameObject obj = Instantiate( effectObj[(int)eft], pos, Quaternion.identity ) as GameObject;
		Destroy( obj, 1.5f );
	}

	private void CreatePlayer(int idx) {
		// No summons during the wave-ready countdown; the unit's food cost must not exceed current
		// meat.
		if (this.waveReadyTime > 0) {
			return;
		}

		if (CCommon.unitList[idx].food > CCommon.curMeat) {
			return;
		}
		CCommon.curMeat -= CCommon.unitList[idx].food;
		float tempMoveUpDown = Random.Range(0.8f,1.2f);
		Vector3 spawnPos = new Vector3(playerSpawnPos.x, tempMoveUpDown, tempMoveUpDown-3.0f);
		
		GameObject tempObj = Instantiate(unitObject[(int)CCommon.unitList[idx].unitClass], spawnPos, Quaternion.identity) as GameObject;
		
		CPlayer tempCPlayer = tempObj.GetComponent<CPlayer>();
		tempCPlayer.SetData(
				 CCommon.unitList[idx].unitClass
				,CCommon.unitList[idx].damage
				,CCommon.unitList[idx].defense
				,CCommon.unitList[idx].hp
				,CCommon.unitList[idx].speed);

		// The artifact value is a percentage; a value of 15 gives a 15% chance of a second unit at
		// no extra meat, offset up to 0.2 on x.
		if (Random.value < CCommon.GetArtifactValue("doublechance_" + CCommon.ClassEnum2String(CCommon.unitList[idx].unitClass))/100.0f) {
			tempMoveUpDown = Random.Range(0.8f,1.2f);

			spawnPos = new Vector3(playerSpawnPos.x + Random.Range(-0.2f, 0.2f), tempMoveUpDown, tempMoveUpDown-3.0f);
			
			tempObj = Instantiate(unitObject[(int)CCommon.unitList[idx].unitClass], spawnPos, Quaternion.identity) as GameObject;
			
			tempCPlayer = tempObj.GetComponent<CPlayer>();
			tempCPlayer.SetData(
				 CCommon.unitList[idx].unitClass
				,CCommon.unitList[idx].damage
				,CCommon.unitList[idx].defense
				,CCommon.unitList[idx].hp
				,CCommon.unitList[idx].speed);
		}
	}

	void BuyTicket() {
		Vector3 spawnPos = new Vector3(0, 2.5f, -5.0f);
		CreateTicket(spawnPos);
	}

	void BuyTicket10() {
		Vector3 spawnPos = new Vector3(0, 2.5f, -5.0f);
		
		for (int i=0; i<10; i++) {
			CreateTicket(spawnPos);
		}
	}

	void BuyGold() {
		Vector3 spawnPos = new Vector3(0, 2.5f, -5.0f);
		// Example: goldDrop 52.8 gives a budget of 52800 and a count of 529; it becomes kind 1
		// with 52, then kind 2 with 5, so five coin_2 worth 10560 each.
		decimal budget = CCommon.goldDrop * 1000;

		int size;
		int kind = 0;
		int count = (int)(budget/100) + 1;
		// Dividing the count by 10 raises the coin tier; the loop stops at kind 3 even if the
		// count is still above 5.
		while (count > 5) {
			kind++;
			count /= 10;
			
			if (kind == 3) {
				break;
			}
		}
		
		// A count of 6 to 9 divided by 10 becomes 0, so it is raised back to 1.
		if (count == 0) {
			count = 1;
		}
		for (size=0; size<count; size++) {
			spawnPos.z = -5.0f;
			GameObject tempObj = Instantiate(goldObj[kind], spawnPos, Quaternion.identity) as GameObject;
			// Each coin carries budget/count, so the coins add up to the full budget.
			tempObj.SendMessage("SetGold", budget / count);
		}

	}
	
	private void CreateTicket(Vector3 pos) {
		pos.z = -6.0f;
		GameObject tempObj = Instantiate(goldObj[4], pos, Quaternion.identity) as GameObject;
		tempObj.SendMessage("SetGold", 1m);
	}

	public void CreateGold(Vector3 pos) {
		CreateGold(pos, CCommon.goldDrop);
	}

	private void CreateGoldx10(Vector3 pos) {
		CreateGold(pos, CCommon.goldDrop * 10);
	}
	
	private void CreateGoldx100(Vector3 pos) {
		CreateGold(pos, CCommon.goldDrop * 100);
	}

	private void CreateGold(Vector3 pos, decimal value) {
		// Example: 52.8 with no ranking bonus gives a count of 1, so one coin_0 worth 52.8. 5280
		// gives a count of 18, then kind 1 with 0, reset to 1, so one coin_1 worth 5280.
		value *= (1m + (decimal)CRealTimeRank.rankingBonus);
		int size;
		int kind = 0;
		int count = (int)(value /300) + 1;
		while (count > 3) {
			kind++;
			count /= 20;
			
			if (kind == 3) {
				break;
			}
		}

		if (count == 0) {
			count = 1;
		}

		// Reaching kind 3 can leave the count above 3, so it is capped. Each coin carries
		// value/count, so the total stays equal to value.
		if (count > 3) {
			count = 3;
		}

		for (size=0; size<count; size++) {
			pos.z = -5.0f;
			GameObject tempObj = Instantiate(goldObj[kind], pos, Quaternion.identity) as GameObject;
			tempObj.SendMessage("SetGold", value / count);
		}

	}

	public override void Init() {
		uiManager.SetUI(UiMode.UM_GAME);

		// SetWave runs first; the gem stone spawned below reads curWave in its own Start to set
		// its HP.
		SetWave();
		Vector3 tempV3			= Vector3.zero;
		tempV3.x				= Screen.width * 0.05f;
		tempV3.y				= 0;
		tempV3.z				= 0;
		playerSpawnPos			= Camera.main.ScreenToWorldPoint(tempV3);
		playerSpawnPos.y		= 1.5f;
		playerSpawnPos.z		= 0;
		
		gemStone = Instantiate(Resources.Load("Prefabs/GemStone"), playerSpawnPos, Quaternion.identity) as GameObject;
	}

	void DestroyAllPlayer() {
		GameObject[] tempObj = GameObject.FindGameObjectsWithTag("Player");
		foreach(GameObject obj in tempObj) {
			Destroy(obj);
		}
	}

	void DestroyAllMonster() {
		GameObject[] tempObj = GameObject.FindGameObjectsWithTag("Monster");
		foreach(GameObject obj in tempObj) {
			Destroy(obj);
		}
	}

	void DestroyAllBullet() {
		GameObject[] tempObj = GameObject.FindGameObjectsWithTag("MonsterBullet");
		foreach(GameObject obj in tempObj) {
			Destroy(obj);
		}
		
		tempObj = GameObject.FindGameObjectsWithTag("PlayerBullet");
		foreach(GameObject obj in tempObj) {
			Destroy(obj);
		}
	}

	public override void Close() {
		Destroy(gemStone);
		Destroy(summonGate);

		// The current wave is pushed as the score when the mode closes.
		CRealTimeRank.score = CCommon.curWave;
		CRealTimeRank.forcePush = true;
		DestroyAllPlayer();
		DestroyAllMonster();
	}

	public override void Pause(bool isPause) {
		// Pausing is ignored during the wave-ready countdown; unpausing restores double or normal
		// speed.
		if (this.waveReadyTime > 0) {
			return;
		}

		CCommon.isPaused = isPause;
		Debug.Log("pause " + CCommon.isPaused);
		if (isPause) {
			Time.timeScale = 0.0f;
		}
		else {
			if (CCommon.isDoubleSpeed) {
				Time.timeScale = 2.0f;
			}
			else {
				Time.timeScale = 1.0f;
			}
		}
		CCommon.Save();
	}
}

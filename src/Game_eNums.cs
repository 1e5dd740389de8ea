using UnityEngine;

public enum enumLanguage {
	english,
	korean
}

/// <summary>
/// The int value is the row of CUnitData and the slot of CGameMode's unit prefabs.
/// </summary>
public enum enumUnit {
	Normal,
	BulletFire,
	Defender,
	Dealer,
	Healer,
	SpearMan = 6
}

public enum enumSkillType {
	ST_NONE,
	ST_METEOR,
	ST_ICEFIELD,
	ST_TORNADO
}

public enum UiMode {
	UM_WARNING,
	UM_TITLE,
	UM_GAME,
	UM_RESULT
}

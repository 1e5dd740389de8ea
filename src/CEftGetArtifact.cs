using UnityEngine;

public class CEftGetArtifact : MonoBehaviour {

	/// <summary>
	/// Both must be wired in the Inspector; an unset one throws when SetArtifactData runs.
	/// </summary>
	public UILabel artifactName;
	public UI2DSprite icon;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//언락한 유물 정보 갱신
	public void SetArtifactData( string _name, Sprite _icon) {
		SetArtifactName( _name );
		SetArtifactIcon( _icon );
	}

	//유물 이름 갱신
	void SetArtifactName( string _name) {
		artifactName.text = _name;
	}


	//유물 아이콘 갱신
	void SetArtifactIcon( Sprite _icon ) {
		icon.sprite2D = _icon;
	}


	


}

/*
 * Fills one artifact entry's icon and labels: SetArtifactData sets the icon and index, then passes
 * the text to UpdateArtifactData, which can be called alone later to refresh the text.
 */
using UnityEngine;

public class CArtifactItem : MonoBehaviour {

	public UILabel name;
	UI2DSprite icon;
	public UILabel detail;
	public UILabel value;
	public UILabel grade;

	int artifactIndex;


	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetArtifactData(Sprite _icon, string _name,string _detail, string _value, int _curGrade, int _maxGrade, int _artifactIndex) {
		// The icon is looked up on a child named "Icon" on each call, not set in the inspector.
		icon = transform.FindChild("Icon").GetComponent<UI2DSprite>();
		icon.sprite2D = _icon;

		artifactIndex = _artifactIndex;

		UpdateArtifactData( _name , _detail, _value, _curGrade, _maxGrade);
	}

	public void UpdateArtifactData( string _name,string _detail, string _value, int _curGrade, int _maxGrade) {
		SetName( _name );
		SetDetail( _detail );
		SetValue( _value );
		SetGrade(_curGrade,_maxGrade);
	}

	void SetName( string _name ) {
		name.text = _name;
	}

	void SetDetail( string _txt ) {
		detail.text = _txt;
	}

	void SetValue( string _value ) {
		value.text = _value;
	}

	void SetGrade(int _curGrade, int _maxGrade) {
		// For example, grade 3 of 5 shows "3 / 5".
		grade.text = _curGrade + " / " + _maxGrade;
	}




}

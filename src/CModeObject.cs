using UnityEngine;

/// <summary>
/// One mode of the game (title, game, result); CModeControl switches between them.
/// </summary>
public class CModeObject : MonoBehaviour {
	public virtual void Init() {
	}

	public virtual void Close() {
	}

	public virtual void Pause(bool isPause) {
	}
}

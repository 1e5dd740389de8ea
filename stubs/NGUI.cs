// Stand-in for NGUI, the game's UI library: the widgets' state that the scripts set and read.
// Nothing is drawn; the host's "show" command prints the labels, buttons, toggles, sliders and
// sprites, and its "press" command clicks a button.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class UI2DSprite : MonoBehaviour
{
    public Sprite sprite2D;
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
    public string normalSprite;
    // What a click sends and to whom, as the prefab wires it (NGUI's On Click notify).
    public GameObject target;
    public string functionName;
    public string argument;

    /// <summary>A click, which NGUI gives only to a shown, enabled button.</summary>
    void OnClick() { target.SendMessage(functionName, argument); }
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UIToggle : MonoBehaviour
{
    public bool startsActive;
    public bool value;
    public GameObject target;
    public string functionName;

    void Start() { value = startsActive; }

    /// <summary>A click flips the toggle and tells its receiver.</summary>
    void OnClick()
    {
        value = !value;
        target.SendMessage(functionName);
    }
}

public class UIPanel : MonoBehaviour
{
    public Rect clipping;

    public void SetRect(float x, float y, float width, float height)
    {
        clipping = new Rect(x, y, width, height);
    }
}

/// <summary>Lays its children out in a row.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 350f;

    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform) child.localPosition = new Vector3(cellWidth * i++, 0f, 0f);
    }
}

/// <summary>Play goes to "to", PlayReverse back to "from" (at once: nothing is animated).</summary>
public class TweenPosition : MonoBehaviour
{
    public Vector3 from;
    public Vector3 to;

    public void Play() { transform.localPosition = to; }
    public void PlayReverse() { transform.localPosition = from; }
}

public class TweenAlpha : MonoBehaviour
{
    public float from;
    public float to = 1f;
    public float value;

    public void Play() { value = to; }
    public void PlayReverse() { value = from; }
}

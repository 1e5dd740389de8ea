// The engine's part: runs the frames and takes the player's input as typed commands, one a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static partial class GameHost
{
    /// <summary>
    /// Length of one frame in seconds; wait turns seconds into a count of these frames, so one
    /// second is 30 frames.
    /// </summary>
    public const float Step = 1f / 30f;

    /// <summary>
    /// Printed by help and by any line whose command word and word count match no case in Run, so a
    /// typo or a missing argument shows this list.
    /// </summary>
    const string Help = @"commands:
  wait S                  run the game for S seconds (frames of 1/30 s)
  press PATH              click a button or toggle, PATH as show prints it (or its end, such as getArtifactBtn);
                          a hidden one or a button shown off is refused
  send PATH METHOD [ARG]  send a message that no button sends (ARG: int, decimal, true/false or word)
                          PATH as GameObject.Find takes it; ""quotes"" around spaces; name#N: the Nth of that name
  show                    the labels, buttons, toggles, sliders and sprites on screen
  list TAG                the objects of a tag (Player, Monster, ...) and where they are
  key escape              press the back key
  mouse X Y               put the pointer at screen pixel X, Y (1280 x 720, y up)
  dialog yes|no           answer the open dialog
  help                    this list
  quit                    end the program";

    /// <summary>
    /// An optional "--prefs FILE" pair chooses the save file; the scene is built and one frame runs
    /// before the first show, and then each input line goes to Run until input ends, quit is typed
    /// or the game asks to quit.
    /// </summary>
    public static int Main(string[] args)
    {
        string prefs = "playerprefs.txt";
        // The loop bound i + 1 < args.Length means a "--prefs" with nothing after it is ignored;
        // when the pair is given twice, the last one wins.
        for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--prefs") prefs = args[i + 1];
        Build(prefs);
        Engine.Frame(Step);
        Console.WriteLine("type help for the commands");
        Run("show");
        string line;
        // ReadLine gives null at the end of input, which ends the program just as quit does.
        while ((line = Console.ReadLine()) != null)
        {
            if (!Run(line)) break;
        }
        return 0;
    }

    /// <summary>
    /// Splits a line on whitespace outside double quotes and drops the quote marks, so send "UI
    /// Root/Camera" Set x gives the four words send, UI Root/Camera, Set and x.
    /// </summary>
    static List<string> Words(string line)
    {
        List<string> words = new List<string>();
        StringBuilder word = null;
        bool quoted = false;
        foreach (char ch in line)
        {
            // A quote starts a word even when nothing follows it, so an empty pair "" still yields
            // an empty word instead of vanishing.
            if (ch == '"') { quoted = !quoted; word = word ?? new StringBuilder(); }
            else if (char.IsWhiteSpace(ch) && !quoted) { if (word != null) words.Add(word.ToString()); word = null; }
            else (word = word ?? new StringBuilder()).Append(ch);
        }
        // The line need not end in whitespace, so the word still being built is added here.
        if (word != null) words.Add(word.ToString());
        return words;
    }

    /// <summary>Runs one command line; false when the program is to end.</summary>
    public static bool Run(string line)
    {
        List<string> w = Words(line);
        if (w.Count == 0) return true;
        // The key joins the command with its word count, so "wait 1 2" becomes "wait/3", matches
        // no case and prints the help.
        switch (w[0] + "/" + w.Count)
        {
            case "wait/2":
                // Invariant culture makes the decimal point a period; rounding gives wait 0.1
                // three frames (0.1 × 30 = 3) and wait 0.01 none (0.3 rounds to 0).
                int frames = (int)Math.Round(double.Parse(w[1], CultureInfo.InvariantCulture) * 30);
                // Stops early once the game asks to quit, so the frames left over are not run.
                for (int i = 0; i < frames && !Engine.quitRequested; i++) Engine.Frame(Step);
                break;
            case "press/2":
                Press(w[1]);
                break;
            case "send/3":
            case "send/4":
                GameObject target = Resolve(w[1]);
                // Resolve gives null both for a name that is not found and for a #N past the
                // number of matches.
                if (target == null) Console.WriteLine("no active object " + w[1]);
                else target.SendMessage(w[2], w.Count == 4 ? Arg(w[3]) : null);
                break;
            case "show/1":
                Show();
                break;
            case "list/2":
                // Prints each object's world position, in Vector3's own text form.
                foreach (GameObject g in GameObject.FindGameObjectsWithTag(w[1])) Console.WriteLine(g.name + " " + g.transform.position);
                break;
            // Only escape is handled; key with any other name falls to the help.
            case "key/2" when w[1] == "escape":
                Engine.PressKey(KeyCode.Escape);
                // One frame runs right after the press, unlike mouse, which only moves the pointer
                // and runs no frame.
                Engine.Frame(Step);
                break;
            case "mouse/3":
                // Pixel coordinates with y counted up from the bottom of the 1280 × 720 screen set
                // in Build.
                Input.mousePosition = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0);
                break;
            case "dialog/2" when w[1] == "yes" || w[1] == "no":
                // Only the dialog in AndroidDialog.current can be answered; with none open, a
                // message is printed instead.
                if (AndroidDialog.current == null) Console.WriteLine("no dialog is open");
                else AndroidDialog.current.Answer(w[1] == "yes" ? AndroidDialogResult.YES : AndroidDialogResult.NO);
                break;
            case "quit/1":
                return false;
            default:
                Console.WriteLine(Help);
                break;
        }
        // Also false after any command during which the game asked to quit, so Main stops reading
        // as well.
        return !Engine.quitRequested;
    }

    /// <summary>
    /// Tries int first, then decimal, then bool, and otherwise keeps the word: "3" goes as int 3,
    /// "2.5" as decimal 2.5, "True" as bool, and "1e3" as the text itself, since
    /// NumberStyles.Number takes no exponent.
    /// </summary>
    static object Arg(string word)
    {
        if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
        if (decimal.TryParse(word, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal d)) return d;
        if (bool.TryParse(word, out bool b)) return b;
        return word;
    }

    /// <summary>GameObject.Find's path, where "name#N" picks the Nth object or child of that name.</summary>
    public static GameObject Resolve(string path)
    {
        // The first path part searches every object FindObjectsOfType returns; each later part
        // searches only the active children of the previous match.
        GameObject found = null;
        foreach (string part in path.Split('/'))
        {
            string[] pick = part.Split('#');
            // N counts from 1, and a part with no "#" means 1, so "slot#2" picks the second object
            // named slot.
            int n = pick.Length > 1 ? int.Parse(pick[1]) : 1;
            List<GameObject> candidates = new List<GameObject>();
            if (found == null) candidates.AddRange(UnityEngine.Object.FindObjectsOfType<GameObject>());
            else foreach (Transform child in found.transform) if (child.gameObject.activeSelf) candidates.Add(child.gameObject);
            candidates.RemoveAll(g => g.name != pick[0]);
            // With fewer matches than N, the whole path resolves to null.
            if (candidates.Count < n) return null;
            found = candidates[n - 1];
        }
        return found;
    }

    /// <summary>
    /// Depth-first, parent before children; unless hidden is true, an inactive object is skipped
    /// together with its whole subtree.
    /// </summary>
    static void Walk(GameObject g, List<GameObject> list, bool hidden = false)
    {
        // A null root, such as a Find that found nothing, leaves the list unchanged.
        if (g == null || !g.activeSelf && !hidden) return;
        list.Add(g);
        foreach (Transform child in g.transform) Walk(child.gameObject, list, hidden);
    }

    /// <summary>A click, as NGUI gives it: only to a shown button or toggle, and a button only when enabled.</summary>
    static void Press(string path)
    {
        // Hidden objects are walked too, so a hidden button is reported as refused instead of as
        // missing.
        List<GameObject> ui = new List<GameObject>();
        Walk(GameObject.Find("UI Root/Camera"), ui, true);
        // The leading "/" makes the match cover whole path segments: "getArtifactBtn" matches
        // "a/getArtifactBtn" but not "a/xgetArtifactBtn". The first match in walk order wins.
        GameObject g = ui.Find(o => ("/" + Path(o)).EndsWith("/" + path));
        UIButton button = g == null ? null : g.GetComponent<UIButton>();
        // The object must carry a UIButton or a UIToggle; anything else counts as no button.
        if (button == null && (g == null || g.GetComponent<UIToggle>() == null)) Console.WriteLine("no button " + path);
        else if (!g.activeInHierarchy) Console.WriteLine(path + " is hidden: refused");
        else if (button != null && !button.isEnabled) Console.WriteLine(path + " [button off]: refused");
        else g.SendMessage("OnClick");
    }

    /// <summary>The path under "UI Root/Camera" that press and send take, with #N where names repeat.</summary>
    static string Path(GameObject g)
    {
        string path = null;
        // Climbs from g and puts each name in front, stopping below the first ancestor named
        // Camera, which is left out, or at the scene root.
        for (Transform t = g.transform; t != null && t.name != "Camera"; t = t.parent)
        {
            // index becomes t's place, counted from 1, among its active siblings of the same name,
            // and count becomes their number; with three active "slot" siblings, the second gets
            // "slot#2".
            int count = 0, index = 0;
            // A root object has no parent to search, so count stays 0 and its name gets no #N.
            foreach (Transform c in t.parent == null ? new Transform[0] : (IEnumerable)t.parent)
                if (c.name == t.name && c.gameObject.activeSelf && ++count > 0 && c == t) index = count;
            path = t.name + (count > 1 ? "#" + index : "") + (path == null ? "" : "/" + path);
        }
        return path;
    }

    /// <summary>What is on screen: every active widget under UI Root, the ad banner and the scene's clones.</summary>
    public static void Show()
    {
        // Only active objects are walked here, so hidden widgets are not listed.
        List<GameObject> ui = new List<GameObject>();
        Walk(GameObject.Find("UI Root/Camera"), ui);
        foreach (GameObject g in ui)
        {
            UILabel label = g.GetComponent<UILabel>();
            if (label != null && label.text != "")
            {
                Color c = label.color;
                // A pure white label prints no colour; any other colour is added in Color's text
                // form.
                string color = c.r == 1 && c.g == 1 && c.b == 1 ? "" : " " + c;
                // Newlines in a label are written as \n so that each label stays on one output
                // line.
                Console.WriteLine(Path(g) + " \"" + label.text.Replace("\n", "\\n") + "\"" + color);
            }
            UIButton button = g.GetComponent<UIButton>();
            if (button != null) Console.WriteLine(Path(g) + " [button " + (button.isEnabled ? "on" : "off") + "]");
            UIToggle toggle = g.GetComponent<UIToggle>();
            if (toggle != null) Console.WriteLine(Path(g) + " [toggle " + (toggle.value ? "on" : "off") + "]");
            UISlider slider = g.GetComponent<UISlider>();
            if (slider != null) Console.WriteLine(Path(g) + " [slider " + slider.value.ToString("0.00", CultureInfo.InvariantCulture) + "]");
            UI2DSprite sprite = g.GetComponent<UI2DSprite>();
            // The sprite's world x is added only when it is not zero.
            float x = g.transform.position.x;
            if (sprite != null) Console.WriteLine(Path(g) + " [sprite" + (sprite.sprite2D == null ? "" : " " + sprite.sprite2D.name) + "]" + (x == 0 ? "" : " x=" + x));
        }
        if (GoogleMobileAd.banner != null && GoogleMobileAd.banner.IsVisible) Console.WriteLine("[banner ad shown]");
        Camera viewport = GameObject.Find("ViewportCamera").GetComponent<Camera>();
        Rect r = viewport.rect;
        // Rect and orthographic size are printed with three decimals in invariant culture.
        Console.WriteLine(FormattableString.Invariant($"ViewportCamera [rect {r.x:0.000} {r.y:0.000} {r.width:0.000} {r.height:0.000}, size {viewport.orthographicSize:0.000}]"));

        // Counts only scene-root objects whose name ends in "(Clone)", sorted by name; two root
        // "Bullet(Clone)" objects print as "Bullet(Clone) x2", while clones placed under a parent
        // are not counted.
        SortedDictionary<string, int> clones = new SortedDictionary<string, int>();
        foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject>())
            if (g.name.EndsWith("(Clone)") && g.transform.parent == null) clones[g.name] = clones.TryGetValue(g.name, out int n) ? n + 1 : 1;
        List<string> names = new List<string>();
        foreach (KeyValuePair<string, int> c in clones) names.Add(c.Key + (c.Value > 1 ? " x" + c.Value : ""));
        Console.WriteLine("scene: " + string.Join(", ", names));
    }
}

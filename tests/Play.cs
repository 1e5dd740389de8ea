using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, on a fresh save file, with the scripts' statics cleared,
/// and acts as the player does: pressing the buttons on screen.
/// </summary>
static class Play
{
    public static string prefs;
    /// <summary>The shop's three upgrade slots.</summary>
    public static readonly string[] Shop = { "upgFoodSpeed", "upgMaxFood", "upgGainGold" };
    public static readonly List<string> log = new List<string>();

    /// <summary>The scripts' statics as the program starts with them.</summary>
    static readonly Dictionary<FieldInfo, object> initial = Snapshot();

    static Dictionary<FieldInfo, object> Snapshot()
    {
        Dictionary<FieldInfo, object> values = new Dictionary<FieldInfo, object>();
        foreach (Type t in new[] { typeof(CCommon), typeof(CDataBase), typeof(CRealTimeRank), typeof(CNoticeManager) })
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                values[f] = Copy(f.GetValue(null));
        return values;
    }

    /// <summary>A fresh copy: lists start empty, and array elements such as CSkill are made anew.</summary>
    static object Copy(object value)
    {
        if (value is IList && !(value is Array)) return Activator.CreateInstance(value.GetType());
        if (!(value is Array array)) return value;
        Array copy = (Array)array.Clone();
        for (int i = 0; i < copy.Length; i++)
            if (copy.GetValue(i) is object e && !(e is string) && !e.GetType().IsValueType) copy.SetValue(Activator.CreateInstance(e.GetType()), i);
        return copy;
    }

    public static void Start(SystemLanguage language = SystemLanguage.English, string save = null, string proxy = "http://127.0.0.1:9")
    {
        prefs = Path.GetTempFileName();
        if (save != null) File.WriteAllText(prefs, "save0=" + AES.encrypt(save) + "\n");
        Restart(language, proxy);
    }

    /// <summary>Starts the program again on the same save file.</summary>
    public static void Restart(SystemLanguage language = SystemLanguage.English, string proxy = "http://127.0.0.1:9")
    {
        foreach (KeyValuePair<FieldInfo, object> field in initial) field.Key.SetValue(null, Copy(field.Value));
        HttpClient.DefaultProxy = new WebProxy(proxy);
        GameHost.Build(prefs);
        Application.systemLanguage = language;
        UnityEngine.Random.InitState(7);
        log.Clear();
        Engine.log = log.Add;
        Engine.Frame(GameHost.Step);
    }

    public static void Wait(float seconds) { GameHost.Run(FormattableString.Invariant($"wait {seconds}")); }

    /// <summary>A click, as the host's press gives it: refused on a hidden button or one shown off.</summary>
    public static void Press(string path) { GameHost.Run("press \"" + path + "\""); }

    public static GameObject Find(string path) { return GameHost.Resolve(path); }

    public static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }

    public static bool Enabled(string path) { return Find(path).GetComponent<UIButton>().isEnabled; }

    public static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }

    public static CMonster[] Monsters() { return UnityEngine.Object.FindObjectsOfType<CMonster>(); }

    public static int Clones(string name) { return Array.FindAll(UnityEngine.Object.FindObjectsOfType<GameObject>(), g => g.name == name).Length; }

    /// <summary>From the start to the game screen, through the warning and the title's first button.</summary>
    public static void ToGame(string startButton = "StartBtn(Clone)")
    {
        Wait(4);
        Press(startButton);
        Wait(0.1f);
    }
}

// The engine's part: builds the scene and the prefabs that the game's scripts expect. The art is
// blank: sprites are empty and effects, sounds and backgrounds are bare objects.
using System;
using System.Reflection;
using UnityEngine;

public static partial class GameHost
{
    /// <summary>
    /// The bullet prefab, which Fighter puts into each fighter; BuildBattleAssets creates it before
    /// its first Fighter call, and that order must be kept.
    /// </summary>
    static GameObject bullet;

    /// <summary>Clears the engine and builds the settings, the assets and the scene.</summary>
    public static void Build(string prefsFile)
    {
        // Screen size, platform and language are set before the scene exists; 1280 × 720 is the
        // pixel space the mouse command uses.
        Engine.Clear();
        Screen.width = 1280;
        Screen.height = 720;
        // CModeControl.Start starts the in-app purchase manager only on this platform.
        Application.platform = RuntimePlatform.Android;
        string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
        // Only a LANG value starting with "ko" gives Korean, which CModeControl.Start turns into
        // the game's Korean language; an unset or other LANG gives English.
        Application.systemLanguage = lang.StartsWith("ko") ? SystemLanguage.Korean : SystemLanguage.English;
        PlayerPrefs.Open(prefsFile);
        // Taking the names' places in this list as layer numbers (Player 1, Monster 2,
        // PlayerBullet 3, MonsterBullet 4), the pairs below keep player bullets off players and
        // monster bullets off monsters, and stop bullets from hitting each other, of either kind
        // or the same kind.
        Engine.SetLayers("Default", "Player", "Monster", "PlayerBullet", "MonsterBullet");
        Physics2D.IgnoreLayerCollision(1, 3);
        Physics2D.IgnoreLayerCollision(2, 4);
        Physics2D.IgnoreLayerCollision(3, 4);
        Physics2D.IgnoreLayerCollision(3, 3);
        Physics2D.IgnoreLayerCollision(4, 4);
        // Product ids alternate with display prices; the loop steps by two and stores each id with
        // the price that follows it.
        string[] prices = { "tk10", "$0.99", "tk60", "$4.99", "tk150", "$9.99", "tk380", "$19.99", "tk1200", "$49.99", "tk3000", "$99.99" };
        for (int i = 0; i < prices.Length; i += 2) AndroidInAppPurchaseManager.instance.catalogue[prices[i]] = prices[i + 1];

        BuildBattleAssets();
        BuildScene();
    }

    /// <summary>
    /// Creates a named object and, when given a parent, puts it under that parent.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        return g;
    }

    static T Add<T>(string name, GameObject parent) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    static UILabel Label(string name, GameObject parent, string text = "")
    {
        UILabel label = Add<UILabel>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Registers g with the engine under path and returns g itself, so calls can be chained.
    /// </summary>
    static GameObject Prefab(string path, GameObject g)
    {
        Engine.Register(path, g);
        return g;
    }

    /// <summary>
    /// The object takes the path's last segment as its name, so "effect/eftPrefab_heal" is named
    /// eftPrefab_heal and registered under the whole path.
    /// </summary>
    static GameObject Blank(string path)
    {
        return Prefab(path, Obj(path.Substring(path.LastIndexOf('/') + 1)));
    }

    /// <summary>A named child for each unset public field of widgets or objects, as a prefab wires them.</summary>
    static T Fill<T>(T c) where T : Component
    {
        // Only public instance fields declared on the component's own class are looked at
        // (DeclaredOnly), so inherited fields are left alone; fields already set are kept, which
        // is why callers assign fields by hand before calling Fill.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            // An existing array gets children only in its null slots, named after the field and
            // the index: a field "icons" of length 3 gives icons0, icons1 and icons2.
            if (f.FieldType.IsArray && f.GetValue(c) is Array array)
            {
                for (int i = 0; i < array.Length; i++)
                    if (array.GetValue(i) == null) array.SetValue(Widget(c, f.FieldType.GetElementType(), f.Name + i), i);
            }
            else if (f.GetValue(c) == null)
            {
                // A null array, a string or any type that is not a GameObject or a Component makes
                // Widget return null, so such a field stays as it is; value types are never null
                // and are never touched.
                object w = Widget(c, f.FieldType, f.Name);
                if (w != null) f.SetValue(c, w);
            }
        }
        return c;
    }

    static object Widget(Component c, Type type, string name)
    {
        // A GameObject field gets a child of its name, and the name's ending picks a component:
        // "Btn" gives UIButton, "Grid" gives UIGrid, and "Spr", "Icon" or a "logo" prefix gives
        // UI2DSprite.
        if (type == typeof(GameObject))
        {
            GameObject g = Obj(name, c.gameObject);
            if (name.EndsWith("Btn")) g.AddComponent<UIButton>();
            if (name.EndsWith("Grid")) g.AddComponent<UIGrid>();
            if (name.EndsWith("Spr") || name.EndsWith("Icon") || name.StartsWith("logo")) g.AddComponent<UI2DSprite>();
            return g;
        }
        // Component fields are filled only with types from UILabel's assembly; a field of type
        // UIButton named upBtn gets a child upBtn carrying a UIButton.
        if (type.Assembly != typeof(UILabel).Assembly || !typeof(Component).IsAssignableFrom(type)) return null;
        return Obj(name, c.gameObject).AddComponent(type);
    }

    /// <summary>A button as the prefab wires it: a click sends the message to its receiver.</summary>
    static GameObject Wire(GameObject button, GameObject target, string message, string argument = null)
    {
        // An existing UIButton is reused, so wiring a Fill-made button sets up the same component
        // again instead of adding a second one.
        UIButton b = button.GetComponent<UIButton>() ?? button.AddComponent<UIButton>();
        b.target = target;
        b.functionName = message;
        b.argument = argument;
        return button;
    }

    /// <summary>A button for each message under the panel, named after it ("OnHelpBtn": "helpBtn").</summary>
    static void Buttons(GameObject panel, GameObject target, params string[] messages)
    {
        foreach (string message in messages)
        {
            // Drops the first two characters and lowercases the next one: "OnOptionBtn" gives
            // optionBtn, and "OnIap_1_btn" gives iap_1_btn, which already ends in btn when case is
            // ignored, so no Btn is added.
            string name = char.ToLower(message[2]) + message.Substring(3);
            Wire(Obj(name.ToLower().EndsWith("btn") ? name : name + "Btn", panel), target, message);
        }
    }

    static void Sheet(string name, int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Each sprite is a blank 16 × 16 texture named name_i with its pivot at the centre,
            // registered as "name/i".
            Texture2D tex = new Texture2D(16, 16) { name = name + "_" + i };
            Engine.Register(name + "/" + i, Sprite.Create(tex, new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f)));
        }
    }

    static T Fighter<T>(string path, enumUnit unitClass, string tag) where T : CFighter
    {
        // The tag also names the layer, so a "Player" fighter is put on the Player layer, whose
        // collisions are set in Build.
        GameObject g = Blank(path);
        g.tag = tag;
        g.layer = LayerMask.NameToLayer(tag);
        T f = g.AddComponent<T>();
        f.unitClass = unitClass;
        f.bulletPrefab = bullet;
        Collider2D col = g.AddComponent<Collider2D>();
        // A trigger collider, so fighters register contacts without pushing each other.
        col.isTrigger = true;
        return f;
    }

    static void BuildBattleAssets()
    {
        Sheet("oryx_16bit_fantasy_creatures_trans", 130);
        Sheet("artifact_icon", 40);
        foreach (string path in new[] { "Prefabs/GenStone_ruins", "Prefabs/Bg/bg_1", "Prefabs/Bg/bg_2",
            "effect/eftPrefab_heal", "effect/eftPrefab_miss", "effect/eftPrefab_lifeUp", "effect/eftPrefab_changeVamp",
            "effect/eftPrefab_blood", "effect/eftPrefab_spear", "effect/eftPrefab_critical", "effect/eftPrefab_spellCurse",
            "effect/eftPrefab_meteor", "effect/eftPrefab_frozen", "effect/eftPrefab_iceFieldFloor", "effect/eftPrefab_tornado",
            "Sound/sfxPrefab_dropTicket", "Sound/sfxPrefab_getGold", "Sound/sfxPrefab_getTicket", "Sound/sfxPrefab_skillIceField" })
            Blank(path);

        // i from 0 to 3 makes coin_0 to coin_3 and i = 4 makes the ticket; coins 0 and 1 are
        // small, 2 and 3 are big, and the last one is a ticket.
        for (int i = 0; i < 5; i++)
        {
            GameObject coin = Blank(i < 4 ? "Prefabs/Gold/coin_" + i : "Prefabs/Gold/ticket");
            coin.AddComponent<CCoinDrop>().type = i < 2 ? CCoinDrop.enumCoinType.small : i < 4 ? CCoinDrop.enumCoinType.big : CCoinDrop.enumCoinType.ticket;
        }

        // Registered under a null path and reached only through the bullet field; its trigger
        // collider has a 0.1 radius.
        bullet = Prefab(null, Obj("Bullet"));
        bullet.AddComponent<CBullet>();
        bullet.AddComponent<Rigidbody2D>();
        Collider2D col = bullet.AddComponent<Collider2D>();
        col.radius = 0.1f;
        col.isTrigger = true;

        // The gem is put on the Player layer and the gate on the Monster layer, both with a
        // collider of radius 1.
        GameObject gem = Blank("Prefabs/GemStone");
        gem.layer = LayerMask.NameToLayer("Player");
        gem.AddComponent<CGemStone>();
        gem.AddComponent<Collider2D>().radius = 1f;
        GameObject gate = Blank("Prefabs/SummonGate");
        gate.tag = "Monster";
        gate.layer = LayerMask.NameToLayer("Monster");
        gate.AddComponent<CSummonGate>();
        gate.AddComponent<Collider2D>().radius = 1f;

        string[] heroes = { "Knight", "Archer", "Defender", "Dealer", "Healer" };
        // The array order gives the hero classes: the cast (enumUnit)i turns index 0 to 4 into the
        // first five enumUnit values.
        for (int i = 0; i < heroes.Length; i++) Fighter<CPlayer>("Prefabs/Player/Player_" + heroes[i], (enumUnit)i, "Player");
        Fighter<CPlayer>("Prefabs/Player/Player_Spearman", enumUnit.SpearMan, "Player").hitEffect = CGameMode.enumEffect.spear;

        // One monster per group and per enumUnit value, at paths such as
        // Prefabs/EnemyGroup/Beast/Beast_Normal, built from the enum value's name.
        foreach (string group in new[] { "Beast", "MagicOne", "OrcAlliance", "LizardMan", "DarkAlliance", "Undead" })
            foreach (enumUnit unitClass in Enum.GetValues(typeof(enumUnit)))
                Fighter<CMonster>("Prefabs/EnemyGroup/" + group + "/" + group + "_" + unitClass, unitClass, "Monster");
        Fighter<CMonster>("Prefabs/EnemyGroup/chest_trap", enumUnit.Normal, "Monster");
        string[] vampires = { "Vampire", "Vampire_Captain", "Vampire_Hunter", "B_Witch_Blue", "B_Witch_Dark" };
        enumUnit[] vampireClass = { enumUnit.Normal, enumUnit.Defender, enumUnit.SpearMan, enumUnit.Dealer, enumUnit.Healer };
        // vampires[i] goes with vampireClass[i]; the first three get the turn effect, whose hits
        // send TurnVampire in CFighter.Attack, and the last two get curse.
        for (int i = 0; i < vampires.Length; i++)
        {
            CMonster m = Fighter<CMonster>("Prefabs/EnemyGroup/VampireClan/" + vampires[i], vampireClass[i], "Monster");
            m.goldRate = 10;
            m.hitEffect = i < 3 ? CGameMode.enumEffect.turn : CGameMode.enumEffect.curse;
        }
    }

    static GameObject HelpUI(string path)
    {
        GameObject help = Blank(path);
        help.AddComponent<CHelpUI>();
        // The close button sends OnCloseBtn to the help object itself.
        Wire(Obj("closeBtn", help), help, "OnCloseBtn");
        return help;
    }

    static GameObject BuildTitleUI()
    {
        GameObject startBtn = Prefab(null, Obj("StartBtn"));
        // A click on the start button sends OnBtnME to the button's own object.
        Wire(startBtn, startBtn, "OnBtnME");
        Fill(startBtn.AddComponent<CStartBtn>());
        GameObject noticeItem = Prefab(null, Obj("NoticeItem"));
        Add<UI2DSprite>("spr", noticeItem);

        GameObject ui = Prefab(null, Obj("TitleUI"));
        CTitleUI title = ui.AddComponent<CTitleUI>();
        title.startBtnPrefab = startBtn;
        title.noticeItemPrefab = noticeItem;
        title.scrollPanel = Add<UIPanel>("scrollPanel", ui);
        title.uiGrid = Add<UIGrid>("uiGrid", title.scrollPanel.gameObject).gameObject;
        // Runs after scrollPanel and uiGrid are set, so Fill keeps them; it creates nanooBtn,
        // which the next line wires and which needs Fill to have run first.
        Fill(title);
        Wire(title.nanooBtn, ui, "OnNanoosoBtn");
        Buttons(ui, ui, "OnHelpBtn", "OnOptionBtn", "OnMoreGameBtn", "OnDaltaTiaNoticeBtn", "OnMoreGameDaltaTia", "OnFacebookDaltaTia");

        COption option = ui.AddComponent<COption>();
        option.optionPannel = Obj("optionPannel", ui);
        TweenPosition slide = option.optionPannel.AddComponent<TweenPosition>();
        // The chained assignment places the panel 720 below its origin and starts the slide from
        // that same position; the credit panel below starts 720 above.
        slide.from = option.optionPannel.transform.localPosition = new Vector3(0, -720, 0);
        // The on and off buttons send the same message, setSndChangeState.
        option.OnStateBtn = Wire(Obj("OnStateBtn", option.optionPannel), ui, "setSndChangeState");
        option.OffStateBtn = Wire(Obj("OffStateBtn", option.optionPannel), ui, "setSndChangeState");
        Buttons(option.optionPannel, ui, "OnCreditBtn", "OnShareBtn", "OnHomePageBtn", "OnFacebookBtn", "OnTwitterBtn", "OnMailToBtn");
        option.creditBgObj = Obj("creditBgObj", ui);
        option.creditBgObj.AddComponent<TweenAlpha>();
        option.creditObj = Obj("creditObj", ui);
        slide = option.creditObj.AddComponent<TweenPosition>();
        slide.from = option.creditObj.transform.localPosition = new Vector3(0, 720, 0);
        Label("credit", option.creditObj, "CREDIT");
        Wire(Obj("closeBtn", option.creditObj), ui, "OnCloseCredit");
        return ui;
    }

    static GameObject BuildGameUI()
    {
        GameObject unitSlot = Prefab(null, Obj("unitSlot"));
        Wire(unitSlot, unitSlot, "OnBtnMe");
        // A click on the whole slot sends OnBtnMe to the slot; Fill creates upBtn, whose clicks
        // send OnUpgradeBtn to the same slot.
        Wire(Fill(unitSlot.AddComponent<CUnitBtn>()).upBtn.gameObject, unitSlot, "OnUpgradeBtn");
        Add<UI2DSprite>("Icon", Obj("unitInfo", unitSlot));
        GameObject artifactItem = Prefab(null, Obj("artifactItem"));
        Fill(artifactItem.AddComponent<CArtifactItem>());
        Add<UI2DSprite>("Icon", artifactItem);
        GameObject eftGetArtifact = Prefab(null, Obj("EftGetArtifact"));
        Fill(eftGetArtifact.AddComponent<CEftGetArtifact>());

        GameObject ui = Prefab(null, Obj("GameUI"));
        CGameUI game = ui.AddComponent<CGameUI>();
        game.unitSlotPrefab = unitSlot;
        game.artifactItemPrefab = artifactItem;
        game.eftGetArtifact = eftGetArtifact;
        game.unitScrollPanel = Add<UIPanel>("unitScrollPanel", ui);
        game.unitUiGrid = Add<UIGrid>("unitUiGrid", game.unitScrollPanel.gameObject).gameObject;
        game.upgScrollPanel = Add<UIPanel>("upgScrollPanel", ui);
        game.upgUiGrid = Add<UIGrid>("upgUiGrid", game.upgScrollPanel.gameObject).gameObject;
        string[] upgrades = { "upgFoodSpeed", "upgMaxFood", "upgGainGold" };
        string[] upgradeMessages = { "OnUpgradeFoodSpeedBtn", "OnUpgradeMaxFoodBtn", "OnUpgradeGainGoldBtn" };
        // upgrades[i] goes with upgradeMessages[i]; slots 0 to 2 are read below by CGameUiLanTrans
        // as the speed, max and gain buttons, in that order.
        for (int i = 0; i < 3; i++)
        {
            GameObject slot = Wire(Obj(upgrades[i], game.upgUiGrid), ui, upgradeMessages[i]);
            Fill(slot.AddComponent<CUpgradeBtn>());
            game.upgBtnListSlot[i] = slot;
        }
        game.skillScrollPanel = Add<UIPanel>("skillScrollPanel", ui);
        game.skillUiGrid = Add<UIGrid>("skillUiGrid", game.skillScrollPanel.gameObject).gameObject;
        for (int i = 0; i < 3; i++)
        {
            // Slots use enumSkillType values 1 to 3 for both name and skill type; value 0 is
            // skipped.
            GameObject slot = Obj(((enumSkillType)(i + 1)).ToString(), game.skillUiGrid);
            Wire(slot, slot, "OnBtnMe");
            CSkillBtn skill = slot.AddComponent<CSkillBtn>();
            skill.skillType = (enumSkillType)(i + 1);
            Wire(Fill(skill).upBtn.gameObject, slot, "OnUpgradeBtn");
            game.skillBtnListSlot[i] = slot;
        }
        game.artifactScrollPanel = Add<UIPanel>("artifactScrollPanel", ui);
        game.artifactUiGrid = Add<UIGrid>("artifactUiGrid", game.artifactScrollPanel.gameObject).gameObject;
        game.pausePanel = Obj("pausePanel", ui);
        // The pause panel and, below, the next-wave window start inactive, so show does not list
        // them and press refuses their buttons.
        game.pausePanel.SetActive(false);
        Wire(Obj("resumeBtn", game.pausePanel), ui, "OnResumeBtn");
        Wire(Obj("homeBtn", game.pausePanel), ui, "OnHomeBtn");
        game.helpCreateUnit = Obj("helpCreateUnit", ui);
        game.helpCreateUnitTxt = Label("helpCreateUnitTxt", game.helpCreateUnit);
        game.helpUpgUnit = Obj("helpUpgUnit", ui);
        game.helpUpgUnitTxt = Label("helpUpgUnitTxt", game.helpUpgUnit);
        game.popNextWnd = Obj("popNextWnd", ui);
        game.popNextWnd.SetActive(false);
        game.popClearMsg = Label("popClearMsg", game.popNextWnd);
        game.popNextMsg = Label("popNextMsg", game.popNextWnd);
        Wire(Obj("nextWaveBtn", game.popNextWnd), ui, "OnPopNextWaveBtn");
        game.getArtifactBtn = Wire(Obj("getArtifactBtn", ui), ui, "OnRandomArtifact");
        // The same button is stored twice: as an object in getArtifactBtn and as its UIButton in
        // artifactBuyBtn.
        game.artifactBuyBtn = game.getArtifactBtn.GetComponent<UIButton>();
        // Fill comes after the fields set by hand and before the Wire calls below, which use the
        // speed, buy and reset buttons it creates.
        Fill(game);
        Label("Label", game.getArtifactBtn, "GET");
        Buttons(ui, ui, "OnPauseBtn", "OnHelpBtn", "OnBuyGoldBtn", "OnIap_1_btn", "OnIap_2_btn", "OnIap_3_btn", "OnIap_4_btn", "OnIap_5_btn", "OnIap_6_btn");
        Wire(game.speedDefaultBtn, ui, "OnSpeedBtn");
        Wire(game.speedDoubleBtn, ui, "OnSpeedBtn");
        Wire(game.buyTicketBtn.gameObject, ui, "OnBuyTicketBtn");
        Wire(game.buyTicket10Btn.gameObject, ui, "OnBuyTicket10Btn");
        Wire(game.buyFoodBtn, ui, "OnBuyFoodBtn");
        Wire(game.resetSkillCoolBtn, ui, "OnResetSkillCoolBtn");
        Wire(game.viewAdBtn.gameObject, ui, "OnViewAdBtn");
        game.autoUseTicketBtn.target = ui;
        game.autoUseTicketBtn.functionName = "OnAutoUseTicketToggleBtn";

        CGameUiLanTrans lanTrans = ui.AddComponent<CGameUiLanTrans>();
        // These three are assigned before Fill so that Fill keeps them and fills only the
        // remaining fields.
        lanTrans.upgradeSpeedBtn = game.upgBtnListSlot[0].GetComponent<UIButton>();
        lanTrans.upgradeMaxBtn = game.upgBtnListSlot[1].GetComponent<UIButton>();
        lanTrans.upgradeGainBtn = game.upgBtnListSlot[2].GetComponent<UIButton>();
        Fill(lanTrans);
        return ui;
    }

    static void BuildScene()
    {
        HelpUI("UI/Prefabs/HelpUI_En");
        HelpUI("UI/Prefabs/HelpUI_Ko");
        Fill(Blank("UI/Prefabs/EftPrefab_NewWave").AddComponent<CNewWaveEft>());

        GameObject camera = Obj("Main Camera");
        // The MainCamera tag makes this the camera that Camera.main finds; it stands at z -10.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);

        GameObject uiRoot = Obj("UI Root");
        CUiManager uiManager = uiRoot.AddComponent<CUiManager>();
        GameObject warning = Prefab(null, Obj("WarningUI"));
        Fill(warning.AddComponent<CWarning>());
        Wire(Obj("touchBtn", warning), warning, "OnTouchScreen");
        // Warning, title, game and result UIs are built as prefabs with no parent and handed to
        // the manager.
        uiManager.WarningUI = warning;
        uiManager.TitleUI = BuildTitleUI();
        uiManager.GameUI = BuildGameUI();
        uiManager.ResultUI = Prefab(null, Obj("ResultUI"));

        // The "Camera" under UI Root is the root that show and press walk, and Path stops just
        // below it.
        GameObject uiCamera = Obj("Camera", uiRoot);
        CRealTimeRank rank = Obj("RealTimeRank", uiCamera).AddComponent<CRealTimeRank>();
        Fill(rank);
        // The rank's up, flat and down icons start hidden.
        rank.upIcon.SetActive(false);
        rank.flatIcon.SetActive(false);
        rank.downIcon.SetActive(false);
        // CModeControl.Start copies this sprite into the static loadingObj.
        GameObject loading = Add<UI2DSprite>("Loading", uiCamera).gameObject;

        GameObject modeControl = Obj("ModeControl");
        // The result screen's home button sends Set with "TitleMode"; Set finds the mode by child
        // name, so these names and the strings passed to Set must match.
        Wire(Obj("homeBtn", uiManager.ResultUI), modeControl, "Set", "TitleMode");
        modeControl.AddComponent<CModeControl>().loading = loading;
        CModeObject[] modes = {
            Obj("TitleMode", modeControl).AddComponent<CTitleMode>(),
            Obj("GameMode", modeControl).AddComponent<CGameMode>(),
            Obj("ResultMode", modeControl).AddComponent<CResultMode>() };
        ((CTitleMode)modes[0]).uiManager = uiManager;
        ((CGameMode)modes[1]).uiManager = uiManager;
        ((CResultMode)modes[2]).uiManager = uiManager;
        // All modes start inactive; CModeControl.Start calls Set("TitleMode"), which activates and
        // starts the first one.
        foreach (CModeObject mode in modes) mode.gameObject.SetActive(false);

        Obj("ADManager").AddComponent<CADManager>();
        Obj("BGManager").AddComponent<CBGManager>();
        Obj("WebNotice").AddComponent<CNoticeManager>().noticeUrl = "http://zalraria.example/notice/list.txt";

        // NGUI's viewport camera: its rect and size follow two corners, as the main camera sees them.
        GameObject viewportCamera = Obj("ViewportCamera");
        viewportCamera.AddComponent<Camera>();
        UIViewport viewport = viewportCamera.AddComponent<UIViewport>();
        viewport.topLeft = Obj("topLeft", viewportCamera).transform;
        // The corners span 8 units across and 5 units down in world space.
        viewport.topLeft.position = new Vector3(-4f, 2.5f, 0f);
        viewport.bottomRight = Obj("bottomRight", viewportCamera).transform;
        viewport.bottomRight.position = new Vector3(4f, -2.5f, 0f);
    }
}

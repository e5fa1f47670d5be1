// The host's part: the three scenes that the scripts name, built in code the way their inspectors wire
// them. Missing art is a blank placeholder named after the field it fills.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each builder creates a scene's objects and sets their fields directly, then Fill gives every
/// field still empty a blank child, so values set by hand always win over placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One product id shared by the store item, the banner, the remove-ads button and the purchase
    /// screen, so all of them refer to the same purchase.
    /// </summary>
    public const string RemoveAdsId = "remove_ads";

    public static void Register()
    {
        // These are the names passed to LoadScene, and to CustomLevelLoader.LoadLevel from NMenu;
        // Program loads "loading" first.
        SceneManager.Register("loading", Loading);
        SceneManager.Register("menu", Menu);
        SceneManager.Register("game", Game);
    }

    // Screen pixels to the world units of the UI camera (orthographic size 1).
    public static Vector3 Ui(float px, float py)
    {
        // Both axes are divided by half the height, so one world unit is half the screen height:
        // at 1080 by 1920, half is 960, and (270, 300) maps to (-0.28125, -0.6875, 0), the centre
        // to the origin and the top edge to y = 1.
        float half = Screen.height / 2f;
        return new Vector3((px - Screen.width / 2f) / half, (py - half) / half, 0);
    }

    static GameObject Child(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        // Zeroing the local position after parenting puts the child at its parent's position; the
        // active flag is applied last, once the object is in place.
        go.transform.localPosition = Vector3.zero;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Child(name, parent, active).AddComponent<T>();
    }

    // Fills every still-empty GameObject or component field of c with a blank child named after it.
    static void Fill(Component c)
    {
        // Only fields declared on the component's own class are filled, so inherited fields stay
        // as they are.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            // A field that already holds a live object is kept, which is why every caller sets its
            // own fields before calling Fill.
            if (f.GetValue(c) is UnityEngine.Object o && o != null)
            {
                continue;
            }
            if (f.FieldType == typeof(GameObject))
            {
                f.SetValue(c, Child(f.Name, c.transform));
            }
            else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
            {
                // A non-abstract component type gets a child carrying that component; abstract
                // types, lists, values and other fields are left alone.
                f.SetValue(c, Child(f.Name, c.transform).AddComponent(f.FieldType));
            }
        }
    }

    static List<T> Many<T>(string name, int count, Transform parent) where T : Component
    {
        List<T> list = new List<T>();
        for (int i = 0; i < count; i++)
        {
            // Children are numbered from zero, for example StaminaPac0, StaminaPac1 and
            // StaminaPac2.
            list.Add(Add<T>(name + i, parent));
        }
        return list;
    }

    static Transform UiRoot()
    {
        GameObject root = new GameObject("UI Root");
        // An orthographic size of 1 on the camera matches Ui, whose top edge is at y = 1.
        root.AddComponent<UIRoot>().manualHeight = 1000;
        Add<Camera>("UICamera", root.transform).orthographicSize = 1;
        return root.transform;
    }

    // A button with a LocalizeUIText label: its text is the localisation key.
    static GameObject Button(string name, Transform parent, string key, bool active = true)
    {
        GameObject go = Child(name, parent, active);
        // Button, Text and LocalizeUIText share one object, so GetComponent<Button>() on the
        // returned object finds the button, as the purchase screen does.
        go.AddComponent<Button>();
        go.AddComponent<Text>().text = key;
        go.AddComponent<LocalizeUIText>();
        return go;
    }

    static T Popup<T>(string name, Transform parent) where T : UITweener
    {
        // Popups start inactive; callers store the tweener's gameObject, since the fields they
        // fill take a GameObject.
        GameObject go = Child(name, parent, false);
        go.AddComponent<UISprite>();
        return go.AddComponent<T>();
    }

    static void Loading()
    {
        // A single non-consumable, with the same id for the generic store and for Google Play.
        new GameObject("DDDStoreManager").AddComponent<DDDStoreManager>().nonconsumables = new[]
        {
            new DDDItemBase { id = RemoveAdsId, idGooglePlay = RemoveAdsId, type = ProductType.NonConsumable }
        };
        new GameObject("CustomResourcesManager").AddComponent<CustomCode.CustomResourcesManager>();
        new GameObject("CustomLevelLoader").AddComponent<CustomLevelLoader>();
        Transform ui = UiRoot();

        GameObject local = Child("LocalInterface", ui);
        GameObject spinner = Child("Spinner", local.transform);
        spinner.AddComponent<RectTransform>();
        spinner.AddComponent<NURotator>().SpeedVector = new Vector3(0, 0, -180);
        Text loading = Add<Text>("Loading", local.transform);
        loading.text = "Loading";
        loading.gameObject.AddComponent<NULoadingLabel>();

        // The banner is a root object of its own, outside the UI root, and its panel and popups
        // hang under its own transform.
        BannerController banner = new GameObject("BannerController").AddComponent<BannerController>();
        banner.Show = true;
        banner.INAPP_ID = RemoveAdsId;
        banner.localInterface = local;
        banner.camera = ui.GetComponentInChildren<Camera>();
        banner.bannerPanel = Child("BannerPanel", banner.transform);
        banner.text1 = Child("text1", banner.bannerPanel.transform);
        banner.text1.AddComponent<LocalizedUILabel>().text = "watchvideo";
        banner.text2 = Child("text2", banner.bannerPanel.transform);
        banner.text2.AddComponent<LocalizedUILabel>().text = "removeads";
        banner.button = Add<UITexture>("BuyButton", banner.bannerPanel.transform);
        banner.noNet = Popup<TweenScale>("noNet", banner.transform).gameObject;
        banner.blackScreen = Popup<TweenAlpha>("blackScreen", banner.transform).gameObject;
        // Fill runs last, after every field set by hand, so only the fields left empty get
        // placeholders.
        Fill(banner);
    }

    static void Menu()
    {
        Transform ui = UiRoot();
        new GameObject("PlayerPrefsController").AddComponent<PlayerPrefsController>();
        new GameObject("OSXHandler").AddComponent<OSXHandler>();
        new GameObject("SimpleFpsCounter").AddComponent<SimpleFpsCounter>();
        new GameObject("About").AddComponent<About>();

        MacMainMenu mac = Add<MacMainMenu>("MacMainMenu", ui);
        mac.DifficultyPanel = Child("DifficultyPanel", mac.transform, false);
        NMenu nmenu = Add<NMenu>("NMenu", ui);
        // With HasSelectLevelMenu on, NMenu.OnPlayButton_Click opens SelectLevelPanel with its
        // three difficulty buttons instead of loading the game scene; the panel starts inactive,
        // and NMenu.Awake keeps it hidden.
        nmenu.HasSelectLevelMenu = true;
        nmenu.SelectLevelPanel = Child("SelectLevelPanel", nmenu.transform, false);
        Button("Easy", nmenu.SelectLevelPanel.transform, "easy");
        Button("Medium", nmenu.SelectLevelPanel.transform, "medium");
        Button("Hard", nmenu.SelectLevelPanel.transform, "hard");

        MovementMenu mm = Add<MovementMenu>("MovementMenu", ui);
        mm.Logo = Child("Logo", mm.transform);
        // A 200 by 100 rect, twice as wide as it is high.
        mm.Logo.AddComponent<Image>().sprite = new Sprite(new Rect(0, 0, 200, 100));
        mm.Logo.AddComponent<AspectRatioFitter>();
        mm.Logo.AddComponent<AspectRatioHelper>();
        mm.SettingsButton = Button("SettingsButton", mm.transform, "settings");
        mm._PlayButton = Button("PlayButton", mm.transform, "play");
        // The two underscore back buttons start hidden, while ButtonBack stays active.
        mm._MyButtonBack = Button("BackButton", mm.transform, "back", false);
        mm._MyButtonBackSelect = Button("BackSelectButton", mm.transform, "back", false);
        mm.ButtonBack = Button("ButtonBack", mm.transform, "back");
        // NewGame and Continue sit in a group that starts hidden.
        mm._GroupButtons = Child("GroupButtons", mm.transform, false);
        Button("NewGame", mm._GroupButtons.transform, "newgame");
        Button("Continue", mm._GroupButtons.transform, "continue");

        SelectPac pac = Add<SelectPac>("SelectPac", ui);
        pac.WidgetSelect = Child("WidgetSelect", pac.transform, false);
        Transform shop = pac.WidgetSelect.transform;
        pac.Selector1 = Child("Selector1", shop, false);
        pac.Selector2 = Child("Selector2", shop, false);
        pac.Selector3 = Child("Selector3", shop, false);
        // Three numbered sprites for each pack list, all under the hidden WidgetSelect, like the
        // three selectors.
        pac.ForegionStaminaPac = Many<UISprite>("StaminaPac", 3, shop);
        pac.ForegionFuellPac = Many<UISprite>("FuellPac", 3, shop);
        Button("PlayPack", shop, "play").AddComponent<PlayLevel>();
        Fill(pac);

        // HighScore has no field set by hand, so every GameObject or component field it declares
        // becomes a placeholder.
        Fill(Add<HighScore>("HighScore", ui));

        // The remove-ads button gets its popups as children of itself, and is later handed to the
        // purchase screen as removeAdsButton.
        BuyRemoveAds remove = Button("RemoveAdsButton", ui, "removeads").AddComponent<BuyRemoveAds>();
        remove.INAPP_ID = RemoveAdsId;
        remove.noNet = Popup<TweenScale>("noNet", remove.transform).gameObject;
        remove.blackScreen = Popup<TweenAlpha>("blackScreen", remove.transform).gameObject;

        BHInAppStoreManager store = Add<BHInAppStoreManager>("PurchaseScreen", ui);
        store.InAppId = RemoveAdsId;
        store.noConnect = Popup<TweenScale>("noConnect", store.transform).gameObject;
        store.blackScreen = Popup<TweenAlpha>("blackScreen", store.transform).gameObject;
        store.Exit = Button("Exit", store.transform, "back").GetComponent<Button>();
        store.Cross = Button("Cross", store.transform, "removeads").GetComponent<Button>();
        Button("Restore", store.transform, "restore");
        store.removeAdsButton = remove.gameObject;
        // The two triggers and the slider are added with no fields set.
        Add<UIEventTrigger>("NoAdsTrigger", store.transform);
        Add<EventTrigger>("ExitTrigger", store.transform);
        Add<UISlider>("VolumeSlider", store.transform);

        BannerSetup setup = Add<BannerSetup>("BannerSetup", ui);
        setup.uiRoot = ui.GetComponent<UIRoot>();
        Fill(setup);
        // SetBanner is called only after uiRoot and the placeholders are in place; no other
        // builder calls a game method itself.
        setup.SetBanner();

        // AnimateTrick sits next to a UITexture on the same object, with a timer of 0.5 and three
        // textures named Trick0 to Trick2.
        AnimateTrick trick = Child("Trick", ui).AddComponent<UITexture>().gameObject.AddComponent<AnimateTrick>();
        trick.timer = 0.5f;
        for (int i = 0; i < 3; i++)
        {
            trick.texture.Add(new Texture { name = "Trick" + i });
        }
        Add<Image>("MissingImage", ui).gameObject.AddComponent<MissingImageColor>();
    }

    /// <summary>
    /// Clips default to 2 seconds; the looping station, breath and music clips are given 30 or 60.
    /// </summary>
    static AudioClip Clip(string name, float length = 2f)
    {
        return new AudioClip(name, length);
    }

    // A station object that the player can reach, look at (sphere collider) and see highlighted.
    static GameObject Prop(string name, Transform parent, Vector3 position)
    {
        GameObject go = Child(name, parent);
        go.transform.position = position;
        go.AddComponent<SphereCollider>().radius = 1.5f;
        go.AddComponent<Renderer>();
        // The tween starts disabled, so the white-to-red ping-pong runs only once something
        // enables it.
        TweenColor tween = go.AddComponent<TweenColor>();
        tween.from = Color.white;
        tween.to = Color.red;
        tween.style = UITweener.Style.PingPong;
        tween.enabled = false;
        return go;
    }

    static T Control<T>(string name, Transform ui, Camera cam, float px, float py) where T : CNAbstractController
    {
        T control = Add<T>(name, ui);
        // Placed from pixel coordinates through Ui and sized 0.5 by 0.5 world units; at 960 pixels
        // a unit that is a 480-pixel square, so the move joystick at (270, 300) covers x 30 to 510
        // and y 60 to 540.
        control.transform.position = Ui(px, py);
        // Every control gets the UI camera, so the Camera.main fallback in
        // CNAbstractController.ParentCamera is never reached.
        control.ParentCamera = cam;
        control.TouchZoneSize = new Vector2(0.5f, 0.5f);
        return control;
    }

    static void Game()
    {
        Transform ui = UiRoot();
        Camera uiCamera = ui.GetComponentInChildren<Camera>();
        NGameMenu menu = Add<NGameMenu>("NGameMenu", ui);
        // Only GamePanel starts active; NGameMenu.SetState then keeps exactly one of the four
        // panels on.
        menu.GamePanel = Child("GamePanel", ui);
        menu.PausePanel = Child("PausePanel", ui, false);
        menu.LossPanel = Child("LossPanel", ui, false);
        menu.WinPanel = Child("WinPanel", ui, false);
        new GameObject("SoundPlayer").AddComponent<SoundPlayer>();

        // The station: the mission table's 19 targets a row apart, the food, the doors and the shuttle.
        Transform station = new GameObject("Station").transform;
        GameObject loca = Child("Loca", station);
        List<GameObject> targets = new List<GameObject>();
        for (int i = 0; i < 19; i++)
        {
            // Targets stand 30 units apart along x at z = 10: Target0 at x 0, Target18 at x 540.
            targets.Add(Prop("Target" + i, station, new Vector3(30 * i, 0, 10)));
        }
        FoodForPlayer food = Add<FoodForPlayer>("Food", station);
        food.Foods = new List<GameObject> { Prop("Food0", station, new Vector3(-20, 0, 0)) };

        InterectiveObjects objects = Add<InterectiveObjects>("InterectiveObjects", station);
        objects.NormalCabel = Child("NormalCabel", station, false);
        // The intact cable and its two parts start hidden.
        objects.NormalCabelParts = new[] { Child("CabelPart0", station, false), Child("CabelPart1", station, false) };
        objects.ShattleAnimation = Child("ShattleAnimation", station);
        // Both animators start disabled.
        objects.ShattleAnimation.AddComponent<Animator>().enabled = false;
        objects.Sputnik = Child("Sputnik", station);
        objects.Sputnik.AddComponent<Animator>().enabled = false;
        objects.DoorIN_MoveTo = Child("DoorIN_MoveTo", station);
        // The two door marks face opposite ways, turned 90 degrees to either side about y.
        objects.DoorIN_MoveTo.transform.rotation = Quaternion.Euler(0, 90, 0);
        objects.DoorOUT_MoveTo = Child("DoorOUT_MoveTo", station);
        objects.DoorOUT_MoveTo.transform.rotation = Quaternion.Euler(0, -90, 0);
        Fill(objects);

        Missions missions = Add<Missions>("Missions", station);
        // Missions gets the same list object as targets, not a copy; RandPosObj starts empty.
        missions.MissionOfObject = targets;
        missions.RandPosObj = new List<GameObject>();
        missions.MusicLose = Clip("Lose");
        missions.MusicWon = Clip("Won");

        GameObject player = new GameObject("Player");
        // The player is a root object, outside the station.
        player.AddComponent<Rigidbody>();
        Camera main = Add<Camera>("Main Camera", player.transform);
        // The MainCamera tag is what Camera.main looks up.
        main.gameObject.tag = "MainCamera";
        main.orthographicSize = 5;
        missions._Player = player;
        PlayerController controller = player.AddComponent<PlayerController>();
        // The move stick is bottom left and the look stick bottom right, both 300 pixels up; the
        // two touchpads sit at 1600, which Ui maps to y of about 0.67.
        controller.NJoy = Control<CNJoystick>("MoveJoystick", ui, uiCamera, 270, 300);
        // A drag radius of 0.2 world units is 192 pixels at 960 pixels a unit, so a finger that
        // far from the stick's centre gives a full axis.
        controller.NJoy.DragRadius = 0.2f;
        controller.Loca = loca;
        controller.Scafander = Clip("Scafander");
        controller.PanelControllAccess = Clip("PanelControllAccess");
        controller._Lose = Clip("Lose");
        controller._MissionCompl = Clip("MissionCompl");
        // Both player sounds are children of the player and carry 30-second clips.
        controller.StationSound = Add<AudioSource>("StationSound", player.transform);
        controller.StationSound.clip = Clip("Station", 30);
        controller._PlayerSound = Add<AudioSource>("PlayerSound", player.transform);
        controller._PlayerSound.clip = Clip("Breath", 30);
        LookOnTarget look = player.AddComponent<LookOnTarget>();
        look.NJoy = Control<CNJoystick>("LookJoystick", ui, uiCamera, 810, 300);
        look.NJoy.DragRadius = 0.2f;
        look.CameraTform = main.transform;
        Control<CNTouchpad>("Touchpad", ui, uiCamera, 270, 1600);
        Control<CNThrowableTouchpad>("ThrowableTouchpad", ui, uiCamera, 810, 1600);

        // The HUD.
        GUIControl hud = Add<GUIControl>("HUD", menu.GamePanel.transform);
        hud._CentreScreen = Add<UISprite>("_CentreScreen", hud.transform);
        // _CentreScreen gets a full-turn and a 1.5 scale tween, SprtScore a 1.2 scale and
        // SprtStamina a red tint.
        hud._CentreScreen.gameObject.AddComponent<TweenRotation>().to = new Vector3(0, 0, -360);
        hud._CentreScreen.gameObject.AddComponent<TweenScale>().to = new Vector3(1.5f, 1.5f, 1);
        hud.SprtScore = Add<UISprite>("SprtScore", hud.transform);
        hud.SprtScore.gameObject.AddComponent<TweenScale>().to = new Vector3(1.2f, 1.2f, 1);
        hud.SprtStamina = Add<UISprite>("SprtStamina", hud.transform);
        hud.SprtStamina.gameObject.AddComponent<TweenColor>().to = Color.red;
        hud.SprtTimer = Add<UISprite>("SprtTimer", hud.transform);
        // The timer's red tint ping-pongs but starts disabled.
        TweenColor timerColor = hud.SprtTimer.gameObject.AddComponent<TweenColor>();
        timerColor.to = Color.red;
        timerColor.style = UITweener.Style.PingPong;
        timerColor.enabled = false;
        hud.ListSprtMissions = new List<GameObject>();
        hud.ListSprtGoals = new List<GameObject>();
        // Twelve mission and twelve goal slots, Mission0 to Mission11 and Goal0 to Goal11, all
        // hidden.
        for (int i = 0; i < 12; i++)
        {
            hud.ListSprtMissions.Add(Child("Mission" + i, hud.transform, false));
            hud.ListSprtGoals.Add(Child("Goal" + i, hud.transform, false));
        }
        // The prompts show only while a target is in range, the control hints only on the desktop
        hud.SprtUSE_iOS = Child("SprtUSE_iOS", hud.transform, false);
        hud.SprtUSE_MAC = Child("SprtUSE_MAC", hud.transform, false);
        hud.WidgetSlider = Child("WidgetSlider", hud.transform, false);
        hud.WidgetControl = Child("WidgetControl", hud.transform, false);
        hud._MyCamera = main;
        hud.ApplyControlPanel = Clip("ApplyControlPanel");
        hud.UseRepear = Clip("UseRepear");
        // Fill runs after the fields set by hand, as in the other builders.
        Fill(hud);
        Add<TouchOnObjects>("HelpButton", menu.GamePanel.transform);

        // NJoystick sits on a UIWidget, with a Stick widget as its child.
        NJoystick njoy = Add<UIWidget>("NJoystick", ui).gameObject.AddComponent<NJoystick>();
        Add<UIWidget>("Stick", njoy.transform);
        // A separate Canvas root holding a 200-pixel base centred horizontally at (540, 1300) on
        // the 1080-wide screen, with an 80-pixel stick inside it.
        GameObject canvas = new GameObject("Canvas");
        CanvasJoystick cjoy = Add<CanvasJoystick>("CanvasJoystick", canvas.transform);
        Image pad = Add<Image>("Base", cjoy.transform);
        pad.rectTransform.sizeDelta = new Vector2(200, 200);
        pad.rectTransform.position = new Vector3(540, 1300, 0);
        Add<Image>("Stick", pad.transform).rectTransform.sizeDelta = new Vector2(80, 80);

        UIViewport viewport = Add<UIViewport>("ViewportCamera", ui);
        viewport.sourceCamera = main;
        // The corners are children of the player at (-2, 2, 5) and (2, -2, 5): a 4 by 4 square
        // five units ahead that moves with the player.
        viewport.topLeft = Child("ViewTopLeft", player.transform).transform;
        viewport.topLeft.localPosition = new Vector3(-2, 2, 5);
        viewport.bottomRight = Child("ViewBottomRight", player.transform).transform;
        viewport.bottomRight.localPosition = new Vector3(2, -2, 5);

        AudioSource music = Add<AudioSource>("Music", station);
        music.clip = Clip("Space", 60);
        music.gameObject.AddComponent<AudioFader>().To = 1;
        AudioSource ambient = Add<AudioSource>("Ambient", station);
        ambient.clip = Clip("Hum", 5);
        // The ambient source does not play on awake; CustomAudioSource is set to start it and to
        // loop between the hum and a 1-second beep, with an interval of 10.
        ambient.playOnAwake = false;
        CustomAudioSource custom = ambient.gameObject.AddComponent<CustomAudioSource>();
        custom.AutoPlay = true;
        custom.CustomLoop = true;
        custom.LoopInterval = 10;
        custom.LoopSounds = new[] { ambient.clip, Clip("Beep", 1) };
        ParticleSystem sparks = Add<ParticleSystem>("Sparks", station);
        sparks.duration = 2;
        // The sparks last 2 seconds and carry AutoDestroyParticles.
        sparks.gameObject.AddComponent<AutoDestroyParticles>();
    }
}

// Does the Unity editor's part: builds the game's Menu and Battle scenes as their scene files would
// load, with the Inspector's references and button wiring, and registers the menu prefabs. Art is
// blank objects; the only animation clips are the mode buttons' events.
using Spine.Unity;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static class Scenes
{
    /// <summary>
    /// Inactive root of the prefab templates; it stays null until the first Build, and BuildPrefabs
    /// then keeps it across scene loads.
    /// </summary>
    static GameObject prefabs;
    /// <summary>
    /// Templates that later scene builds hand to their components: the reward row, the shop item
    /// and the trajectory point.
    /// </summary>
    static GameObject rewardTemplate, iapItem, trajectoryPoint;

    public static void Build(string name)
    {
        // The prefabs are built on the first Build, whatever the scene, so both scenes can use
        // them.
        if (prefabs == null)
            BuildPrefabs();
        if (name == "Menu")
            BuildMenu();
        else if (name == "Battle")
            BuildBattle();
        else
            Debug.Log("Scene " + name + " is not in this build: it is empty");
    }

    /// <summary>
    /// A parentless object starts inactive, so the components added next are not woken before their
    /// fields are set; each scene builder activates its roots at the end. Children keep their local
    /// position, and they stay inactive in the hierarchy under an inactive root.
    /// </summary>
    static GameObject Node(string name, GameObject parent, int layer = 0)
    {
        var go = new GameObject(name) { layer = layer };
        if (parent == null)
            go.SetActive(false);
        else
            go.transform.SetParent(parent.transform, false);
        return go;
    }

    static T Add<T>(string name, GameObject parent) where T : Component => Node(name, parent).AddComponent<T>();

    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>A button whose click calls the method, as the Inspector wires its onClick.</summary>
    static Button Wire(GameObject go, UnityAction call)
    {
        var button = go.AddComponent<Button>();
        // A persistent listener is stored in the event itself, the way an entry saved from the
        // Inspector is, not added by AddListener.
        UnityEventTools.AddPersistentListener(button.onClick, call);
        return button;
    }

    /// <summary>
    /// Under the inactive prefabs root the template never runs. A Menu type also gets a Canvas, and
    /// its root object, not the component, is registered in Menu.Prefabs under the component's
    /// type.
    /// </summary>
    static T Prefab<T>(string name) where T : Component
    {
        var root = Node(name, prefabs);
        if (typeof(Menu).IsAssignableFrom(typeof(T)))
        {
            root.AddComponent<Canvas>();
            Menu.Prefabs[typeof(T)] = root;
        }
        return root.AddComponent<T>();
    }

    /// <summary>
    /// A top-level screen with a canvas, left inactive until its scene builder turns it on.
    /// </summary>
    static T SceneScreen<T>(string name) where T : Component
    {
        var root = Node(name, null);
        root.AddComponent<Canvas>();
        return root.AddComponent<T>();
    }

    static void BuildPrefabs()
    {
        prefabs = Node("Prefabs", null);
        // Kept across LoadScene, so the objects registered in Menu.Prefabs stay alive and the
        // templates are built only once.
        Object.DontDestroyOnLoad(prefabs);

        var template = Prefab<PlayerRewardTemplate>("Reward");
        template.NameText = Label("Name", template.gameObject);
        template.NumberText = Label("Number", template.gameObject);
        rewardTemplate = template.gameObject;

        var item = Prefab<IAPItem>("IAPItem");
        var go = item.gameObject;
        // The item's own object is its button, and a click calls Buy.
        item.MainButton = Wire(go, item.Buy);
        item.BackgroundImage = Add<Image>("Background", go);
        item.IconImage = Add<Image>("Icon", go);
        item.SaleImage = Add<Image>("Sale", go);
        item.GoldValueText = Label("Gold", go);
        item.GoldValueObject = item.GoldValueText.gameObject;
        item.ValueText = Label("Value", go);
        item.TextValueObject = item.ValueText.gameObject;
        item.PriceText = Label("Price", go);
        item.DescriptionText = Label("Description", go);
        // The description label starts hidden.
        item.DescriptionText.gameObject.SetActive(false);
        iapItem = go;

        // The point copied along a trajectory, given to each Trajectory that BuildBattle makes.
        trajectoryPoint = Add<SpriteRenderer>("Point", prefabs).gameObject;

        BuildMainMenu();

        var settings = Prefab<SettingsScreen>("SettingsScreen");
        go = settings.gameObject;
        // Each toggle's label object is also its button; the label text keeps a {0} slot for the
        // current setting.
        Wire((settings.SoundText = Label("Sound", go, "Sound: {0}")).gameObject, settings.ToggleSound);
        Wire((settings.MusicText = Label("Music", go, "Music: {0}")).gameObject, settings.ToggleMusic);
        Wire((settings.BloodText = Label("Blood", go, "Blood: {0}")).gameObject, settings.ToggleBlood);
        Wire((settings.NotificationsText = Label("Notifications", go, "Notifications: {0}")).gameObject, settings.ToggleNotifications);
        Wire(Node("BugReport", go), settings.SendBugReport);
        Wire(Node("Facebook", go), settings.GoFacebook);
        foreach (var c in new[] { "R", "L" })
            UnityEventTools.AddStringPersistentListener(Add<Button>(c, go).onClick, settings.CodeInput, c);
        settings.RestorePurchasesButton = Wire(Node("RestorePurchases", go), settings.RestorePurchases);

        var shop = Prefab<IAPScreen>("IAPScreen");
        // The shop gets the item template to copy, and the scroll snap's object serves as the item
        // list.
        shop.IAPItemPrefab = iapItem;
        shop.IAPTitle = Label("Title", shop.gameObject);
        shop.IAPItemsScroll = Add<HorizontalScrollSnap>("Items", shop.gameObject);
        shop.IAPItemList = shop.IAPItemsScroll.gameObject;

        var noAds = Prefab<NoAdsScreen>("NoAdsScreen");
        // These fields hold GameObjects, so the labels' and image's objects are stored.
        noAds.PriceText = Label("Price", noAds.gameObject).gameObject;
        noAds.DiscountText = Label("Discount", noAds.gameObject).gameObject;
        noAds.CrossLine = Add<Image>("CrossLine", noAds.gameObject).gameObject;
        noAds.NoConnectionText = Label("NoConnection", noAds.gameObject, "No connection").gameObject;
        Wire(Node("Buy", noAds.gameObject), noAds.OnClickBuy);

        var selection = Prefab<CharacterSelectionScreen>("CharacterSelectionScreen");
        Wire(Node("Start", selection.gameObject), selection.StartBattle);
        Prefab<TournamentSelectionScreen>("TournamentSelectionScreen");
        Prefab<EndGameScreen>("EndGameScreen");
    }

    static void BuildMainMenu()
    {
        var menu = Prefab<MainMenuScreen>("MainMenuScreen");
        var go = menu.gameObject;
        // Each of the four mode buttons is paired with the menu's handler for it; the object name
        // comes from the enum value, for example "PlayButton".
        foreach (var (type, pressed) in new (MainMenuButton.MainMenuButtonType, UnityAction)[] {
                     (MainMenuButton.MainMenuButtonType.Play, menu.OnPlayPressed), (MainMenuButton.MainMenuButtonType.Birds, menu.OnBirdsPressed),
                     (MainMenuButton.MainMenuButtonType.Multiplayer, menu.OnMultiplayerPressed), (MainMenuButton.MainMenuButtonType.Tournament, menu.OnTournamentPressed) })
        {
            var button = Add<MainMenuButton>(type + "Button", go);
            button.ButtonType = type;
            button.Button = Wire(button.gameObject, pressed);
            button.PlayAnimator = button.gameObject.AddComponent<Animator>();
            // The "IsCounter" key holds one clip and "IsUnlock" holds three, in this order; they
            // are the only clips built.
            button.PlayAnimator.Clips["IsCounter"] = new[] { "CounterUp" };
            button.PlayAnimator.Clips["IsUnlock"] = new[] { "CounterUp", "UnlockEnd", "UnlockEndAnimation" };
            button.LabelText = Label("Label", button.gameObject);
            button.Icon = Add<Image>("Icon", button.gameObject);
            button.Lock = Add<Image>("Lock", button.gameObject);
            button.SkeletonAnimation = Add<SkeletonAnimation>("Skeleton", button.gameObject);
            // The skeleton child gets a MeshRenderer on the same object.
            button.SkeletonAnimation.gameObject.AddComponent<MeshRenderer>();
        }
        Wire(Node("SettingsButton", go), menu.OnSettingsPressed);
        menu.NoAdsButton = Wire(Node("NoAdsButton", go), menu.OnNoAdsPressed).gameObject;
        menu.DiamondMembershipButton = Wire(Node("DiamondMembershipButton", go), menu.OnDiamondMembershipPressed).gameObject;
        var shop = Add<OpenIAPButton>("OpenIAPButton", go);
        Wire(shop.gameObject, shop.OpenIAP);
        // The leaderboard button gets a Button with no listener wired.
        Add<OpenLeaderboardButton>("LeaderboardButton", go).gameObject.AddComponent<Button>();
        Add<StubGoldLabel>("Gold", go).gameObject.AddComponent<Text>();
        var particles = Add<GoldParticles>("GoldParticles", go);
        // The particles' renderer is added disabled.
        particles.gameObject.AddComponent<MeshRenderer>().enabled = false;
        particles.Animation = particles.gameObject.AddComponent<SkeletonAnimation>();
        particles.TypeAnimation = "AchieveCoins";
        var rewards = Add<PlayerRewardsScreen>("Rewards", go);
        rewards.gameObject.AddComponent<VerticalScrollSnap>();
        // Reward rows are made from the reward template, inside the Content child.
        rewards.RewardTemplate = rewardTemplate;
        rewards.RewardsContextContainer = Node("Content", rewards.gameObject);
        rewards.AchivementsNumberText = Label("Achievements", rewards.gameObject);
    }

    /// <summary>
    /// A SpineController with its SkeletonAnimation on the same object, as BuildMenu's showcase and
    /// Fighter both need.
    /// </summary>
    static SpineController Skeleton(GameObject go)
    {
        var spine = go.AddComponent<SpineController>();
        spine.Skeleton = go.AddComponent<SkeletonAnimation>();
        return spine;
    }

    static void BuildMenu()
    {
        var camera = Add<Camera>("Main Camera", null).gameObject;
        var player = Add<Player>("Player", null).gameObject;
        var splash = SceneScreen<SplashScreen>("SplashScreen").gameObject;
        var start = SceneScreen<StartScreen>("StartScreen").gameObject;
        var character = Node("CurrentCharacter", null);
        character.AddComponent<CurrentCharacterShowcase>().SpineController = Skeleton(character);
        var persistent = SceneScreen<PersistentScreen>("PersistentScreen").gameObject;
        Add<StubGoldLabel>("Gold", persistent).gameObject.AddComponent<Text>();
        // All roots were built inactive, so every reference is set before any of them wakes; they
        // are turned on in this order.
        foreach (var root in new[] { camera, player, splash, start, character, persistent })
            root.SetActive(true);
    }

    /// <summary>
    /// The left fighter is the player and the right one the bot. The root and all its children are
    /// on the Characters layer, which Character.Fire's overlap mask looks for. The weapon origin
    /// sits 0.6 toward the enemy's side. The head collider's parent is named "head", which is what
    /// Fire checks for a headshot; the body gets a 0.8 by 2 box.
    /// </summary>
    static Character Fighter(string name, float x, bool left)
    {
        var layer = LayerMask.NameToLayer("Characters");
        var root = Node(name, null, layer);
        root.transform.position = new Vector3(x, 1f, 0f);
        var character = root.AddComponent<Character>();
        character.IsLeft = left;
        character.IsBot = !left;
        character.Weapon = new WeaponData();
        character.SpineController = Skeleton(root);
        character.SpineController.WeaponOrigin = Node("weapon", root, layer).transform;
        character.SpineController.WeaponOrigin.localPosition = new Vector3(left ? 0.6f : -0.6f, 1f, 0f);
        var head = Node("head", root, layer);
        head.transform.localPosition = new Vector3(0f, 1.35f, 0f);
        Node("collider", head, layer).AddComponent<CircleCollider2D>().radius = 0.35f;
        Node("collider", Node("body", root, layer), layer).AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 2f);
        return character;
    }

    /// <summary>
    /// A Trajectory that draws with the shared point template in white.
    /// </summary>
    static Trajectory Trajectory(GameObject go)
    {
        var trajectory = go.AddComponent<Trajectory>();
        trajectory.PointPrefab = trajectoryPoint;
        trajectory.Color = Color.white;
        return trajectory;
    }

    /// <summary>
    /// The camera stands back at z -10. The ground is 40 wide and 1 high, centred at y -0.5, so its
    /// top is at y 0, and it is on the Level layer. The player stands at x -4 and the bot at x 4.
    /// </summary>
    static void BuildBattle()
    {
        var camera = Add<Camera>("Main Camera", null);
        camera.transform.position = new Vector3(0f, 1f, -10f);
        var ground = Node("Ground", null, LayerMask.NameToLayer("Level"));
        ground.transform.position = new Vector3(0f, -0.5f, 0f);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(40f, 1f);
        var player = Fighter("Player", -4f, true);
        var bot = Fighter("Bot", 4f, false);
        player.gameObject.AddComponent<CharacterDebugController>();

        var ui = Node("UI", null);
        ui.AddComponent<Canvas>();
        // The move timer lives on a label object, with a scale value of 0.5.
        Label("MoveTimer", ui).gameObject.AddComponent<MoveTimer>().ScaleValue = 0.5f;
        var panel = Add<CurrentPlayerPanel>("CurrentPlayerPanel", ui);
        panel.gameObject.AddComponent<Animator>();
        panel.PlayerText = Label("Player", panel.gameObject);

        var aim = Add<AimController>("Aim", null);
        Trajectory(aim.gameObject);
        aim.gameObject.AddComponent<PowerClicker>();
        // The aim root has its own trajectory and power clicker; the tutorial trajectory is a
        // second one on a child.
        aim.TutorialTrajectory = Trajectory(Node("TutorialTrajectory", aim.gameObject));
        var meter = Node("PowerMeter", ui);
        aim.AimPanel = (RectTransform)meter.transform;
        aim.PowerText = Label("Power", meter);
        aim.AngleText = Label("Angle", meter);

        var manager = Add<BattleManager>("BattleManager", null);
        manager.PlayerA = player;
        manager.PlayerB = bot;
        // The battle manager's camera control goes on the camera, and BattleManager moves it to
        // whoever has the turn.
        manager.CamControl = camera.gameObject.AddComponent<CamControl>();
        manager.AimController = aim;
        manager.CurrentPlayerPanel = panel;
        Wire(Node("Leave", ui), manager.LeaveBattle);
        // The manager is turned on last, after the camera, fighters, UI and aim it uses when the
        // battle starts.
        foreach (var root in new Component[] { camera, ground.transform, player, bot, ui.transform, aim, manager })
            root.gameObject.SetActive(true);
    }
}

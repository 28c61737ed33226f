/*
 * Builds the game's objects in code and drives it by text commands. Setup records the latest
 * input-enable state, fills the store's localized prices and hands MakePrefabs, BuildRoom and
 * BuildMainMenu to Engine. BuildRoom reads the panel templates that MakePrefabs stores in static
 * fields, so the prefabs must exist before the room is built. Execute parses one command line and
 * acts on the running scene: it invokes buttons, raises GameActions events, instantiates bullets
 * or grenades, or advances time in fixed frames through Wait.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part, and no more: the prefabs and the two scenes that the editor would hold, the
/// store's prices, frames, and the commands that stand in for the player's gun and the enemies.
/// </summary>
public static class Host
{
    /// <summary>
    /// Each Engine.Step advances this much time. Wait turns seconds into frames with it, so 0.5 s
    /// gives 0.5 / (1/60) = 30 steps.
    /// </summary>
    public const float FrameTime = 1f / 60f;
    /// <summary>
    /// The prices in Setup match these ids by index. BuildMainMenu makes one buy button, one price
    /// label and one description for each entry.
    /// </summary>
    public static readonly string[] Products = { "mrshot_coins1", "mrshot_coins2", "mrshot_coins3", "mrshot_coins4", "mrshot_noads" };

    private static GameObject enemyPrefab, hostagePrefab, spawnEffectPrefab, bulletPrefab, grenadePrefab;
    private static UI_WinPanel winPanel;
    private static UI_LosePanel losePanel;
    private static UI_WorldBegin worldPanel;
    /// <summary>
    /// Mirrors the last OnInputEnableChanged value. It starts false, so "shoot" is refused until
    /// something raises true.
    /// </summary>
    private static bool inputEnabled;

    public static void Setup()
    {
        // Once enemyPrefab has been made, later calls return here and do not register the input
        // handler or the scenes a second time.
        if (enemyPrefab != null)
            return;
        GameActions.OnInputEnableChanged.Register(enabled => inputEnabled = enabled);
        // Paired with Products by index, so this array needs at least as many entries as Products.
        string[] prices = { "$0.99", "$1.99", "$4.99", "$9.99", "$2.99" };
        for (int i = 0; i < Products.Length; i++)
            UnityPurchasing.localizedPrices[Products[i]] = prices[i];
        Engine.MakePrefabs(MakePrefabs);
        Engine.RegisterScene("KillingSpreeGameModeRoom", BuildRoom);
        Engine.RegisterScene("MainMenu", BuildMainMenu);
    }

    /// <summary>
    /// Creates a named object at local (x, y) with z 0. A null parent leaves it at the root.
    /// </summary>
    private static GameObject Make(string name, Transform parent = null, float x = 0f, float y = 0f)
    {
        GameObject made = new GameObject(name);
        made.transform.SetParent(parent);
        made.transform.localPosition = new Vector3(x, y);
        return made;
    }

    /// <summary>
    /// Adds the component, then sets each named field through Engine.Set in the order given. It
    /// returns the component so callers can keep using it.
    /// </summary>
    private static T Add<T>(GameObject target, params (string field, object value)[] fields) where T : Component
    {
        T component = target.AddComponent<T>();
        foreach ((string field, object value) in fields)
            Engine.Set(component, field, value);
        return component;
    }

    private static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Button ButtonFor(string name, Transform parent, UnityAction action)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(action);
        return button;
    }

    private static SpriteRenderer SpriteOn(GameObject target, string sprite)
    {
        SpriteRenderer renderer = target.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite { name = sprite };
        return renderer;
    }

    /// <summary>
    /// Each label becomes a child Text named after it and fills the field named by the lowercased
    /// label plus "Text". For example, "Stars" fills starsText and "Money" fills moneyText.
    /// </summary>
    private static T Panel<T>(string name, params string[] labels) where T : Component
    {
        GameObject panel = Make(name);
        return Add<T>(panel, labels.Select(label => (label.ToLower() + "Text", (object)Label(label, panel.transform))).ToArray());
    }

    private static void MakePrefabs()
    {
        enemyPrefab = Make("Enemy");
        enemyPrefab.AddComponent<Collider2D>();
        enemyPrefab.AddComponent<Rigidbody2D>();
        // Head comes first and body second, the same order as the world sprite lists in BuildRoom,
        // because SetEnemiesSkins assigns sprites[i % count] by index.
        Add<EnemySkin>(enemyPrefab).skinParts = new List<SpriteRenderer> { SpriteOn(Make("Head", enemyPrefab.transform, 0f, 0.5f), "enemy_head"), SpriteOn(Make("Body", enemyPrefab.transform), "enemy_body") };
        // The kill command finds the enemy by looking up this child name.
        Make("EnemyBulletHitBox", enemyPrefab.transform).AddComponent<Collider2D>();
        hostagePrefab = SpriteOn(Make("Hostage"), "hostage").gameObject;
        hostagePrefab.AddComponent<Collider2D>();
        spawnEffectPrefab = Make("SpawnEffect");
        // Registers level prefabs 1 to 3 under the same path form that LevelsFactory.SpawnLevel
        // loads.
        for (int levelId = 1; levelId <= 3; levelId++)
        {
            GameObject level = Make("Level");
            for (int i = 0; i < 3; i++)
                MakeSpawn(level.transform, true, -3f + 3f * i, 1f);
            // One hostage spawn sits below the enemy spawns, at (0, -2).
            MakeSpawn(level.transform, false, 0f, -2f);
            Engine.RegisterPrefab("Levels/KillingSpree/" + levelId, level);
        }

        // The win, lose and world panels are kept only in fields. BuildRoom passes them on as the
        // prefabs that get instantiated.
        UI_WinPanel win = Panel<UI_WinPanel>("WinPanel", "Stars", "Money");
        ButtonFor("Next", win.transform, win.OnNext);
        winPanel = win;
        losePanel = Panel<UI_LosePanel>("LosePanel", "Reason");
        ButtonFor("Revive", losePanel.transform, losePanel.OnRevive);
        worldPanel = Panel<UI_WorldBegin>("WorldPanel", "World");
        // RateAppPanel takes no labels, so no fields are set on it; the "Rate us!" text is added
        // afterwards as a plain child.
        RateAppPanel rate = Panel<RateAppPanel>("RateAppPanel");
        Label("RateUs", rate.transform, "Rate us!");
        // This is the path RateAppPanel.TryToShowRateAppPanel loads.
        Engine.RegisterPrefab("UI/RateAppPanel", rate.gameObject);

        bulletPrefab = Make("Bullet");
        // The layer numbers come from GameData.
        bulletPrefab.layer = GameData.BULLET_LAYER;
        bulletPrefab.AddComponent<BulletBehaviour>();
        bulletPrefab.AddComponent<Collider2D>();
        grenadePrefab = Make("Grenade");
        grenadePrefab.layer = GameData.GRENADE_LAYER;
        grenadePrefab.AddComponent<Rigidbody2D>();
        grenadePrefab.AddComponent<Collider2D>();
        SpriteOn(grenadePrefab, "grenade");
        GrenadeBehaviour grenade = grenadePrefab.AddComponent<GrenadeBehaviour>();
        // The single explosion object is made once, and the grenade template refers to it.
        grenade.explosionPrefab = SpriteOn(Make("Explosion"), "explosion").gameObject;
        GameObject countdown = grenade.grenadeCountdownPrefab = Make("GrenadeCountdown");
        Add<GrenadeCountdown>(countdown, ("countdownText", countdown.AddComponent<Text>()));
        // The listener targets the template grenade. UnityEvent.Copy rebinds a listener whose
        // target lies in the copied hierarchy, so each instantiated grenade calls its own handler.
        UnityEvent onExplosion = new UnityEvent();
        onExplosion.AddListener(grenade.OnAnotherGrenadeExplosion);
        Add<Explodable>(grenadePrefab, ("onExplosion", onExplosion));
    }

    /// <summary>
    /// Sets exactly one of spawnEnemy and spawnHostage. It reads the enemy, hostage and effect
    /// prefabs, so it must run after MakePrefabs has created them.
    /// </summary>
    private static void MakeSpawn(Transform level, bool forEnemies, float x, float y)
    {
        GameObject point = Make(forEnemies ? "EnemySpawn" : "HostageSpawn", level, x, y);
        TargetSpawn spawn = point.AddComponent<TargetSpawn>();
        spawn.spawnEnemy = forEnemies;
        spawn.spawnHostage = !forEnemies;
        spawn.targetPreview = SpriteOn(Make("Preview", point.transform), "target_preview").gameObject;
        spawn.enemyPrefab = enemyPrefab;
        spawn.hostagePrefab = hostagePrefab;
        spawn.enemySpawnEffectPrefab = spawnEffectPrefab;
    }

    /// <summary>
    /// The default field name fits the lives, bullets and kills counters; UI_Timer needs "timeText"
    /// instead.
    /// </summary>
    private static T Counter<T>(string name, Transform parent, string textField = "countText") where T : Component
    {
        GameObject counter = Make(name, parent);
        return Add<T>(counter, (textField, counter.AddComponent<Text>()));
    }

    /// <summary>
    /// Uses the panel templates from MakePrefabs, which are null if that has not run yet.
    /// </summary>
    private static void BuildRoom()
    {
        GameObject ui = Make("GameRoomUI");
        KillingSpreeGameRoomUIController roomUI = ui.AddComponent<KillingSpreeGameRoomUIController>();
        roomUI.Lifes = Counter<UI_CharacterLifes>("Lifes", ui.transform);
        roomUI.Bullets = Counter<UI_BulletsList>("Bullets", ui.transform);
        roomUI.EnemiesKilled = Counter<UI_EnemiesKilledCount>("Kills", ui.transform);
        roomUI.Timer = Counter<UI_Timer>("Timer", ui.transform, "timeText");
        roomUI.RestartButton = ButtonFor("Restart", ui.transform, roomUI.OnRestart);
        roomUI.ExitButton = ButtonFor("Exit", ui.transform, roomUI.OnBackToMainMenu);

        EndPanelsFactory panels = Add<EndPanelsFactory>(Make("EndPanels"),
            ("losePanelPrefab", losePanel), ("winPanelPrefab", winPanel));
        // Range(1, 2) gives worlds 1 and 2; world 2, for example, gets "world2_head" and
        // "world2_body". SetEnemiesSkins reads worldSkins[worldId - 1], so only worlds 1 and 2
        // have an entry.
        List<EnemiesSkinsSetter.WorldSkin> skins = Enumerable.Range(1, 2).Select(world => new EnemiesSkinsSetter.WorldSkin
        {
            sprites = new List<Sprite> { new Sprite { name = "world" + world + "_head" }, new Sprite { name = "world" + world + "_body" } }
        }).ToList();
        // The game controller receives every room part through named fields.
        Add<KillingSpreeGameController>(Make("GameController"),
            ("gameRoomUI", roomUI), ("endPanelsFactory", panels),
            ("skinsSetter", Add<EnemiesSkinsSetter>(Make("EnemiesSkinsSetter"), ("worldSkins", skins))),
            ("targetSpawnsManager", Make("TargetSpawnsManager").AddComponent<TargetSpawnsManager>()),
            ("worldBeginPrefab", worldPanel));
    }

    private static void BuildMainMenu()
    {
        Make("MainMenu").AddComponent<MainMenuController>();
        IAPController iapController = Make("IAPController").AddComponent<IAPController>();
        GameObject shop = Make("Shop");
        // The foreach variable is fresh on each pass, so each lambda captures its own id.
        foreach (string id in Products)
        {
            GameObject buyButton = Make("Buy_" + id, shop.transform);
            BuyIap buy = buyButton.AddComponent<BuyIap>();
            buyButton.AddComponent<Button>().onClick.AddListener(() => buy.BuyIapRequest(id));
            Add<SetLocalizedPrice>(Label("Price_" + id, shop.transform, "-").gameObject, ("productId", id));
            // Only the no-ads product starts with description text; the others start empty.
            Add<UI_IAPDescription>(Label("Description_" + id, shop.transform, id == "mrshot_noads" ? "No ads" : "").gameObject, ("productId", id));
        }
        ButtonFor("Restore", shop.transform, iapController.RestorePurchases);
    }

    /// <summary>Runs one command; false for one it does not know.</summary>
    public static bool Execute(string line)
    {
        // Empty entries are dropped, so "wait  0.5" gives ["wait", "0.5"]. A blank line yields no
        // words, matches no case and returns false.
        string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "wait":
                // The invariant culture makes "0.5" parse with a dot in any locale. A missing
                // argument throws IndexOutOfRangeException.
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                return true;
            case "click":
                // Takes the first Button whose object name matches. A missing button is only
                // logged, and the command still counts as known.
                Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == words[1]);
                if (button == null)
                    Debug.Log("No button " + words[1]);
                else
                    button.onClick.Invoke();
                return true;
            case "load":
                SceneManager.LoadScene(words[1]);
                Wait(2 * FrameTime);
                return true;
            case "screen":
                Screen();
                return true;
            case "shoot":
                // While input is off, "shoot" raises nothing and makes no bullet.
                if (!inputEnabled)
                {
                    Debug.Log("Input is off");
                    return true;
                }
                GameActions.OnPlayerShoot.Rise();
                // The bullet copy is destroyed after 0.1 s; its OnDestroy then raises
                // OnBulletDestroyed.
                Object.Destroy(Object.Instantiate(bulletPrefab), 0.1f);
                return true;
            case "kill":
                // Every EnemySkin needs an "EnemyBulletHitBox" child; otherwise the selector
                // yields null and reading box.enabled throws. Only enemies whose hitbox is still
                // enabled can be picked.
                Collider2D hitBox = Object.FindObjectsOfType<EnemySkin>()
                    .Select(enemy => GetComponentFromChild.GetComponentFromNamedChild<Collider2D>(enemy.gameObject, "EnemyBulletHitBox"))
                    .FirstOrDefault(box => box.enabled);
                if (hitBox == null)
                {
                    Debug.Log("No enemy to hit");
                    return true;
                }
                // Disabling the hitbox marks this enemy as killed, so the next "kill" picks
                // another one.
                hitBox.enabled = false;
                // The hitbox's parent is the enemy's root object, because MakePrefabs creates the
                // hitbox directly under the Enemy.
                GameActions.OnSpecificEnemyDie.Rise(hitBox.transform.parent.gameObject);
                return true;
            case "hostage":
                GameActions.OnHostageDie.Rise();
                return true;
            case "hurt":
                GameActions.OnPlayerLostLife.Rise();
                return true;
            case "grenade":
                // Needs two numbers, X and Y; z is 0 and the grenade is thrown with zero velocity.
                Vector3 position = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                Object.Instantiate(grenadePrefab, position, Quaternion.identity).GetComponent<GrenadeBehaviour>().ThrowGrenade(Vector2.zero);
                return true;
        }
        // Unknown words return false, and Program then prints the command list.
        return false;
    }

    public static void Wait(float seconds)
    {
        // Steps Round(seconds / FrameTime) frames. For example, 0.005 s rounds 0.3 down to 0
        // frames, and a negative time steps none.
        for (int frame = 0; frame < System.Math.Round(seconds / FrameTime); frame++)
            Engine.Step(FrameTime);
    }

    private static void Screen()
    {
        Debug.Log("Scene " + SceneManager.GetActiveScene().name);
        // Lists only enabled renderers, while every Text is listed.
        foreach (SpriteRenderer renderer in Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.enabled))
            Debug.Log("  sprite " + renderer.name + " " + renderer.sprite.name + " at " + renderer.transform.position);
        foreach (Text text in Object.FindObjectsOfType<Text>())
            Debug.Log("  text " + text.name + ": " + text.text);
    }
}

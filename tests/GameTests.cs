using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine and GameActions are static: each test starts from a freshly loaded room.
public class GameTests
{
    private readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests");
        Console.SetOut(output);
        Host.Setup();
        Singleton<UserPreferences>.instance.playerData = new PlayerData();
        Singleton<Globals>.instance.gameData = new SinglePlayerGameData();
        Run("load KillingSpreeGameModeRoom");
    }

    private static PlayerData Player => Singleton<UserPreferences>.instance.playerData;
    private static string Label(string name) => Object.FindObjectsOfType<Text>().First(t => t.name == name).text;
    private static int Enemies => Object.FindObjectsOfType<EnemySkin>().Length;
    private static int Hostages => Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.sprite.name == "hostage");

    private static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Assert.True(Host.Execute(command));
    }

    private static void KillAll(int kills)
    {
        for (int i = 0; i < kills; i++)
            Run("kill", "wait 0.8");
    }

    [Fact]
    public void RoomStartsWithLevelOneThenTimerInputAndFirstTarget()
    {
        Assert.Equal(new[] { "2", "10", "0/6", "30" }, new[] { "Lifes", "Bullets", "Kills", "Timer" }.Select(Label));
        Assert.Equal(4, Object.FindObjectsOfType<TargetSpawn>().Length);
        Assert.Equal(0.8f, Object.FindObjectsOfType<AudioSource>().First(s => s.name == "BackgroundMusic").volume);
        Assert.Equal(1610f, Object.FindObjectOfType<AudioLowPassFilter>().cutoffFrequency);
        Assert.Equal(0, Enemies);
        Run("wait 1.6", "shoot");
        Assert.Equal(new[] { "29", "9" }, new[] { "Timer", "Bullets" }.Select(Label));
        Assert.Equal(1, Enemies);
    }

    [Fact]
    public void TargetsFollowTheSequenceAndOnlyTheLastOfAPairBringsTheNext()
    {
        Run("wait 0.8");
        Assert.Equal((1, 0), (Enemies, Hostages));
        Run("wait 2.5");
        Assert.Equal((1, 1), (Enemies, Hostages));
        KillAll(2);
        Assert.Equal(1, Enemies);
        KillAll(1);
        Assert.Equal(1, Enemies);
        KillAll(1);
        Assert.Equal((1, "4/6"), (Enemies, Label("Kills")));
    }

    [Fact]
    public void LastShotTurnsInputOffAndTheLastBulletGoneEndsTheLevel()
    {
        Run("wait 0.6");
        for (int i = 0; i < 11; i++)
            Run("shoot");
        Assert.Equal("0", Label("Bullets"));
        Assert.Null(Object.FindObjectOfType<UI_LosePanel>());
        Run("wait 0.2");
        Assert.Equal("NotEnoughKills", Label("Reason"));
    }

    [Fact]
    public void WinningGivesStarsMoneyAndSavesThenNextLoadsLevelTwo()
    {
        Player.levelsCompleted = 2;
        Run("wait 0.8");
        KillAll(6);
        Run("wait 2", "hurt");
        Assert.Equal(new[] { "3", "300", "2" }, new[] { "Stars", "Money", "Lifes" }.Select(Label));
        Assert.NotNull(Object.FindObjectOfType<RateAppPanel>());
        PlayerData saved = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerData.json")));
        Assert.Equal((300, 3, 3), (saved.money, saved.levelsCompleted, saved.progress[0].GetLevelStatus(1).levelScore));
        Run("click Next", "wait 0.1");
        Assert.Equal("0/9", Label("Kills"));
    }

    [Fact]
    public void LosePanelsShowTheReasonAndTimeOutWithAStarWins()
    {
        int timeEnds = 0;
        GameActions.OnTimeEnd.Register(() => timeEnds++);
        Run("wait 0.6", "hurt", "hurt");
        Assert.Equal("NoLifes", Label("Reason"));
        Run("load KillingSpreeGameModeRoom", "wait 0.6", "hostage", "wait 1.6");
        Assert.Equal("HostageDead", Label("Reason"));
        Run("load KillingSpreeGameModeRoom", "wait 32");
        Assert.Equal(("NotEnoughKills", 1), (Label("Reason"), timeEnds));
        Run("load KillingSpreeGameModeRoom", "wait 0.8");
        KillAll(2);
        Run("wait 32");
        Assert.Equal("1", Label("Stars"));
    }

    [Fact]
    public void ReviveGivesLivesBulletsAndTimeBackAndTargetsCome()
    {
        Run("wait 5", "shoot", "hurt", "hurt", "click Revive", "wait 1.1");
        Assert.Null(Object.FindObjectOfType<UI_LosePanel>());
        Assert.Equal(new[] { "2", "10", "29" }, new[] { "Lifes", "Bullets", "Timer" }.Select(Label));
        Assert.True(Enemies > 0);
    }

    [Fact]
    public void NextLevelRestartAndExit()
    {
        GameplayeHelper.InitializeGameData(GameMode.KillingSpree, 2);
        Run("load KillingSpreeGameModeRoom");
        GameActions.OnPlayNext.Rise();
        Assert.Equal("2", Label("World"));
        Run("wait 3.1");
        Assert.Equal("15", Label("Bullets"));
        GameActions.OnPlayNext.Rise();
        Run("wait 0.1");
        Assert.Equal(("MainMenu", true, 1f), (SceneManager.GetActiveScene().name, MainMenuController.hasToOpenPicker, Time.timeScale));

        Run("load KillingSpreeGameModeRoom", "click Restart");
        Assert.Contains("[ad]", output.ToString());
        Player.adsDisabled_IAP = true;
        new GameObject("ui").AddComponent<GameRoomUIController>().OnRestart();
        Assert.Single(output.ToString().Split("[ad]").Skip(1));
        Run("wait 0.1", "click Exit", "wait 0.1");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void GrenadeCountsDownBlastsPushesBodiesAndSetsOffOthers()
    {
        GameObject body = new GameObject("body"), bullet = new GameObject("bullet");
        bullet.layer = GameData.BULLET_LAYER;
        foreach (GameObject target in new[] { body, bullet })
        {
            target.AddComponent<Collider2D>();
            target.AddComponent<Rigidbody2D>();
            target.transform.position = new Vector3(1f, 0f);
        }
        Run("grenade 0 0", "wait 1.1", "grenade 1.5 0");
        Assert.Equal((2, "2"), (GrenadeBehaviour.GRENADES_EXISTS, Label("GrenadeCountdown")));
        Object.FindObjectOfType<KillingSpreeGameRoomUIController>().Bullets.SetBulletsCount(0);
        Run("wait 2");
        Assert.Equal((0, 2), (GrenadeBehaviour.GRENADES_EXISTS, Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.name == "Explosion")));
        Assert.True(body.GetComponent<Rigidbody2D>().velocity.x > 0f);
        Assert.Equal(0f, bullet.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal("NotEnoughKills", Label("Reason"));
        Run("wait 2.1");
        Assert.Null(Object.FindObjectOfType<GrenadeCountdown>());
        Assert.DoesNotContain(Object.FindObjectsOfType<SpriteRenderer>(), r => r.name == "Explosion");
    }

    [Fact]
    public void ShopShowsPricesAnswersUnpaidAndConsumesPurchases()
    {
        Run("load MainMenu", "wait 0.1", "click Buy_mrshot_coins1", "click Restore");
        Assert.Equal(new[] { "$0.99", "7000", "No ads" }, new[] { "Price_mrshot_coins1", "Description_mrshot_coins2", "Description_mrshot_noads" }.Select(Label));
        Assert.Contains("PurchaseFailed. Product: mrshot_coins1", output.ToString());
        Assert.Contains("Not supported platform", output.ToString());
        IAPController shop = Object.FindObjectOfType<IAPController>();
        foreach (string id in new[] { "mrshot_coins1", "mrshot_noads", "unknown" })
            shop.ProcessPurchase(new PurchaseEventArgs(new Product(id)));
        Assert.Equal((3000, true), (Player.money, Player.adsDisabled_IAP));
        Assert.Contains("Unrecognized product: unknown", output.ToString());
    }

    [Fact]
    public void StarsMoneyProgressAndLevelOrder()
    {
        LevelDataKillingSpreeMode level = new LevelDataKillingSpreeMode { enemiesToKill = 6 };
        Assert.Equal(new[] { 0, 1, 1, 2, 3 }, new[] { 1, 2, 3, 4, 6 }.Select(kills => StarsCalculator.CalculateKillingSpreeStars(level, kills)));
        Assert.Equal((200, 0), (GameplayeHelper.GetWonMoney(1, 3), GameplayeHelper.GetWonMoney(3, 2)));
        Singleton<GameProgress>.instance.SetProgress(GameMode.KillingSpree, 1, 3);
        Singleton<GameProgress>.instance.SetProgress(GameMode.KillingSpree, 1, 1);
        Assert.Equal(3, Singleton<GameProgress>.instance.GetProgress(GameMode.KillingSpree).GetLevelStatus(1).levelScore);
        SinglePlayerGameData gameData = Singleton<Globals>.instance.gameData;
        Assert.Equal(new[] { false, true }, new[] { 2, 3 }.Select(id => GameplayeHelper.NeedShowPapers(new LevelData { absoluteLevelId = id, worldId = id - 1 })));
        gameData.LevelData.absoluteLevelId = 3;
        Assert.Null(GameplayeHelper.GetNextLevel(gameData));
    }
}

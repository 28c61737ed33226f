/*
 * Runs one Killing Spree level. Awake subscribes to GameActions events, loads game data (falling
 * back to KillingSpree level 1 when no mode is set), fills the UI counters, builds the level,
 * applies enemy skins and finds the target spawns. Start then holds input for a short delay before
 * starting the timer and spawning the first target. Targets follow levelData.spawnSequence in a
 * cycle, and each kill or disappearance schedules the next target. The level is won when the kill
 * target is reached, or when time or bullets run out with at least one star earned. It is lost on
 * running out of lives, a hostage death, or too few kills at the end. ActionsAllowed shuts off
 * spawning and end handling once the scene is leaving or an end panel is up; only OnReviveUsed
 * reopens it. OnDestroy removes the subscriptions.
 */
using System.Collections;
using UnityEngine;

public class KillingSpreeGameController : MonoBehaviour
{
    /// <summary>
    /// Seconds each spawned target stays, passed to SpawnEnemy and SpawnHostage.
    /// </summary>
    private const float targetStayTime = 2f;
    private const float targetSpawnDelay = 0.5f;
    /// <summary>
    /// Used both as the corpse fade time and as the delay before the next target spawns.
    /// </summary>
    private const float vanishingCorpsTime = 0.5f;
    
    [SerializeField]
    private KillingSpreeGameRoomUIController gameRoomUI;
    public KillingSpreeGameRoomUIController GameRoomUI { get => gameRoomUI; private set => gameRoomUI = value; }
    [SerializeField]
    private EndPanelsFactory endPanelsFactory;
    [SerializeField]
    private EnemiesSkinsSetter skinsSetter;
    [SerializeField]
    private TargetSpawnsManager targetSpawnsManager;
    
    [Header("Prefabs")]
    [SerializeField]
    private UI_WorldBegin worldBeginPrefab;

    private SinglePlayerGameData gameData;
    private LevelDataKillingSpreeMode levelData;
    /// <summary>
    /// Only ever grows; SpawnNextTarget takes it modulo the sequence length, so with 3 entries an
    /// index of 4 picks entry 1.
    /// </summary>
    private int sequenceIndex;
    private int enemiesKilled;
    
    /// <summary>
    /// Compared against enemiesDisappearedCount; -1 can never match because that counter starts at
    /// 0 and only increases.
    /// </summary>
    private int dontSpawnNextTargetOnKill = -1; // Нет необходимости в спавне следующей цели для убийства при убийстве конкретной цели
    
    /// <summary>
    /// Incremented by kills that do not end the game and by every OnTargetDisappear, so both kinds
    /// of removal share one count.
    /// </summary>
    private int enemiesDisappearedCount = 0;
    
    /// <summary>
    /// Set when leaving the scene and never cleared; specialPanelVisible is set when an end panel
    /// is shown and cleared by OnReviveUsed.
    /// </summary>
    private bool isGameExiting = false;
    private bool specialPanelVisible = false;
    
    /// <summary>
    /// Может ли производиться действие в игре
    /// <para> Пример: выстрелить в цель, создать панели проигрыша/выигрыша и т.п </para>
    /// </summary>
    private bool ActionsAllowed { get { return !isGameExiting && !specialPanelVisible; } }

    private void Awake()
    {
        RegisterActions();
        // InitializeGameData must run before InitializeGameRoom and SpawnLevel, which read
        // levelData and gameData; FindTargetSpawns runs after SpawnLevel has built the level.
        InitializeGameData();
        InitializeGameRoom();
        SpawnLevel();
        targetSpawnsManager.FindTargetSpawns();

        ControlBackgroundMusic();
    }

    private void InitializeGameData()
    {
        // When the globals hold no mode, game data is initialized for KillingSpree with argument 1
        // before it is read below.
        if (Singleton<Globals>.instance.gameData.Mode.Equals(GameMode.Non))
            GameplayeHelper.InitializeGameData(GameMode.KillingSpree, 1);

        gameData = Singleton<Globals>.instance.gameData;
        // The level data must be LevelDataKillingSpreeMode; otherwise the as-cast yields null, and
        // InitializeGameRoom dereferences it.
        levelData = gameData.LevelData as LevelDataKillingSpreeMode;
    }

    private void InitializeGameRoom()
    {
        // The level starts with two hearts; OnReviveUsed restores the same count.
        GameRoomUI.Lifes.SetHeartsCount(2);
        GameRoomUI.Bullets.SetBulletsCount(levelData.bulletsOnStart);
        GameRoomUI.EnemiesKilled.SetTarget(levelData.enemiesToKill);
        GameRoomUI.EnemiesKilled.SetCurrentCount(0);
        GameRoomUI.Timer.SetTimer(levelData.levelTime);
    }
    
    private void SpawnLevel()
    {
        LevelsFactory.LevelsBuilder.SpawnLevel(gameData.Mode, gameData.LevelData.absoluteLevelId);
        skinsSetter.SetEnemiesSkins(gameData.LevelData.worldId);
    }
    
    private void RegisterActions()
    {
        GameActions.OnPlayerShoot.Register(OnPlayerShoot);
        GameActions.OnPlayerLostLife.Register(OnPlayerLostLife);
        GameActions.OnTargetDisappear.Register(OnTargetDisappear);
        GameActions.OnSpecificEnemyDie.Register(OnEnemyDie);
        GameActions.OnHostageDie.Register(OnHostageDie);
        GameActions.OnReviveUsed.Register(OnReviveUsed);
        GameActions.OnRestartLevel.Register(OnRestartLevel);
        GameActions.OnBulletDestroyed.Register(OnBulletDestroyed);
        GameActions.OnTimeEnd.Register(OnTimeEnd);
        GameActions.OnPlayNext.Register(OnNextLevel);
        GameActions.OnBackToMenu.Register(OnBackToMenu);
    }

    /// <summary>
    /// Отменить подписку на действия
    /// </summary>
    private void UnregisterActions()
    {
        GameActions.OnPlayerShoot.Unregister(OnPlayerShoot);
        GameActions.OnPlayerLostLife.Unregister(OnPlayerLostLife);
        GameActions.OnTargetDisappear.Unregister(OnTargetDisappear);
        GameActions.OnSpecificEnemyDie.Unregister(OnEnemyDie);
        GameActions.OnHostageDie.Unregister(OnHostageDie);
        GameActions.OnReviveUsed.Unregister(OnReviveUsed);
        GameActions.OnRestartLevel.Unregister(OnRestartLevel);
        GameActions.OnBulletDestroyed.Unregister(OnBulletDestroyed);
        GameActions.OnTimeEnd.Unregister(OnTimeEnd);
        GameActions.OnPlayNext.Unregister(OnNextLevel);
        GameActions.OnBackToMenu.Unregister(OnBackToMenu);
    }

    /// <summary>
    /// Unity runs Start as a coroutine here; input stays disabled during the scaled 0.5 s wait
    /// before the timer and the first target start.
    /// </summary>
    public IEnumerator Start()
    {
        GameActions.OnInputEnableChanged.Rise(false);
        yield return new WaitForSeconds(targetSpawnDelay);
        GameRoomUI.Timer.StartTimer();
        GameActions.OnInputEnableChanged.Rise(true);
        SpawnNextTarget(); // Спавн первой цели
    }

    private void OnPlayerShoot()
    {
        GameRoomUI.Bullets.UseBullet();
        Singleton<AudioController>.instance.Play("snd_shot"); // Проиграть звук выстрела
        // Using the last bullet only disables input. The out-of-bullets check itself runs later in
        // OnBulletDestroyed, while the last shot may still be in flight.
        if (GameRoomUI.Bullets.BulletsLeft <= 0)
            GameActions.OnInputEnableChanged.Rise(false);
    }

    private void SpawnNextTarget()
    {
        // Once the game is exiting or a panel is up, pending WaitToSpawnNextTarget coroutines
        // arrive here and do nothing.
        if (!ActionsAllowed)
            return;
        
        // spawnSequence must be non-empty, because a modulo by zero throws DivideByZeroException.
        KillingSpreeSpawnTargetType nextTarget = levelData.spawnSequence[sequenceIndex % levelData.spawnSequence.Count];
        sequenceIndex++;
        if (nextTarget == KillingSpreeSpawnTargetType.Enemy)
        {
            targetSpawnsManager.GetRandomEnemySpawn().SpawnEnemy(targetStayTime);
            return;
        }
        
        if (nextTarget == KillingSpreeSpawnTargetType.Hostage)
        {
            targetSpawnsManager.GetRandomHostageSpawn().SpawnHostage(targetStayTime);
            // Если это заложник, то спавнить ещё одну цель
            SpawnNextTarget();
            return;
        }
        
        if (nextTarget == KillingSpreeSpawnTargetType.DoubleEnemy)
        {
            // Не заспавнить 2 цели после убийства игроком одной из этих целей (нехватает патронов)
            dontSpawnNextTargetOnKill = enemiesDisappearedCount + 1;
            targetSpawnsManager.GetRandomEnemySpawn().SpawnEnemy(targetStayTime);
            targetSpawnsManager.GetRandomEnemySpawn().SpawnEnemy(targetStayTime);
            return;
        }
    }

    public void OnNextLevel()
    {
        // Set first so ActionsAllowed blocks spawns and end panels while the scene is being left.
        isGameExiting = true;
        LevelData nextLevelData = GameplayeHelper.GetNextLevel(gameData);
        
        if (nextLevelData != null)
        {
            // The next level's data is stored before the room scene reloads, so InitializeGameData
            // in the new scene picks it up.
            GameplayeHelper.InitializeGameData(gameData.Mode, nextLevelData);
            if (GameplayeHelper.NeedShowPapers(nextLevelData))
            {
                UI_WorldBegin worldBegin = Instantiate(worldBeginPrefab);
                worldBegin.InitializePanel(nextLevelData.worldId);
                // With the world-begin panel shown, the scene reloads after 3 real-time seconds
                // instead of at once.
                StartCoroutine(GoToGameRoomDelayed());
            }
            else
                LoadingCanvasController.LoadScene("KillingSpreeGameModeRoom");
        }
        else
        {
            // With no next level, the menu is flagged to open its picker for the finished mode
            // before returning to it.
            MainMenuController.hasToOpenPicker = true;
            MainMenuController.modeFinished = gameData.Mode;
            OnBackToMenu();
        }
    }

    public void OnBackToMenu()
    {
        isGameExiting = true;
        TimeManager.SetTimeScale(0f);
        GameActions.OnInputEnableChanged.Rise(false);
        Singleton<AudioController>.instance.Play("snd_button");
        LoadingCanvasController.LoadScene("MainMenu");
    }
    
    private IEnumerator GoToGameRoomDelayed()
    {
        // A real-time wait, so it completes regardless of the time scale.
        yield return new WaitForSecondsRealtime(3f);
        LoadingCanvasController.LoadScene("KillingSpreeGameModeRoom");
    }

    private void OnTimeEnd()
    {    
        CheckFinishGameConditions();
    }

    private void OnEnemyDie(GameObject enemy)
    {
        enemiesKilled++;
        GameRoomUI.EnemiesKilled.IncrementCurrentCount();

        // The equality check ends the game on exactly the required kill. On that path the corpse
        // is not cleared and no follow-up target is scheduled.
        if (enemiesKilled == levelData.enemiesToKill)
        {
            FinishGame();
            return;
        }

        enemiesDisappearedCount++;
        // The enemy must have a TargetSpawnElement in its parents; its spawn slot is freed and the
        // corpse fades over 0.5 s.
        enemy.GetComponentInParent<TargetSpawnElement>().itsTargetSpawn.ClearSpawn();
        enemy.GetComponentInParent<TargetSpawnElement>().DisappearCorpseInTime(vanishingCorpsTime);
        // The follow-up is skipped only on the kill that matches the DoubleEnemy marker.
        if (enemiesDisappearedCount != dontSpawnNextTargetOnKill)
            StartCoroutine(WaitToSpawnNextTarget(vanishingCorpsTime));
    }

    private void OnTargetDisappear()
    {
        enemiesDisappearedCount++;
        if (enemiesDisappearedCount != dontSpawnNextTargetOnKill)
            StartCoroutine(WaitToSpawnNextTarget(vanishingCorpsTime));
    }

    private IEnumerator WaitToSpawnNextTarget(float time)
    {
        yield return new WaitForSecondsRealtime(time);
        SpawnNextTarget();
    }

    private void OnPlayerLostLife()
    {
        if (!ActionsAllowed)
            return;
        
        GameRoomUI.Lifes.UseHeart();
        
        // The sound depends on how many hearts are left after UseHeart. At zero or below neither
        // of these sounds plays, and the no-lives path runs.
        if (GameRoomUI.Lifes.LifesLeft == 2)
            Singleton<AudioController>.instance.Play("snd_lose_heart_1");
        if (GameRoomUI.Lifes.LifesLeft == 1)
            Singleton<AudioController>.instance.Play("snd_lose_heart_2");
            
        if (GameRoomUI.Lifes.LifesLeft <= 0)
            OnLoseNoLifes();
    }
    
    private void OnLoseNoLifes()
    {
        if (!ActionsAllowed)
            return;
        
        // This is guarded by ActionsAllowed again because it is private and also reachable only
        // after the check in OnPlayerLostLife; the first action sets specialPanelVisible so later
        // calls stop.
        DestroyAllBullets();
        specialPanelVisible = true;
        GameRoomUI.Timer.StopTimer();
        endPanelsFactory.CreateLosePanel(EndPanelsFactory.LoseType.NoLifes);

        // Integer Random.Range excludes its upper bound, so a count of 3 yields index 1 or 2.
        int soundIndex = Random.Range(1, Singleton<AudioController>.instance.CalculateSoundCount("snd_death_good_guy_"));
        Singleton<AudioController>.instance.Play("snd_death_good_guy_" + soundIndex);
        Singleton<AudioController>.instance.Play("snd_lose");
        GameActions.OnInputEnableChanged.Rise(false);
    }

    private void OnBulletDestroyed()
    {
        // Game end is only judged once no bullets remain; a bullet destroyed while ammo is left
        // changes nothing.
        if (GameRoomUI.Bullets.BulletsLeft <= 0)
            CheckFinishGameConditions();
    }

    private void CheckFinishGameConditions()
    {
        if (!ActionsAllowed)
            return;
        
        // Earning any star counts as a win even below enemiesToKill; zero stars shows the
        // NotEnoughKills lose panel.
        if (StarsCalculator.CalculateKillingSpreeStars(levelData, enemiesKilled) > 0)
            FinishGame();
        else
        {
            specialPanelVisible = true;
            GameActions.OnInputEnableChanged.Rise(false);
            DestroyAllBullets();
            endPanelsFactory.CreateLosePanel(EndPanelsFactory.LoseType.NotEnoughKills);
            Singleton<AudioController>.instance.Play("snd_lose");
        }
    }

    private void OnHostageDie()
    {
        if (!ActionsAllowed)
            return;
        
        // Flags, input and timer change immediately, but the lose panel waits 1.5 scaled seconds
        // in WaitForActionOnHostageDie.
        specialPanelVisible = true;
        GameActions.OnInputEnableChanged.Rise(false);
        GameRoomUI.Timer.StopTimer();
        Singleton<AudioController>.instance.Play("snd_death_hostage");
        StartCoroutine(WaitForActionOnHostageDie());
    }

    /// <summary>
    /// This has no ActionsAllowed guard. It restores hearts, bullets and timer to the level's
    /// starting values and resumes spawning, while enemiesKilled and its UI counter are kept.
    /// </summary>
    private void OnReviveUsed()
    {
        GameActions.OnInputEnableChanged.Rise(true);
        specialPanelVisible = false;
        GameRoomUI.Lifes.SetHeartsCount(2);
        GameRoomUI.Bullets.SetBulletsCount(levelData.bulletsOnStart);
        GameRoomUI.Timer.SetTimer(levelData.levelTime);
        GameRoomUI.Timer.StartTimer();
        StartCoroutine(WaitToSpawnNextTarget(vanishingCorpsTime));
    }

    private IEnumerator WaitForActionOnHostageDie()
    {
        yield return new WaitForSeconds(1.5f);
        DestroyAllBullets();
        endPanelsFactory.CreateLosePanel(EndPanelsFactory.LoseType.HostageDead);
        Singleton<AudioController>.instance.Play("snd_lose");
    }

    private void FinishGame()
    {
        // The guard makes FinishGame run at most once and blocks it after any lose panel.
        if (!ActionsAllowed)
            return;
        
        DestroyAllBullets();
        GameRoomUI.Timer.StopTimer();
        specialPanelVisible = true;
        GameActions.OnInputEnableChanged.Rise(false);
        StartCoroutine(ShowWinPanel());
    }

    private IEnumerator ShowWinPanel()
    {
        // Progress is read before SetProgress, so the money reward is based on the previous
        // levelScore.
        LevelProgress progress = Singleton<GameProgress>.instance.GetProgress(gameData.Mode).GetLevelStatus(gameData.LevelData.absoluteLevelId);
        int starsGain = StarsCalculator.CalculateKillingSpreeStars(levelData, enemiesKilled); // Награда в звёздах
        int moneyGain = GameplayeHelper.GetWonMoney(progress.levelScore, starsGain); // Награда в деньгах

        PlayerCurrency.AddMoney(moneyGain); // Игроку добавляется награда в деньгах
        Singleton<GameProgress>.instance.SetProgress(gameData.Mode, gameData.LevelData.absoluteLevelId, starsGain); // Сохранение результата игрока
        // Rewards and progress are saved before the 2-second wait, so they are stored even if the
        // scene is left before the win panel appears.
        Singleton<UserPreferences>.instance.playerData.levelsCompleted++;
        Singleton<UserPreferences>.instance.Save();
        
        yield return new WaitForSeconds(2f);
        
        RateAppPanel.TryToShowRateAppPanel();

        UI_WinPanel winPanel = endPanelsFactory.CreateWinPanel();
        Singleton<AudioController>.instance.Play("snd_win");
        winPanel.Initialize(starsGain, moneyGain);
    }

    private void OnRestartLevel()
    {
        isGameExiting = true;
        GameActions.OnInputEnableChanged.Rise(false);
        LoadingCanvasController.LoadScene("KillingSpreeGameModeRoom");
    }

    private void OnDestroy()
    {
        UnregisterActions();
    }

    private void DestroyAllBullets()
    {
        // Removes every active BulletBehaviour in the scene so no shot can change the outcome
        // after the game has been decided.
        foreach (BulletBehaviour bullet in FindObjectsOfType<BulletBehaviour>())
        {
            Destroy(bullet.gameObject);
        }
    }

    private void ControlBackgroundMusic()
    {
        bool isBackGroundMusicPlaying = Singleton<AudioController>.instance.IsBackgroundPlaying();

        if (isBackGroundMusicPlaying)
        {
            // Music is lowered and filtered only when it is already playing; otherwise nothing
            // changes.
            Singleton<AudioController>.instance.SetBackgroundVolume(0.8f, 0f); // Понизить громкость фоновой музыки
            Singleton<AudioController>.instance.SetBackgroundLowPassFilter(1610f);
        }
    }
}

/*
 * Builds and maintains the match. On start it spawns 15 bots and 160 mobs at random spots, then
 * asks for a name before creating the player tank. Every tank passes through CreateTank, which
 * wires level, scoreboard, view, weapons, proxies and health. Death handlers keep the population
 * steady: a dead bot or mob is replaced at once, while a dead player is sent back to the name
 * panel with half its level. Pausing outside that panel reloads the connecting scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Each range is the half-width of the square, centred on the origin, in which that group
    /// spawns.
    /// </summary>
    private const int MobRange = 50;
    private const int PlayerRange = 50;
    private const int BotRange = 50;
    private const int MobsCount = 160;
    private const int BotsCount = 15;

    public GameObject PlayerTankControllerPrefab;
    public GameObject BotTankControllerPrefab;
    public GameObject SensorPrefab;
    public TankViewFactory TankViewFactory;
    public MobFactory MobFactory;
    public CameraFollow CameraFollow;
    public PlayerStatsView PlayerStatsView;
    public SkillsUpgradePanel SkillsUpgradePanel;
    public SkillsUpgradePanel MiniSkillsUpgradePanel;
    public CnControls.SimpleJoystick Joystick;
    public ChooseNamePanel ChooseNamePanel;
    public ClassUpgradePanel ClassUpgradePanel;
    public ScoreboardView ScoreboardView;
    public Instantiator Instantiator;
    public OtherPlayersStatsView OtherPlayerStatsViewPrefab;
    public Transform ParentForOtherPlayersViews;
    public LeaderArrowControl LeaderArrowControl;
    /// <summary>
    /// Shared by every bot's TierUpgrader; the class upgrade panel gets its own separate instance.
    /// </summary>
    private IHierarchy classHierarchy;
    /// <summary>
    /// Incremented per tank and used as the scoreboard key, so ids are unique within a scene run.
    /// </summary>
    private int id;
    private int spawnLevel = 1;

    private void Start()
    {
        Application.targetFrameRate = 45;
        classHierarchy = new ClassHierarchy();
        
        InitializeWorld();
        
        ScoreboardView.TopTankTargetReceiver = LeaderArrowControl;
        ClassUpgradePanel.Hierarchy = new ClassHierarchy();
        ChooseNamePanel.AskForName(SetName, spawnLevel);
    }

    private void InitializeSkillsView(TankController playerController)
    {
        Skills skills = playerController.Skills;
        Level level = playerController.Level;
        SkillsUpgradePanel.Initialize(skills, level);
        MiniSkillsUpgradePanel.Initialize(skills, level);
    }

    private void InitializeWorld()
    {
        for (var i = 0; i < BotsCount; i++)
        {
            var bot = CreateBotTank(TankType.Types.Simple, RandomPosition(BotRange), Names.Generate());
            // Six factors from 0 to 8: one zero gives a score of 0, and the maximum is 8^6 =
            // 262144.
            bot.Level.Score = Random.Range(0, 9)*Random.Range(0, 9)*Random.Range(0, 9)*Random.Range(0, 9)*Random.Range(0, 9)*Random.Range(0, 9);
        }

        for (var i = 0; i < MobsCount; i++)
        {
            CreateRandomMob(RandomPosition(MobRange));
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Ignored while the name panel is open; otherwise the connecting scene re-checks the
        // network before the game scene loads again.
        if (pauseStatus && !ChooseNamePanel.gameObject.activeSelf)
        {
            SceneManager.LoadScene("connecting");
        }
    }

    public void SetName(string name, int level)
    {
        CreatePlayerTank(name, TankType.Types.Simple, RandomPosition(PlayerRange), level);
    }

    private void CreatePlayerTank(string nick, TankType.Types type, Vector3 position, int spawnLevel)
    {
        var controller = CreateTank(PlayerTankControllerPrefab, type, position, nick);

        CameraFollow.Target = controller.gameObject;

        controller.StatsView = PlayerStatsView;
        PlayerStatsView.SetNick(nick);
        PlayerStatsView.SetType(TankType.GetDescription(type));

        InitializeSkillsView(controller);

        ClassUpgradePanel.TankController = controller;

        // The panel subscribes before SetSpawnLevel, so any NewTier event raised while setting the
        // level reaches it.
        controller.Level.NewTier += ClassUpgradePanel.OnNewTier;
        controller.Level.SetSpawnLevel(spawnLevel);
        controller.Initialize();
        // This is added after CreateTank's OnTankDied, so both handlers run on death.
        controller.Health.Died += OnPlayerTankDied;
        PlayerStatsView.SetLevel(spawnLevel);

        GoogleAnalytics.instance.LogEvent("createPlayer", nick);
    }

    private void OnPlayerTankDied(GameObject go)
    {
        go.GetComponent<Health>().Died -= OnPlayerTankDied;
        var controller = go.GetComponent<TankController>();
        controller.Level.NewTier -= ClassUpgradePanel.OnNewTier;

        // Half the reached level, at least 1: level 7 gives 3, and level 1 gives 0, raised to 1.
        spawnLevel = Mathf.Max(1, controller.Level.CurrentLevel/2);
        ChooseNamePanel.AskForName(SetName, spawnLevel);

        GoogleAnalytics.instance.LogEvent("playerDied", "died");
    }

    private TankController CreateBotTank(TankType.Types type, Vector3 position, string name)
    {
        TankController controller = CreateTank(BotTankControllerPrefab, type, position, name);

        OtherPlayersStatsView statsView = Instantiate(OtherPlayerStatsViewPrefab.gameObject).GetComponent<OtherPlayersStatsView>();
        statsView.Target = controller.transform;
        controller.StatsView = statsView;
        statsView.transform.SetParent(ParentForOtherPlayersViews);
        // SetParent keeps the world scale by default, so the local scale is reset for the UI
        // parent.
        statsView.transform.localScale = Vector3.one;
        controller.StatsView.SetNick(name);


        // Only bots get a sensor, and OnTankDied relies on that to tell a bot from the player.
        Sensor sensor = Instantiator.Instantiate(SensorPrefab).GetComponent<Sensor>();
        sensor.Owner = controller.transform;
        controller.Sensor = sensor;

        // A TierUpgrader already on the prefab is kept; otherwise a new one uses the shared
        // hierarchy.
        if (controller.TierUpgrader == null)
        {
            controller.TierUpgrader = new TierUpgrader(Instantiator, classHierarchy, TankViewFactory, controller);
        }

        controller.Level.NewTier += controller.TierUpgrader.OnNewTier;
        controller.Level.NewUpgrade += controller.TierUpgrader.OnNewUpgrade;

        AIManager aiManager = controller.GetComponent<AIManager>();
        aiManager.Sensor = sensor;
        aiManager.Initialize();

        controller.Initialize();

        return controller;
    }

    private TankController CreateTank(GameObject prefab, TankType.Types type, Vector3 position, string nick)
    {
        GameObject tankInstance = Instantiator.Instantiate(prefab, position);
        TankController controller = tankInstance.GetComponent<TankController>();
        controller.Type = type;

        // Skills and Level are initialized first, because the view, health and scoreboard read
        // them.
        controller.Skills.Init();
        controller.Level.Initialize();
        controller.Level.Name = nick;
        controller.Level.Id = id++;
        controller.Level.Updated += ScoreboardView.OnNewScore;

        // The tank is pushed to the scoreboard once now, so it is listed before any score change.
        ScoreboardView.OnNewScore(controller.Level);

        TankView tankView = TankViewFactory.CreateTank(type, controller.Skills);
        controller.TankView = tankView;
        // The proxies let hits on the view's colliders reach this controller, its health and its body.
        tankView.GetComponentInChildren<TankControllerProxy>().tankController = controller;
        foreach (var weapon in tankView.Weapons)
        {
            // The owner must be set before Initialize, and it is the owner the bullets later use
            // for friendly checks and score.
            weapon.Owner = controller;
            weapon.Initialize();
        }

        Health health = tankInstance.GetComponent<Health>();
        tankView.GetComponentInChildren<HealthProxy>().health = health;
        tankView.GetComponentInChildren<RigidbodyProxy>().RB = tankInstance.GetComponent<Rigidbody2D>();
        // Starts at full health using the controller's current maximum.
        health.Initialize(controller.GetMaxHealth(), controller.GetMaxHealth());
        health.Died += OnTankDied;

        // The view is parented with its local transform reset, so it sits exactly on the
        // controller and follows it.
        tankView.transform.parent = controller.transform;
        tankView.transform.localPosition = Vector3.zero;
        tankView.transform.localRotation = Quaternion.identity;
        tankView.transform.localScale = Vector3.one;

        return controller;
    }

    private void OnTankDied(GameObject gameObject)
    {
        gameObject.GetComponent<Health>().Died -= OnTankDied;
        TankController controller = gameObject.GetComponent<TankController>();
        controller.Deinitialize();

        TankView tankView = controller.TankView;
        Sensor sensor = controller.Sensor;
        // The sensor marks a bot: it is replaced at once to keep 15 bots, and its stats view and
        // sensor are removed.
        if (sensor != null)
        {
            CreateBotTank(TankType.Types.Simple, RandomPosition(BotRange), Names.Generate());
            Destroy((controller.StatsView as OtherPlayersStatsView).gameObject);
            Instantiator.Destroy(sensor.gameObject);
        }

        TierUpgrader tierUpgrader = controller.TierUpgrader;
        if (tierUpgrader != null)
        {
            controller.Level.NewTier -= tierUpgrader.OnNewTier;
            controller.Level.NewUpgrade -= tierUpgrader.OnNewUpgrade;
        }
        controller.Level.Updated -= ScoreboardView.OnNewScore;
        // Removal is by Level.Id, the number assigned in CreateTank.
        ScoreboardView.RemoveScore(controller.Level.Id);

        Instantiator.Destroy(controller.gameObject);
        Instantiator.Destroy(tankView.gameObject);
    }

    private void CreateRandomMob(Vector3 position)
    {
        var mob = MobFactory.CreateMob(RandomMobType());
        mob.GetComponent<Health>().Died += OnMobDied;
        mob.transform.position = position;
    }

    private MobType.Types RandomMobType()
    {
        // Values run 0..99, giving rectangles 50%, triangles 30% and hexagons 20%.
        var value = Random.Range(0, 100);
        if (value < 50)
        {
            return MobType.Types.Rectangle;
        }
        if (value < 80)
        {
            return MobType.Types.Triangle;
        }
        return MobType.Types.Hexagon;
    }

    private void OnMobDied(GameObject go)
    {
        go.GetComponent<Health>().Died -= OnMobDied;
        // Each dead mob is replaced at once, so the count stays at 160.
        CreateRandomMob(RandomPosition(MobRange));
    }

    private Vector3 RandomPosition(int range)
    {
        // Integer Random.Range excludes the maximum, so with range 50 each axis is -50..49; z
        // stays 0.
        Vector3 spawnPosition = new Vector3
        {
            x = Random.Range(-range, range),
            y = Random.Range(-range, range)
        };

        return spawnPosition;
    }
}

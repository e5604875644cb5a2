/*
 * Builds the arena scene in code, wired the way the inspector would hold it. Load makes prefab
 * assets for tanks, sensors, bullets, drones and shapes, queues each in the PoolsManager with a
 * clone count, and adds creator objects that take their instances from those pools. The classes
 * table drives the tank views: each type gets a view prefab with one Weapon child per Barrel, a
 * creator chosen by its view kind, and an entry in TankViewFactory. The GameController then
 * receives every prefab, factory and pool, and Ui builds the canvas panels it points to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Types = TankType.Types;

/// <summary>
/// The arena: prefabs for tanks, views, bullets and shapes, their pools and factories, the game
/// controller and the UI, wired as the inspector holds them.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Picks both the view component and the creator: Twin adds TwinTankView, Overseer adds
    /// OverseerTankView and an OverseerTankViewCreator fed by the drone creator, and Single adds
    /// the plain TankView.
    /// </summary>
    private enum View { Single, Twin, Overseer }

    /// <summary>A barrel: its place on the view, the angle it fires at, and its reload times.</summary>
    private struct Barrel
    {
        /// <summary>
        /// X and Y are a local position on the view, Angle is in degrees about Z, and the reload
        /// times are seconds copied into the Weapon.
        /// </summary>
        public float X, Y, Angle, BaseReload, MinReload;

        /// <summary>
        /// The defaults equal Weapon's own field defaults of 1 and 0.3, so a barrel that leaves
        /// them out reloads like an unconfigured weapon.
        /// </summary>
        public Barrel(float x, float y, float angle, float baseReload = 1, float minReload = 0.3f)
        {
            X = x; Y = y; Angle = angle; BaseReload = baseReload; MinReload = minReload;
        }
    }

    /// <summary>
    /// Spreads count barrels evenly round the centre, each facing outward at its own angle; for
    /// Ring(4, 0.8) the angles are 0, 90, 180 and 270, at about (0.8, 0), (0, 0.8), (-0.8, 0) and
    /// (0, -0.8). A count of 0 yields no index, so the array is empty.
    /// </summary>
    private static Barrel[] Ring(int count, float distance) =>
        Enumerable.Range(0, count).Select(i => i * 360f / count)
            .Select(a => new Barrel(distance * (float)Math.Cos(a * Mathf.Deg2Rad), distance * (float)Math.Sin(a * Mathf.Deg2Rad), a)).ToArray();

    /// <summary>
    /// Load iterates this table, so a type missing from it gets no view prefab, pool or factory
    /// entry. There are 17 entries; Sniper, for example, has one barrel at x = 1 that reloads from
    /// 1.5 s down to 0.6 s.
    /// </summary>
    private static readonly Dictionary<Types, (View View, Barrel[] Barrels)> classes = new Dictionary<Types, (View, Barrel[])>
    {
        { Types.Simple, (View.Single, new[] { new Barrel(0.8f, 0, 0) }) },
        { Types.Twin, (View.Twin, new[] { new Barrel(0.8f, 0.25f, 0), new Barrel(0.8f, -0.25f, 0) }) },
        { Types.Sniper, (View.Single, new[] { new Barrel(1f, 0, 0, 1.5f, 0.6f) }) },
        { Types.MachineGun, (View.Single, new[] { new Barrel(0.8f, 0, 0, 0.5f, 0.15f) }) },
        { Types.FlankGuard, (View.Single, new[] { new Barrel(0.8f, 0, 0), new Barrel(-0.7f, 0, 180) }) },
        { Types.TripleShot, (View.Single, new[] { new Barrel(0.8f, 0, 0), new Barrel(0.6f, 0.6f, 45), new Barrel(0.6f, -0.6f, -45) }) },
        { Types.TwinFlank, (View.Twin, new[] { new Barrel(0.8f, 0.25f, 0), new Barrel(0.8f, -0.25f, 0), new Barrel(-0.8f, 0.25f, 180), new Barrel(-0.8f, -0.25f, 180) }) },
        { Types.Triplet, (View.Twin, new[] { new Barrel(0.9f, 0, 0), new Barrel(0.8f, 0.3f, 0), new Barrel(0.8f, -0.3f, 0) }) },
        { Types.PentaShot, (View.Single, new[] { new Barrel(0.9f, 0, 0), new Barrel(0.8f, 0.3f, 22.5f), new Barrel(0.8f, -0.3f, -22.5f), new Barrel(0.6f, 0.6f, 45), new Barrel(0.6f, -0.6f, -45) }) },
        { Types.OctoTank, (View.Single, Ring(8, 0.8f)) },
        { Types.Assassin, (View.Single, new[] { new Barrel(1.2f, 0, 0, 2, 0.8f) }) },
        { Types.Overseer, (View.Overseer, new[] { new Barrel(0, 0.6f, 90), new Barrel(0, -0.6f, -90) }) },
        { Types.Overlord, (View.Overseer, Ring(4, 0.6f)) },
        { Types.Necromancer, (View.Overseer, new[] { new Barrel(0.6f, 0, 0) }) },
        { Types.Destroyer, (View.Single, new[] { new Barrel(0.9f, 0, 0, 3, 1) }) },
        { Types.QuadTank, (View.Single, Ring(4, 0.8f)) },
        { Types.TriAngle, (View.Single, new[] { new Barrel(0.8f, 0, 0), new Barrel(-0.7f, 0.2f, 150), new Barrel(-0.7f, -0.2f, -150) }) },
    };

    /// <summary>
    /// Each object is made before anything that points to it: the PoolsManager before Pool queues
    /// prefabs into it, the bullet and drone creators before the view creators reference them, and
    /// both factories before the controller receives them.
    /// </summary>
    public static void Load()
    {
        var camera = Build.Camera();
        var cameraFollow = camera.AddComponent<CameraFollow>();
        var background = Build.Object("Background");
        background.AddComponent<SpriteRenderer>().sprite = new Sprite("background");
        background.AddComponent<InfiniteBackground>().Camera = camera.transform;

        var pools = Build.Object("PoolsManager").AddComponent<PoolsManager>();
        // Appends a prefab and its clone count to PoolsManager.Prefabs; every pooled prefab in
        // this scene goes through here.
        void Pool(GameObject prefab, int count) => pools.Prefabs.Add(new PoolsManager.PrefabTuple { Prefab = prefab, Count = count });

        var aim = Build.Prefab("Aim");
        aim.AddComponent<SpriteRenderer>().sprite = new Sprite("aim");
        var playerTank = Tank("PlayerTank");
        // The aim prefab reaches UserInput through its aimPrefab field, which Build.Field sets by
        // reflection; a name that matches no field makes GetField return null and the call throw.
        Build.Field(playerTank.AddComponent<UserInput>(), "aimPrefab", aim);
        var botTank = Tank("BotTank");
        // The AI drives the TankController that Tank already added to the same prefab.
        botTank.AddComponent<AIManager>().TankController = botTank.GetComponent<TankController>();
        // Tagged "Sensor" through Build.Prefab's tag argument; its trigger circle has a radius of
        // 8.
        var sensor = Build.Prefab("Sensor", "Sensor");
        sensor.AddComponent<Sensor>();
        var sensorCollider = sensor.AddComponent<CircleCollider2D>();
        sensorCollider.isTrigger = true;
        sensorCollider.radius = 8;
        Pool(playerTank, 2);
        Pool(botTank, 16);
        Pool(sensor, 16);

        // The bullet and the shapes are the only prefabs here given LeanPooledRigidbody2D.
        var bullet = Bullet<SimpleBullet>("Bullet", 0.2f);
        bullet.AddComponent<Lean.LeanPooledRigidbody2D>();
        var drone = Bullet<TriangleBullet>("Drone", 0.25f);
        // A drag of 10 makes a drone lose its speed quickly after launch.
        drone.GetComponent<Rigidbody2D>().drag = 10;
        Pool(bullet, 100);
        Pool(drone, 12);

        var simpleBullets = Build.Object("SimpleBulletCreator").AddComponent<SimpleBulletCreator>();
        simpleBullets.BulletPrefab = bullet;
        simpleBullets.Instantiator = pools;
        // The destroyer creator uses the same bullet prefab as the simple one; only its creator
        // component differs.
        var destroyerBullets = Build.Object("DestroyerBulletCreator").AddComponent<DestroyerBulletCreator>();
        destroyerBullets.BulletPrefab = bullet;
        destroyerBullets.Instantiator = pools;
        var droneBullets = Build.Object("ControlledBulletCreator").AddComponent<ControlledBulletCreator>();
        droneBullets.BulletPrefab = drone;
        droneBullets.Instantiator = pools;

        var factory = Build.Object("TankViewFactory").AddComponent<TankViewFactory>();
        foreach (var tankClass in classes)
        {
            var view = TankView(tankClass.Key, tankClass.Value.View, tankClass.Value.Barrels);
            // Simple gets 18 pooled views and every other class 2, so the 17 classes queue 18 + 16
            // × 2 = 50 view clones.
            Pool(view, tankClass.Key == Types.Simple ? 18 : 2);
            // Named after the type, for example "SniperViewCreator", and parented under the
            // factory.
            var creatorObject = Build.Object(tankClass.Key + "ViewCreator", factory.transform);
            TankViewCreator creator;
            // Overseer, Overlord and Necromancer take this branch and get the drone creator
            // instead of a bullet creator.
            if (tankClass.Value.View == View.Overseer)
            {
                var overseer = creatorObject.AddComponent<OverseerTankViewCreator>();
                overseer.TankPrefab = view;
                overseer.ControlledBulletCreator = droneBullets.gameObject;
                creator = overseer;
            }
            else
            {
                var simple = creatorObject.AddComponent<SimpleTankViewCreator>();
                simple.TankPrefab = view;
                // Only Destroyer gets the destroyer bullet creator; every other Single or Twin
                // class shares the simple one.
                simple.BulletCreator = tankClass.Key == Types.Destroyer ? destroyerBullets.gameObject : simpleBullets.gameObject;
                creator = simple;
            }
            // Set through the TankViewCreator base type, so both creator kinds draw their views
            // from the same pools.
            creator.Instantiator = pools;
            // The factory finds a creator by its tank type key.
            factory.VisibleCreators.Add(new TankViewFactory.TypeCreator(tankClass.Key, creator));
        }

        var mobs = Build.Object("MobFactory").AddComponent<MobFactory>();
        // Health 10, 25 and 130 with radii 0.5, 0.5 and 0.8; at 60 clones each, 180 shapes are
        // queued.
        foreach (var (type, health, radius) in new[] { (MobType.Types.Rectangle, 10f, 0.5f), (MobType.Types.Triangle, 25f, 0.5f), (MobType.Types.Hexagon, 130f, 0.8f) })
        {
            var shape = Shape(type.ToString(), health, radius);
            Pool(shape, 60);
            var creator = Build.Object(type + "Creator", mobs.transform).AddComponent<SimpleMobCreator>();
            creator.Instantiator = pools;
            creator.MobPrefab = shape;
            mobs.VisibleCreators.Add(new MobFactory.TypeCreator(type, creator));
        }

        var controller = Build.Object("GameController").AddComponent<GameController>();
        controller.gameObject.AddComponent<PingGA>();
        controller.PlayerTankControllerPrefab = playerTank;
        controller.BotTankControllerPrefab = botTank;
        controller.SensorPrefab = sensor;
        controller.TankViewFactory = factory;
        controller.MobFactory = mobs;
        controller.CameraFollow = cameraFollow;
        controller.Instantiator = pools;
        // Runs after the controller exists, because Ui assigns panels into it; the bullet prefab
        // is passed on so the pool readout can find the bullet pool.
        Ui(controller, camera.GetComponent<Camera>(), factory, pools, bullet);
    }

    private static GameObject Tank(string name)
    {
        // The prefab's tag is its own name, "PlayerTank" or "BotTank".
        var tank = Build.Prefab(name, name);
        var controller = tank.AddComponent<TankController>();
        tank.AddComponent<Health>();
        // Damage dealt on contact is credited to this tank's controller.
        tank.AddComponent<BodyDamage>().Owner = controller;
        tank.AddComponent<Rigidbody2D>().drag = 5;
        return tank;
    }

    private static GameObject TankView(Types type, View kind, Barrel[] barrels)
    {
        // Name and tag are both the type plus "View", for example "SniperView".
        var view = Build.Prefab(type + "View", type + "View");
        var tankView = kind == View.Twin ? view.AddComponent<TwinTankView>() : kind == View.Overseer ? view.AddComponent<OverseerTankView>() : view.AddComponent<TankView>();
        view.AddComponent<TankControllerProxy>();
        view.AddComponent<HealthProxy>();
        view.AddComponent<RigidbodyProxy>();
        view.AddComponent<CircleCollider2D>();
        // A fresh list, so each view holds only the weapons made from its own barrels.
        tankView.Weapons = new List<Weapon>();
        foreach (var barrel in barrels)
        {
            var weaponObject = Build.Object("Weapon", view.transform);
            weaponObject.transform.localPosition = new Vector3(barrel.X, barrel.Y);
            // Weapon.Shoot fires along transform.right, so rotating about Z by Angle aims the
            // barrel; an angle of 180 fires backward.
            weaponObject.transform.localRotation = Quaternion.Euler(0, 0, barrel.Angle);
            var weapon = weaponObject.AddComponent<Weapon>();
            // Weapon.GetReloadTime interpolates between these by ReloadSkill.Percentage; for
            // Sniper at 0.5 that is 1.5 + (0.6 − 1.5) × 0.5 = 1.05 s.
            weapon.BaseReloadTime = barrel.BaseReload;
            weapon.MinReloadTime = barrel.MinReload;
            tankView.Weapons.Add(weapon);
        }
        return view;
    }

    private static GameObject Bullet<T>(string name, float radius) where T : Bullet
    {
        var prefab = Build.Prefab(name, name);
        var bullet = prefab.AddComponent<T>();
        var health = prefab.AddComponent<Health>();
        health.ShowHealth = false;
        // Build.Field searches public and non-public instance fields, so this works whatever the
        // access of Bullet's Health field.
        Build.Field(bullet, "Health", health);
        prefab.AddComponent<Rigidbody2D>();
        var collider = prefab.AddComponent<CircleCollider2D>();
        collider.isTrigger = true;
        collider.radius = radius;
        // The proxy points back to the bullet component on the same prefab.
        prefab.AddComponent<BulletProxy>().bullet = bullet;
        return prefab;
    }

    private static GameObject Shape(string name, float health, float radius)
    {
        var shape = Build.Prefab(name, name);
        var mob = shape.AddComponent<SimpleMob>();
        var shapeHealth = shape.AddComponent<Health>();
        // Both values are set, so each shape spawns at full health.
        shapeHealth.MaxHealth = shapeHealth.HealthPoints = health;
        // Every shape deals 20 damage on contact, whatever its type.
        shape.AddComponent<BodyDamage>().Damage = 20;
        shape.AddComponent<Rigidbody2D>().drag = 3;
        shape.AddComponent<CircleCollider2D>().radius = radius;
        shape.AddComponent<MobProxy>().Mob = mob;
        shape.AddComponent<Lean.LeanPooledRigidbody2D>();
        return shape;
    }

    /// <summary>
    /// Builds the canvas panels and stores each one in the controller field that refers to it.
    /// </summary>
    private static void Ui(GameController controller, Camera camera, TankViewFactory factory, PoolsManager pools, GameObject bullet)
    {
        var canvas = Build.Ui("Canvas").transform;

        var choose = Build.Ui("ChooseNamePanel", canvas).AddComponent<ChooseNamePanel>();
        choose.Name = Build.Text("Name", choose.transform);
        choose.YouWillSpawnAt = Build.Text("YouWillSpawnAt", choose.transform);
        // The label is null, so no child text is made here; the separate PaidAdText below takes
        // that role.
        var paidAd = Build.Button("PaidAdButton", choose.transform, null, choose.OnPaidAdClicked);
        choose.PaidAdButton = paidAd.gameObject;
        choose.PaidAdText = Build.Text("PaidAdText", paidAd.transform);
        var enter = Build.Button("EnterButton", choose.transform, null, choose.Enter);
        // Localised by the code "ok" rather than by fixed text.
        Build.Text("EnterLabel", enter.transform).gameObject.AddComponent<LocalizeText>().textCode = "ok";
        var ads = Build.Ui("Ads", choose.transform);
        ads.AddComponent<AppodealFullscreen>();
        ads.AddComponent<SdkShowAd>();
        controller.ChooseNamePanel = choose;

        var stats = Build.Ui("PlayerStats", canvas).AddComponent<PlayerStatsView>();
        stats.ScoreSlider = Build.Slider("ScoreSlider", stats.transform);
        stats.ScoreText = Build.Text("ScoreText", stats.transform);
        stats.LevelSlider = Build.Slider("LevelSlider", stats.transform);
        stats.LevelText = Build.Text("LevelText", stats.transform);
        stats.Nick = Build.Text("Nick", stats.transform);
        controller.PlayerStatsView = stats;

        // One row prefab serves both skill panels built below.
        var skillRow = Build.Prefab("SkillRow", ui: true);
        var row = skillRow.AddComponent<SkillUpgradeView>();
        row.Name = Build.Text("Name", skillRow.transform);
        row.Slider = Build.Slider("Slider", skillRow.transform);
        row.FillProgress = Build.Ui("Fill", skillRow.transform).AddComponent<Image>();
        // The button has no label text, so Host.Label falls back to a text elsewhere in its row.
        row.Button = Build.Button("UpgradeButton", skillRow.transform, null, row.Upgrade);
        row.ButtonImage = row.Button.gameObject.AddComponent<Image>();
        controller.SkillsUpgradePanel = SkillsPanel("SkillsPanel", canvas, skillRow);
        controller.MiniSkillsUpgradePanel = SkillsPanel("MiniSkillsPanel", canvas, skillRow);

        var icons = Build.Ui("TankIcons", canvas).AddComponent<TankIcons>();
        // Every public Sprite field of TankIcons gets a sprite named after the field, so a new
        // Sprite field needs no change here.
        foreach (var field in typeof(TankIcons).GetFields().Where(f => f.FieldType == typeof(Sprite)))
        {
            field.SetValue(icons, new Sprite(field.Name));
        }
        var classButton = Build.Prefab("ClassUpgradeButton", ui: true);
        var choice = classButton.AddComponent<ClassUpgradeButton>();
        choice.Image = classButton.AddComponent<Image>();
        choice.Button = classButton.AddComponent<Button>();
        var classPanel = Build.Ui("ClassUpgradePanel", canvas).AddComponent<ClassUpgradePanel>();
        classPanel.Root = Build.Ui("Choices", classPanel.transform).transform;
        classPanel.TankIcons = icons;
        classPanel.ButtonPrefab = choice;
        classPanel.Factory = factory;
        classPanel.Instantiator = pools;
        // Starts hidden.
        classPanel.gameObject.SetActive(false);
        controller.ClassUpgradePanel = classPanel;

        var scoreboard = Build.Ui("Scoreboard", canvas).AddComponent<ScoreboardView>();
        // Ten bars, named ScoreBar1 to ScoreBar10, added in order.
        for (int i = 1; i <= 10; i++)
        {
            var bar = Build.Ui("ScoreBar" + i, scoreboard.transform).AddComponent<ScoreBarView>();
            bar.Text = Build.Text("Text", bar.transform);
            bar.Slider = Build.Slider("Slider", bar.transform);
            scoreboard.scoreBars.Add(bar);
        }
        controller.ScoreboardView = scoreboard;

        var arrow = Build.Ui("LeaderArrow", canvas).AddComponent<LeaderArrowControl>();
        arrow.Arrow = Build.Ui("Arrow", arrow.transform).transform;
        arrow.Arrow.gameObject.AddComponent<Image>().sprite = new Sprite("arrow");
        // Starts hidden, which Host.Screen reports as "leader arrow hidden".
        arrow.Arrow.gameObject.SetActive(false);
        controller.LeaderArrowControl = arrow;

        var healthBar = Build.Prefab("HealthBar", ui: true);
        var follow = healthBar.AddComponent<HealthBarFollow>();
        follow.Slider = Build.Slider("Slider", healthBar.transform);
        var healthBars = Build.Ui("HealthBars", canvas).AddComponent<HealthBarCreator>();
        healthBars.HealthBarPrefab = healthBar;
        // The health bars need the camera.
        healthBars.Camera = camera;

        var label = Build.Prefab("PlayerLabel", ui: true);
        var labelView = label.AddComponent<OtherPlayersStatsView>();
        labelView.Nickname = Build.Text("Nickname", label.transform);
        labelView.Score = Build.Text("Score", label.transform);
        controller.OtherPlayerStatsViewPrefab = labelView;
        controller.ParentForOtherPlayersViews = Build.Ui("PlayerLabels", canvas).transform;

        controller.Joystick = Build.Ui("MoveJoystick", canvas).AddComponent<CnControls.SimpleJoystick>();

        var menu = Build.Ui("MenuPanel", canvas);
        menu.AddComponent<DisableOnBack>();
        var share = Build.Ui("Share", menu.transform).AddComponent<ShareButton>();
        var shareButton = Build.Button("ShareButton", share.transform, null, share.OnButtonClick);
        Build.Text("ShareLabel", shareButton.transform).gameObject.AddComponent<LocalizeText>().textCode = "share_via";
        var rate = Build.Ui("Rate", menu.transform).AddComponent<RateButton>();
        Build.Button("RateButton", rate.transform, "Rate", rate.OnRateButtonClick);
        // The menu starts inactive; only the menu button below shows it.
        menu.SetActive(false);
        // The action is null, so Build.Button adds no listener; the next line adds a persistent
        // one that calls SetActive(true) on the menu.
        var menuButton = Build.Button("MenuButton", canvas, "Menu", null);
        UnityEditor.Events.UnityEventTools.AddBoolPersistentListener(menuButton.onClick, menu.SetActive, true);

        var info = Build.Ui("PoolInfo", canvas);
        info.AddComponent<Text>();
        info.AddComponent<ActiveInfoText>();
        // BulletPoolInfo hands ActiveInfoText the pool whose prefab is this bullet.
        var source = info.AddComponent<BulletPoolInfo>();
        source.Pools = pools;
        source.Bullet = bullet;
    }

    /// <summary>
    /// Both skill panels are built by this one method with the same row prefab.
    /// </summary>
    private static SkillsUpgradePanel SkillsPanel(string name, Transform canvas, GameObject rowPrefab)
    {
        var panel = Build.Ui(name, canvas).AddComponent<SkillsUpgradePanel>();
        panel.SkillUpgradeViewPrefab = rowPrefab;
        panel.SkillsUpgradeParent = Build.Ui("Skills", panel.transform).transform;
        panel.AvailableUpgrades = Build.Text("AvailableUpgrades", panel.transform);
        return panel;
    }
}

/*
 * Each test starts a round with Play.Game and often spawns the player with Play.Spawn and hands
 * the watched tanks to Play.Clear. It then moves time on through Play.Do waits, Engine.Frame or
 * Engine.Run. Ranges are asserted where placement or physics vary from run to run, and exact
 * values where the game derives them from score and skills.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The "game" scene: the arena, the player's tank, scores, skills, bots, health, death, the boards.
/// </summary>
public class GameTests
{
    [Fact]
    public void ArenaHoldsNamedBotsAndShapesAndReplacesTheDead()
    {
        Play.Game();
        var bots = Play.Bots;
        // There are fifteen named bots with at least four different scores, and 160 shapes whose
        // mix of rectangles, triangles and hexagons may vary within the given ranges.
        Assert.Equal(15, bots.Length);
        Assert.All(bots, b => Assert.NotEmpty(b.Level.Name));
        Assert.True(bots.Select(b => b.Level.Score).Distinct().Count() > 3);
        var shapes = Play.All<SimpleMob>();
        Assert.Equal(160, shapes.Length);
        Assert.InRange(shapes.Count(s => s.name == "Rectangle(Clone)"), 60, 100);
        Assert.InRange(shapes.Count(s => s.name == "Triangle(Clone)"), 30, 70);
        Assert.InRange(shapes.Count(s => s.name == "Hexagon(Clone)"), 15, 50);
        // One bot and one shape are killed. A single frame later both counts are back, and the
        // dead bot is not among the bots, so a new one has taken its place.
        bots[0].Health.ApplyDamage(1e6f);
        shapes[0].GetComponent<Health>().ApplyDamage(1e6f);
        Engine.Frame();
        Assert.Equal(15, Play.Bots.Length);
        Assert.DoesNotContain(bots[0], Play.Bots);
        Assert.Equal(160, Play.All<SimpleMob>().Length);
        Play.NoErrors();
    }

    [Fact]
    public void TypedNameSpawnsTheTankThatTheCameraFollows()
    {
        Play.Game();
        Assert.Contains("text ChooseNamePanel/YouWillSpawnAt: You will spawn at level 1", Play.Screen);
        var tank = Play.Spawn("Ann");
        var screen = Play.Screen;
        Assert.DoesNotContain("ChooseNamePanel", screen);
        Assert.Contains("text PlayerStats/Nick: Ann", screen);
        Assert.Contains("text PlayerStats/LevelText: Lvl 1 Tank", screen);
        Assert.Contains("text PlayerStats/ScoreText: Score: 0", screen);
        Assert.Contains("slider PlayerStats/LevelSlider: 0 of 7", screen);
        Play.Do("wait 5");
        var camera = Camera.main.transform.position;
        // After 5 s the camera is within one unit of the tank in the plane, with z ignored, and
        // the background is within five units of the camera on each axis.
        Assert.True(((Vector2)(camera - tank.transform.position)).magnitude < 1);
        var background = Play.All<InfiniteBackground>().Single().transform.position;
        Assert.True(Mathf.Abs(background.x - camera.x) <= 5 && Mathf.Abs(background.y - camera.y) <= 5);
        Play.NoErrors();
    }

    [Fact]
    public void RewardedAdRaisesTheSpawnLevelByTwo()
    {
        Play.Start(serve: "noads");
        Play.Do("wait 3");
        Assert.DoesNotContain("PaidAdButton", Play.Screen);
        Play.Start();
        Play.Do("wait 3");
        Assert.Contains("button PaidAdButton [Watch Ad to spawn at lvl 3]", Play.Screen);
        Play.Do("click PaidAdButton");
        // Clicking shows ad type 128 and lifts the spawn level from 1 to 3. The button then goes,
        // so the bonus can be taken only once.
        Assert.Contains("Appodeal: show ad types 128", Engine.Printed);
        Assert.Contains("text ChooseNamePanel/YouWillSpawnAt: You will spawn at level 3", Play.Screen);
        Assert.DoesNotContain("PaidAdButton", Play.Screen);
        Assert.Equal(3, Play.Spawn().Level.CurrentLevel);
    }

    [Fact]
    public void SticksDriveAndAim()
    {
        Play.Game();
        var tank = Play.Spawn();
        Play.Clear(tank);
        var start = tank.transform.position;
        Play.Do("move 1 0", "wait 1", "move 0 0");
        Assert.InRange(tank.transform.position.x - start.x, 2.3f, 2.7f);
        Play.Do("look 0 1", "wait 0.1", "look 0 0");
        // A short upward aim turns the tank to 90 degrees and fires a single bullet from the
        // tank's x, moving up at 3 units a second.
        Assert.Equal(90f, tank.transform.rotation.zAngle, 1);
        var bullet = Play.All<SimpleBullet>().Single(b => b.Owner == tank);
        Assert.Equal(tank.transform.position.x, bullet.transform.position.x, 1);
        Assert.Equal(3f, bullet.GetComponent<Rigidbody2D>().velocity.y, 2);
        // The bullet is still active about 3.6 s after firing and gone by about 4.1 s, which
        // bounds its lifetime.
        Play.Do("wait 3.5");
        Assert.True(bullet.gameObject.activeSelf);
        Play.Do("wait 0.5");
        Assert.DoesNotContain(Play.All<SimpleBullet>(), b => b.Owner == tank);
        Play.NoErrors();
    }

    [Fact]
    public void BulletsHurtAndPushWhatTheyTouchButNotTheirOwner()
    {
        Play.Game();
        var tank = Play.Spawn();
        Play.Clear(tank);
        var hexagon = Play.Shape(tank.transform.position + new Vector3(3, 0), MobType.Types.Hexagon);
        // A 0.05 s burst is fired at a hexagon 3 units to the right. 1.2 s later the hexagon has
        // lost health and been pushed further right, no bullet of the tank remains, and the tank
        // itself is unhurt.
        Play.Do("look 1 0", "wait 0.05", "look 0 0", "wait 1.2");
        var health = hexagon.GetComponent<Health>();
        Assert.InRange(health.HealthPoints, 60, 100);
        Assert.True(hexagon.transform.position.x > tank.transform.position.x + 3.01f);
        Assert.DoesNotContain(Play.All<SimpleBullet>(), b => b.Owner == tank);
        Assert.Equal(tank.Health.MaxHealth, tank.Health.HealthPoints);
        Play.NoErrors();
    }

    [Fact]
    public void KillsPayAndLevelsGrowTheTank()
    {
        Play.Game();
        var tank = Play.Spawn();
        // A bot with no Body Damage points is used, and it is kept 20 units away while the
        // rectangle 2 units to the right is shot, which is worth 10.
        var bot = Play.Bots.First(b => b.Skills.BodyDamage.Value == 0);
        Play.Clear(tank, bot);
        bot.transform.position = tank.transform.position + new Vector3(0, 20);
        var rectangle = Play.Shape(tank.transform.position + new Vector3(2, 0));
        Play.Do("look 1 0", "wait 1", "look 0 0");
        Assert.False(rectangle.gameObject.activeSelf);
        Assert.Equal(10, tank.Level.Score);
        bot.Level.Score = 500;
        bot.transform.position = tank.transform.position + new Vector3(1.4f, 0);
        bot.Health.HealthPoints = 0.5f;
        tank.TankView.Weapons[0].Shoot();
        Engine.Run(0.1f);
        // Killing the bot with score 500 pays half of it: 10 + 250 = 260, which is level 9 with
        // eight unspent points.
        Assert.Equal(260, tank.Level.Score);
        Assert.Equal(9, tank.Level.CurrentLevel);
        Assert.Equal(8, tank.Level.AvailableUpgrades);
        tank.Level.Score = 7500;
        // At score 7500, level 31, the tank is scaled by 1.25 and its maximum health grows with
        // it, from 100 to 125.
        Assert.Equal(1.25f, tank.transform.localScale.x, 3);
        Assert.Equal(125f, tank.Health.MaxHealth, 3);
        Assert.Contains("text PlayerStats/LevelText: Lvl 31 Tank", Play.Screen);
    }

    [Fact]
    public void SkillPanelsSpendPointsAndTheStatsFollow()
    {
        Play.Game();
        var tank = Play.Spawn();
        tank.Level.Score = 100;
        var names = new[] { "Health Regeneration", "Max Health", "Body Damage", "Bullet Speed", "Bullet Penetration", "Bullet Damage", "Reload", "Movement Speed" };
        foreach (var panel in Play.All<SkillsUpgradePanel>())
        {
            var rows = Enumerable.Range(0, panel.SkillsUpgradeParent.childCount).Select(i => panel.SkillsUpgradeParent.GetChild(i).GetComponent<SkillUpgradeView>()).ToArray();
            Assert.Equal(names, rows.Select(r => r.Name.text));
            Assert.All(rows, r => Assert.Equal(r.Skill.Color, r.ButtonImage.color));
            // Both panels list the same eight skills in the same order, each button tinted with
            // its skill's colour, and a score of 100 gives five points.
            Assert.Equal("x5", panel.AvailableUpgrades.text);
        }
        Assert.Equal(new Color(0x96 / 255f, 0xee / 255f, 0x6a / 255f), tank.Skills.Reload.Color);
        Play.Do("click Reload", "click Max Health", "click Body Damage", "click Health Regeneration");
        Assert.Equal(1, tank.Level.AvailableUpgrades);
        Assert.Equal("", Play.All<SkillsUpgradePanel>()[1].AvailableUpgrades.text);
        // One point goes into each of four skills. Reload time drops to 0.9, and maximum health
        // per unit of scale rises by 200/7 to about 128.57; dividing by the scale keeps the
        // level's growth out of that check. Body damage reaches 200, and regeneration rises by 4/7
        // to about 1.571.
        Assert.Equal(0.9f, tank.TankView.Weapons[0].GetReloadTime(), 3);
        Assert.Equal(100 + 200 / 7f, tank.Health.MaxHealth / tank.transform.localScale.x, 2);
        Assert.Equal(200f, tank.GetComponent<BodyDamage>().Damage, 2);
        Assert.Equal(1 + 4 / 7f, tank.Health.Regeneration, 3);
        tank.Level.Score = 1000;
        for (int i = 0; i < 8; i++)
        {
            Play.Do("click Reload");
        }
        Assert.Equal(7, tank.Skills.Reload.Value);
        // Score 1000 gives 15 points in all. Reload stops at 7 after six more points, so the last
        // two clicks spend nothing, 15 - 4 - 6 = 5 points remain, and the Reload button is
        // disabled.
        Assert.Equal(15 - 4 - 6, tank.Level.AvailableUpgrades);
        Assert.DoesNotContain(Play.All<SkillUpgradeView>(), r => r.Skill == tank.Skills.Reload && r.Button.interactable);
        Play.NoErrors();
    }

    [Fact]
    public void SensorListsWhatComesNearAndDropsWhatLeaves()
    {
        Play.Game();
        var bot = Play.Bots[0];
        var other = Play.Bots[1];
        Play.Clear(bot, other);
        // A shape 4 units to the right and a bot 5 units up are both sensed within 0.1 s. Once
        // each is moved 20 units further away, both drop out.
        var shape = Play.Shape(bot.transform.position + new Vector3(4, 0));
        other.transform.position = bot.transform.position + new Vector3(0, 5);
        Engine.Run(0.1f);
        Assert.Equal(new[] { shape }, bot.Sensor.Mobs);
        Assert.Equal(new[] { other }, bot.Sensor.Tanks);
        shape.transform.position += new Vector3(20, 0);
        other.transform.position += new Vector3(0, 20);
        Engine.Run(0.1f);
        Assert.Empty(bot.Sensor.Mobs);
        Assert.Empty(bot.Sensor.Tanks);
        Play.NoErrors();
    }

    [Fact]
    public void BotsChooseBehavioursFromWhatTheySense()
    {
        Play.Game();
        var bot = Play.Bots[0];
        // The behaviour is read from AIManager's private field currentBehaviour by reflection, so
        // renaming that field breaks this test.
        var behaviour = typeof(AIManager).GetField("currentBehaviour", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Assert.IsType<EmptyBehaviour>(behaviour.GetValue(bot.GetComponent<AIManager>()));
        Play.Clear(bot);
        Engine.Run(2.1f);
        Assert.Equal("ExploreBehaviour", behaviour.GetValue(bot.GetComponent<AIManager>()).GetType().Name);
        var shape = Play.Shape(bot.transform.position);
        // The shape is kept 3 units to the bot's right every frame, for up to 200 frames, until
        // the bot stops exploring; it must then be grinding.
        for (int frame = 0; frame < 200 && behaviour.GetValue(bot.GetComponent<AIManager>()).GetType().Name == "ExploreBehaviour"; frame++)
        {
            shape.transform.position = bot.transform.position + new Vector3(3, 0);
            Engine.Frame();
        }
        Assert.Equal("GrindBehaviour", behaviour.GetValue(bot.GetComponent<AIManager>()).GetType().Name);
        Play.NoErrors();
    }

    [Fact]
    public void BotsDodgeBulletsHeadingAtThem()
    {
        Play.Game();
        var tank = Play.Spawn();
        var bot = Play.Bots[0];
        Play.Clear(bot, tank);
        // The tank fires from 6 units left and 0.3 units below the bot. Within 0.3 s the bot moves
        // only vertically, 0.6 to 0.8 units up.
        tank.transform.position = bot.transform.position + new Vector3(-6, -0.3f);
        tank.TankView.Weapons[0].Shoot();
        var start = bot.transform.position;
        Engine.Run(0.3f);
        Assert.Equal(start.x, bot.transform.position.x, 2);
        Assert.InRange(bot.transform.position.y - start.y, 0.6f, 0.8f);
    }

    [Fact]
    public void BotsSpendPointsAndTakeANextClassAtEachTier()
    {
        Play.Game();
        var bot = Play.Bots.First(b => b.Type == TankType.Types.Simple && b.Level.CurrentLevel < 15);
        var hierarchy = new ClassHierarchy();
        // This is queried while the bot still has its first view. That view returns to its pool
        // when the bot changes class, and the check at the end shows that the next bot gets its
        // own body from the view, not this bot's.
        bot.TankView.GetComponent<RigidbodyProxy>().GetRigidbody();
        bot.Level.Score = 800;
        Assert.Contains(bot.Type, hierarchy.GetNextFor(TankType.Types.Simple));
        var first = bot.Type;
        Assert.Equal(0, bot.Level.AvailableUpgrades);
        var skills = bot.Skills;
        // At score 800 the bot takes a first-tier class and spends all its points, 14 across the
        // eight skills.
        Assert.Equal(14, new[] { skills.HealthRegeneration, skills.MaxHealth, skills.BodyDamage, skills.BulletSpeed, skills.BulletPenetration, skills.BulletDamage, skills.Reload, skills.MovementSpeed }.Sum(s => s.Value));
        bot.Level.Score = 6200;
        Assert.Contains(bot.Type, hierarchy.GetNextFor(first));
        Assert.Same(bot, bot.TankView.GetComponent<TankControllerProxy>().GetTankController());

        // The next bot gets the first class's view back from its pool, and with it its own body.
        var before = Play.Bots;
        // Killing another bot makes the arena add one, which is found as the bot missing from the
        // earlier list.
        before.First(b => b != bot).Health.ApplyDamage(1e6f);
        var next = Play.Bots.Single(b => !before.Contains(b));
        Assert.Same(next.GetComponent<Rigidbody2D>(), next.TankView.GetComponent<RigidbodyProxy>().GetRigidbody());
        Play.NoErrors();
    }

    [Fact]
    public void HealthTakesBodyDamageRegeneratesAndShowsABarWhileAlive()
    {
        Play.Game();
        var tank = Play.Spawn();
        Play.Clear(tank);
        Play.Do("wait 5");
        var hexagon = Play.Shape(tank.transform.position + new Vector3(1.2f, 0), MobType.Types.Hexagon).GetComponent<Health>();
        var neighbour = Play.Shape(tank.transform.position + new Vector3(2.3f, 0)).GetComponent<Health>();
        // Contact alone hurts both the tank and the hexagon within 0.3 s, while the rectangle 2.3
        // units away from the tank keeps 10.
        Engine.Run(0.3f);
        Assert.InRange(hexagon.HealthPoints, 90, 110);
        Assert.InRange(tank.Health.HealthPoints, 93, 96);
        Assert.Equal(10, neighbour.HealthPoints);
        var bar = Play.All<HealthBarFollow>().Single(b => b.Health == hexagon);
        var onScreen = Camera.main.WorldToScreenPoint(hexagon.transform.position);
        Assert.True((bar.transform.position - onScreen).magnitude < 20);
        Assert.Contains("slider HealthBar(Clone)/Slider", Play.Screen);
        hexagon.transform.position += new Vector3(3, 0);
        var hurt = tank.Health.HealthPoints;
        // With the hexagon moved off, one second of regeneration restores one point, and the bar
        // has followed the hexagon more than 80 pixels.
        Engine.Run(1);
        Assert.Equal(hurt + 1, tank.Health.HealthPoints, 1);
        Assert.True((bar.transform.position - onScreen).magnitude > 80);
        hexagon.ApplyDamage(1000);
        Engine.Run(0.1f);
        // Unity's overloaded equality makes a destroyed object compare equal to null, so this
        // checks that the bar was destroyed along with its hexagon.
        Assert.True(bar == null);
        Play.NoErrors();
    }

    [Fact]
    public void DeathReopensThePanelAtHalfTheLevelAndTheNewTankKeepsIt()
    {
        Play.Game();
        var tank = Play.Spawn("Ann");
        tank.Level.Score = 300;
        tank.Health.ApplyDamage(1e6f);
        Engine.Frame();
        Assert.Contains("text ChooseNamePanel/YouWillSpawnAt: You will spawn at level 5", Play.Screen);
        var again = Play.Spawn("Bob");
        Assert.Equal(5, again.Level.CurrentLevel);
        again.Level.Score = 10;
        // A score of 10 does not lower the level below the one the tank spawned at, and the slider
        // counts 10 of the 26 needed for the next level.
        Assert.Equal(5, again.Level.CurrentLevel);
        Assert.Contains("text PlayerStats/LevelText: Lvl 5 Tank", Play.Screen);
        Assert.Contains("slider PlayerStats/LevelSlider: 10 of 26", Play.Screen);

        var bot = Play.Bots[0];
        var label = Play.All<OtherPlayersStatsView>().Single(l => l.Target == bot.transform);
        bot.Health.ApplyDamage(1e6f);
        Engine.Frame();
        Assert.True(label == null);
        Assert.Equal(15, Play.All<OtherPlayersStatsView>().Length);
        Play.NoErrors();
    }

    [Fact]
    public void ScoreboardListsTheTopTenAndTheArrowPointsAtTheLeader()
    {
        Play.Game();
        var bots = Play.Bots;
        var leader = bots[3];
        leader.Level.Score = 10000000;
        bots[4].Level.Score = 5000000;
        bots[5].Level.Score = 1234567;
        leader.transform.position = Camera.main.transform.position + new Vector3(30, 0);
        Engine.Run(0.05f);
        var bars = Play.All<ScoreboardView>().Single().scoreBars;
        // The board must match the bots ordered by score, then by descending Id on ties, keeping
        // the top ten.
        var best = bots.OrderByDescending(b => b.Level.Score).ThenByDescending(b => b.Level.Id).Take(10).ToArray();
        Assert.Equal(best.Select(b => b.Level.Name), bars.Select(b => b.Text.text.Substring(0, b.Text.text.LastIndexOf(" - "))));
        Assert.Equal(new[] { "10m", "5m", "1.2m" }, bars.Take(3).Select(b => b.Text.text.Split(" - ").Last()));
        // Scores are shortened to millions and the bars are scaled to the leader: 5m gives 50, and
        // 1234567 out of 10000000 is 12.3, shown as 12.
        Assert.Equal(new[] { 100f, 50f, 12f }, bars.Take(3).Select(b => b.Slider.value));
        // At 30 units right of the camera the leader is off screen, so the arrow sits near the
        // right edge at the vertical centre, turned 270. At 3 units the leader is on screen and
        // the arrow hides.
        Assert.Contains("leader arrow at (1228.80, 360.00) turned 270", Play.Screen);
        leader.transform.position = Camera.main.transform.position + new Vector3(3, 0);
        Engine.Frame();
        Assert.Contains("leader arrow hidden", Play.Screen);
        Play.NoErrors();
    }

    [Fact]
    public void BotLabelsFollowTheirBots()
    {
        Play.Game();
        var bot = Play.Bots[0];
        bot.transform.position = Camera.main.transform.position + new Vector3(2, 1);
        Engine.Frame();
        var labels = Play.All<OtherPlayersStatsView>();
        Assert.Equal(15, labels.Length);
        var label = labels.Single(l => l.Target == bot.transform);
        Assert.Equal(bot.Level.Name, label.Nickname.text);
        // The label sits at the bot's screen point: the camera's centre (640, 360) plus the (2, 1)
        // offset at 36 pixels per unit, which gives 72 and 36.
        Assert.Equal(new Vector2(640 + 72, 360 + 36), (Vector2)label.transform.position);
        Assert.Contains("text PlayerLabel(Clone)/Nickname at (712.00, 396.00): " + bot.Level.Name, Play.Screen);
    }
}

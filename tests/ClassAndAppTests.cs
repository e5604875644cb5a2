/*
 * Each test runs the app through the Play, Engine and Build helpers with scripted clicks, stick
 * input, keys and waits. It then checks the screen listing, the printed platform calls, the
 * analytics events or the components involved.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Types = TankType.Types;

/// <summary>
/// Class upgrades and drones, and the app around the round: pause, language, share, Back, stored
/// settings, pools.
/// </summary>
public class ClassAndAppTests
{
    [Fact]
    public void ClassPanelOffersTheNextClassesAndKeepsATierReachedWhileOpen()
    {
        Play.Game();
        var tank = Play.Spawn();
        // A score of 800 is enough for the first class tier, and after one frame the panel offers
        // four classes.
        tank.Level.Score = 800;
        Engine.Frame();
        var screen = Play.Screen;
        foreach (var icon in new[] { "TwinTank", "FlankGuard", "Sniper", "MachineGun" })
        {
            Assert.Contains("button ClassUpgradeButton(Clone) [" + icon + "]", screen);
        }
        // The score is raised to 6200 while the first-tier panel is still open. After FlankGuard
        // is chosen, the panel must move straight on to the next tier, offering QuadTank and no
        // longer Sniper, instead of closing.
        tank.Level.Score = 6200;
        Play.Do("click FlankGuard");
        Assert.Equal(Types.FlankGuard, tank.Type);
        Assert.Equal(2, tank.TankView.Weapons.Count);
        Assert.Same(tank.TankView.transform.parent, tank.transform);
        Assert.Contains("text PlayerStats/LevelText: Lvl 30 FlankGuard", Play.Screen);
        Assert.Contains("button ClassUpgradeButton(Clone) [QuadTank]", Play.Screen);
        Assert.DoesNotContain("[Sniper]", Play.Screen);
        Play.Do("click QuadTank");
        Assert.Equal(Types.QuadTank, tank.Type);
        Assert.Equal(4, tank.TankView.Weapons.Count);
        Assert.DoesNotContain("ClassUpgradeButton", Play.Screen);
        Play.Do("look 1 0", "wait 0.1");
        // A 0.1 s aim to the right must give one bullet for each of the four QuadTank weapons.
        Assert.Equal(4, Play.All<SimpleBullet>().Count(b => b.Owner == tank));
        Play.NoErrors();
    }

    [Fact]
    public void DroneClassesFireUpToSixCirclingDronesAndMoveTheAim()
    {
        Play.Game();
        var tank = Play.Spawn();
        Play.Clear(tank);
        Play.Do("wait 6");
        Play.All<GameController>().Single().ClassUpgradePanel.OnTypeClicked(Types.Overseer);
        Assert.IsType<OverseerTankView>(tank.TankView);
        var aim = tank.GetComponent<UserInput>().aim;
        Assert.NotNull(aim);
        var aimStart = aim.transform.position;
        Play.Do("look 1 0", "wait 0.5", "look 0 0");
        // Half a second of full stick moves the aim 2.4 to 2.7 units, which is about five units a
        // second.
        Assert.InRange(aim.transform.position.x - aimStart.x, 2.4f, 2.7f);
        // After 25 s the drones have reached their cap of six, each circling within 0.3 to 2.5
        // units of the tank.
        Play.Do("wait 25");
        var drones = Play.All<TriangleBullet>().Where(d => d.Owner == tank).ToArray();
        Assert.Equal(6, drones.Length);
        Assert.All(drones, d => Assert.InRange((d.transform.position - tank.transform.position).magnitude, 0.3f, 2.5f));
        Assert.Equal(25f, drones[0].Damage);
        tank.Skills.BulletDamage.Increase();
        // One Bullet Damage point adds 75/7, about 10.714, so a drone already out now deals about
        // 35.714, checked to three decimals.
        Assert.Equal(25 + 75 / 7f, drones[0].Damage, 3);
        // A drone whose health is used up is switched off, yet six are still counted at once and
        // again after 4.1 s.
        drones[0].Health.ApplyDamage(1000);
        Engine.Frame();
        Assert.False(drones[0].gameObject.activeSelf);
        Assert.Equal(6, Play.All<TriangleBullet>().Count(d => d.Owner == tank));
        Play.Do("wait 4.1");
        Assert.Equal(6, Play.All<TriangleBullet>().Count(d => d.Owner == tank));
        Play.NoErrors();
    }

    [Fact]
    public void LeavingMidRoundGoesBackToConnecting()
    {
        Play.Game();
        // Pausing before a tank has spawned keeps the game scene. With a tank, a 5 s pause changes
        // nothing until resume, which returns to connecting.
        Play.Do("pause", "resume");
        Assert.Equal("game", Engine.SceneName);
        Play.Spawn();
        Play.Do("pause", "wait 5");
        Assert.Equal("game", Engine.SceneName);
        Play.Do("resume");
        Assert.Equal("connecting", Engine.SceneName);
        Play.NoErrors();
    }

    [Fact]
    public void MachineLanguageSetsLabelsAndLogoAndIsKept()
    {
        Play.Start("ru_RU.UTF-8");
        Assert.Contains("sprite Logo: logo_ru", Play.Screen);
        Play.Do("wait 3");
        Assert.Contains("text EnterButton/EnterLabel: ОК", Play.Screen);
        Assert.Contains("text ChooseNamePanel/YouWillSpawnAt: Вы возродитесь на уровне 1", Play.Screen);
        // A German start that keeps stored settings still shows the Russian logo, so the language
        // from the first run wins over the locale; only a fresh start follows the new locale.
        Play.Start("de_DE.UTF-8", true);
        Assert.Contains("sprite Logo: logo_ru", Play.Screen);
        Play.Start("de_DE.UTF-8");
        Assert.Contains("sprite Logo: logo_de", Play.Screen);
    }

    [Fact]
    public void ShareSendsTheTranslatedIntentAndRateOpensTheStore()
    {
        Play.Game("ru_RU.UTF-8");
        // Share is clicked by its Russian caption, and the intent carries a Russian subject, text
        // and chooser title.
        Play.Do("click Menu", "click Поделиться через", "click Rate");
        Assert.Contains("Android: startActivity android.content.Intent {createChooser(android.content.Intent {setAction(\"ACTION_SEND\"), " +
            "setType(\"text/plain\"), putExtra(\"EXTRA_SUBJECT\", \"Онлайн Танки для Android\"), putExtra(\"EXTRA_TEXT\", " +
            "\"Я играю в танки онлайн для Android: https://play.google.com/store/apps/details?id=com.example.tanks\")}, \"Поделиться через\")}", Engine.Printed);
        Assert.Contains("OpenURL: market://details?id=com.example.tanks", Engine.Printed);
        // The first event is skipped; the full list in ConnectingTests shows that it is
        // Connecting/connecting.
        Assert.Equal(new[] { "menu/share", "Button/Share", "Rate/Rate" }, GoogleAnalytics.instance.Events.Skip(1));
    }

    [Fact]
    public void BackClosesTheMenu()
    {
        Play.Game();
        Play.Do("click Menu");
        Assert.Contains("button RateButton [Rate]", Play.Screen);
        // Unity reports the Android Back button as the escape key, which closes the menu and
        // brings the Menu button back.
        Play.Do("key escape");
        Assert.DoesNotContain("RateButton", Play.Screen);
        Assert.Contains("button MenuButton [Menu]", Play.Screen);
    }

    [Fact]
    public void StoredSettingsSurviveANewRun()
    {
        Play.Start();
        var stored = PrefsUtils.Instance;
        Assert.Equal(("level11", "level11", 1, true), (stored.CurrentLevel, stored.LastUnlocked, stored.HintsLeft, stored.Sound));
        stored.CurrentLevel = "level3";
        stored.LastUnlocked = "level5";
        stored.HintsLeft = 4;
        stored.Sound = false;
        stored.Language = "de";
        // A restart that keeps stored settings, even under another locale, must return every value
        // written, the language included.
        Play.Start("ru_RU.UTF-8", true);
        Assert.Equal(("level3", "level5", 4, false, "de"), (stored.CurrentLevel, stored.LastUnlocked, stored.HintsLeft, stored.Sound, stored.Language));
    }

    [Fact]
    public void PoolInfoShowsThePoolTheBulletsComeFrom()
    {
        Play.Game();
        Play.Clear(Play.Spawn());
        Play.Do("look 1 0", "wait 1", "look 0 0", "wait 0.1");
        var live = Play.All<Bullet>().Length;
        Assert.True(live > 0);
        Assert.Contains("text Canvas/PoolInfo: Bullet: " + live + " in use, ", Play.Screen);
        // After 5 s every bullet has expired, since bullets last less than about 4.1 s, so the
        // pool reports none in use.
        Play.Do("wait 5");
        Assert.Contains("text Canvas/PoolInfo: Bullet: 0 in use, ", Play.Screen);
    }

    [Fact]
    public void PooledBodiesStopWhenDespawned()
    {
        Play.Game();
        var shape = Play.Shape(new Vector3(80, 80));
        var body = shape.GetComponent<Rigidbody2D>();
        body.velocity = new Vector2(3, 1);
        body.angularVelocity = 2;
        Play.All<PoolsManager>().Single().Destroy(shape.gameObject);
        Assert.Equal(Vector2.zero, body.velocity);
        Assert.Equal(0, body.angularVelocity);

        // The same holds for a 3D body. A pool built by hand around a prefab carrying
        // LeanPooledRigidbody must zero both velocities on removal.
        var ball = Build.Prefab("Ball");
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<Lean.LeanPooledRigidbody>();
        var pool = Build.Object("BallPool").AddComponent<BetterObjectPool>();
        pool.objectPrefab = ball;
        var rolling = pool.GetInstanceFromPool().GetComponent<Rigidbody>();
        rolling.velocity = new Vector3(1, 2, 3);
        rolling.angularVelocity = Vector3.one;
        pool.RemoveInstanceFromPool(rolling.gameObject);
        Assert.Equal(Vector3.zero, rolling.velocity);
        Assert.Equal(Vector3.zero, rolling.angularVelocity);
        Play.NoErrors();
    }
}

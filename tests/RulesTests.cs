/*
 * Checks the game's rules directly on its own classes: Level scoring, Skill caps, ClassHierarchy
 * upgrade paths, I18n language choice, scoreboard order, weapon reload and recoil, and Names
 * rotation. Level, Skill, ClassHierarchy and Names are built or read bare, while the I18n,
 * scoreboard and weapon tests first start a run through Play and then advance time with
 * Engine.Frame or Engine.Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Types = TankType.Types;

/// <summary>
/// The rules the jobs rest on, each as the game's own classes hold it.
/// </summary>
public class RulesTests
{
    /// <summary>
    /// Setting Score jumps straight to the level in the table: 6 gives level 2, 4929 gives 28 with
    /// 27 points, and 23499 gives 45. NewTier is counted once at 4929, again by 23499 and a third
    /// time at 23500, where Xp reaches MaxXp.
    /// </summary>
    [Fact]
    public void LevelFollowsTheTableAndGivesPointsAndOneTierEventPerCrossing()
    {
        var level = new Level();
        var tiers = 0;
        level.NewTier += l => tiers++;
        level.Score = 6;
        Assert.Equal(2, level.CurrentLevel);
        level.Score = 4929;
        Assert.Equal(28, level.CurrentLevel);
        Assert.Equal(27, level.AvailableUpgrades);
        Assert.Equal(1, tiers);
        level.Score = 23499;
        Assert.Equal(45, level.CurrentLevel);
        // 28, 30, 33, 36, 39 and 42 give one point each above 27.
        Assert.Equal(33, level.AvailableUpgrades);
        Assert.Equal(2, tiers);
        level.Score = 23500;
        Assert.Equal(3, tiers);
        Assert.Equal(level.Xp, level.MaxXp);
    }

    /// <summary>
    /// With spawn level 4, a score of 10 stays at level 4 with Xp 10 of 23 rather than dropping to
    /// a lower level. A second Initialize with spawn level 1 gives level 2 for the same score, so
    /// the old spawn level is gone.
    /// </summary>
    [Fact]
    public void LevelCountsOnFromTheSpawnLevelAndForgetsItWhenPooled()
    {
        var level = new Level();
        level.Initialize();
        level.SetSpawnLevel(4);
        level.Score = 10;
        Assert.Equal(4, level.CurrentLevel);
        Assert.Equal(10, level.Xp);
        Assert.Equal(23, level.MaxXp);
        level.Initialize();
        level.SetSpawnLevel(1);
        level.Score = 10;
        Assert.Equal(2, level.CurrentLevel);
    }

    [Fact]
    public void SkillStopsAtItsMaximum()
    {
        // With a maximum of 2, Increased reports value over maximum (1/2 = 0.5, then 2/2 = 1). The
        // third Increase returns false and raises nothing.
        var skill = new Skill("Reload", 2, Color.white);
        var raised = new List<float>();
        skill.Increased += raised.Add;
        Assert.True(skill.Increase());
        Assert.True(skill.Increase());
        Assert.False(skill.Increase());
        Assert.Equal(2, skill.Value);
        Assert.Equal(new[] { 0.5f, 1f }, raised);
    }

    [Fact]
    public void ClassHierarchyOffersTheNextClasses()
    {
        var hierarchy = new ClassHierarchy();
        // Assert.Equal compares in order, so the order of the offered classes is part of the rule.
        Assert.Equal(new[] { Types.Twin, Types.FlankGuard, Types.Sniper, Types.MachineGun }, hierarchy.GetNextFor(Types.Simple));
        Assert.Equal(new[] { Types.TwinFlank, Types.QuadTank, Types.TriAngle }, hierarchy.GetNextFor(Types.FlankGuard));
        Assert.Equal(new[] { Types.OctoTank }, hierarchy.GetNextFor(Types.TwinFlank));
        // Overseer and OctoTank have no further classes and give an empty list, not null.
        Assert.Empty(hierarchy.GetNextFor(Types.Overseer));
        Assert.Empty(hierarchy.GetNextFor(Types.OctoTank));
    }

    /// <summary>
    /// Ukrainian maps to Russian, and any other or empty LANG falls back to English.
    /// </summary>
    [Theory]
    [InlineData("ru_RU.UTF-8", "ru", "Урон телом")]
    [InlineData("uk_UA.UTF-8", "ru", "Урон телом")]
    [InlineData("fr_FR.UTF-8", "en", "Body Damage")]
    [InlineData("hi_IN.UTF-8", "en", "Body Damage")]
    [InlineData("", "en", "Body Damage")]
    public void I18nPicksTheMachinesLanguageAndKeepsIt(string machine, string lang, string bodyDamage)
    {
        Play.Start(machine);
        Assert.Equal(lang, I18n.GetCurrentLang());
        Assert.Equal(bodyDamage, I18n.Get("body_damage"));
        // Changing LANG after the language is chosen leaves it unchanged.
        Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
        Assert.Equal(lang, I18n.GetCurrentLang());
        // A missing key yields a readable message naming the key instead of an exception.
        Assert.Equal("Translation missing for no_such_key", I18n.Get("no_such_key"));
    }

    [Fact]
    public void ScoreboardPutsTheBestFirstAndTheNewerOfEqualScores()
    {
        Play.Game();
        var board = Play.All<ScoreboardView>().Single();
        // Two players share 950000, and 101 is added before 102.
        foreach (var (id, name, score) in new[] { (100, "low", 900000), (101, "tie-old", 950000), (102, "tie-new", 950000), (103, "best", 2500000) })
        {
            board.OnNewScore(new Level { Id = id, Name = name, Score = score });
        }
        Engine.Frame();
        // Scores are shown in millions cut to one decimal, so 950000 reads 0.9m like 900000, and
        // of equal scores the one added later comes first.
        Assert.Equal(new[] { "best - 2.5m", "tie-new - 0.9m", "tie-old - 0.9m", "low - 0.9m" },
            board.scoreBars.Take(4).Select(b => b.Text.text));
        // Scores are removed by Level.Id, so the tie leader moves up to first.
        board.RemoveScore(103);
        Engine.Frame();
        Assert.Equal("tie-new - 0.9m", board.scoreBars[0].Text.text);

        var arrow = Play.All<LeaderArrowControl>().Single();
        // A new board that is given the arrow reports its top entry to it. After 0.05 s the arrow
        // points at that bot's transform.
        var fresh = new GameObject("Board").AddComponent<ScoreboardView>();
        fresh.TopTankTargetReceiver = arrow;
        var first = Play.Bots.Single(b => b.Level.Id == 0);
        fresh.OnNewScore(first.Level);
        Engine.Run(0.05f);
        Assert.Same(first.transform, arrow.TargetTank);
    }

    [Fact]
    public void WeaponFiresAtItsReloadRateAndRecoils()
    {
        Play.Game();
        var tank = Play.Spawn();
        // Clearing everything but the player keeps other bodies out of the shot count and the
        // recoil check.
        Play.Clear(tank);
        var weapon = tank.TankView.Weapons.Single();
        Assert.Equal(1f, weapon.GetReloadTime(), 3);
        var start = tank.transform.position;
        weapon.IsShooting = true;
        Engine.Run(2.5f);
        weapon.IsShooting = false;
        var bullets = Play.All<SimpleBullet>().Where(b => b.Owner == tank).ToArray();
        // With a 1 s reload, 2.5 s gives three shots (at about 0, 1 and 2 s), so the first shot
        // fires at once.
        Assert.Equal(3, bullets.Length);
        Assert.All(bullets, b => Assert.True(b.GetComponent<Rigidbody2D>().velocity.x > 2.9f));
        Assert.True(tank.transform.position.x < start.x - 0.1f);
        // Seven Reload points take 0.7 s off the 1 s reload.
        for (int i = 0; i < 7; i++)
        {
            tank.Skills.Reload.Increase();
        }
        Assert.Equal(0.3f, weapon.GetReloadTime(), 3);
        Play.NoErrors();
    }

    [Fact]
    public void NamesGivesEveryNameOnceARound()
    {
        // The private static fields are read by reflection, and indices is cleared so that the
        // rotation starts fresh.
        var list = (string[])typeof(Names).GetField("nameList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        var indices = (List<int>)typeof(Names).GetField("indices", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        indices.Clear();
        var expected = list.OrderBy(n => n, StringComparer.Ordinal);
        // Over each round of list.Length calls, every name must come back exactly once, and this
        // must hold for 300 rounds in a row.
        for (int round = 0; round < 300; round++)
        {
            var names = Enumerable.Range(0, list.Length).Select(i => Names.Generate()).ToList();
            Assert.Equal(expected, names.OrderBy(n => n, StringComparer.Ordinal));
        }
    }
}

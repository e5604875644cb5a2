/*
 * Defines upgradeable skills and the fixed set of eight the player can level. Each Skill counts
 * from 0 to MaxValue and reports its fraction through Increased. Skills.Init builds all eight with
 * localized names and colors, and it must run before a random skill is drawn.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Skill
{
	public string Name;
	public Color Color;

	public int Value;
	public readonly int MaxValue;

	public Action<float> Increased;

	public Skill(string name, int max, Color color)
	{
		this.Name = name;
		Value = 0;
		MaxValue = max;
		Color = color;
	}

	public Skill ()
	{
		Debug.LogWarning ("Should not be instantiated via default constructor");
	}

	public float Percentage
	{
		get
		{
			// Float division: Value 3 of 7 gives about 0.43.
			return (float)Value / MaxValue;
		}
	}

	public bool Increase()
	{
		// At the cap, the value stays the same and false is returned, with no event.
		if (Value < MaxValue)
		{
			Value++;
			InvokeIncreased();
			return true;
		}
		return false;
	}

	private void InvokeIncreased()
	{
		if (Increased != null)
		{
			Increased(Percentage);
		}
	}
}

public class Skills
{
	public const int Steps = 7;

	public Skill HealthRegeneration { get; set; }
	public Skill MaxHealth { get; set; }
	public Skill BodyDamage { get; set; }
	public Skill BulletSpeed { get; set; }
	public Skill BulletPenetration { get; set; }
	public Skill BulletDamage { get; set; }
	public Skill Reload { get; set; }
	public Skill MovementSpeed { get; set; }

	private List<Skill> skills;

	public void Init()
	{
		// Names are translated once here, in the language current when Init runs.
		HealthRegeneration = new Skill(I18n.Get("health_regeneration"), Steps, ColorFromHex("#eeb790"));
		MaxHealth = new Skill(I18n.Get("max_health"), Steps, ColorFromHex("#ec6cf0"));
		BodyDamage = new Skill(I18n.Get("body_damage"), Steps, ColorFromHex("#9a6cf0"));
		BulletSpeed = new Skill(I18n.Get("bullet_speed"), Steps, ColorFromHex("#6c96f0"));
		BulletPenetration = new Skill(I18n.Get("bullet_penetration"), Steps, ColorFromHex("#f0d96c"));
		BulletDamage = new Skill(I18n.Get("bullet_damage"), Steps, ColorFromHex("#f06c6c"));
		Reload = new Skill(I18n.Get("reload"), Steps, ColorFromHex("#96ee6a"));
		MovementSpeed = new Skill(I18n.Get("movement_speed"), Steps, ColorFromHex("#6cf0ec"));

		skills = new List<Skill>();
		skills.Add(HealthRegeneration);
		skills.Add(MaxHealth);
		skills.Add(BodyDamage);
		skills.Add(BulletSpeed);
		skills.Add(BulletPenetration);
		skills.Add(BulletDamage);
		skills.Add(Reload);
		skills.Add(MovementSpeed);
	}

	private Color ColorFromHex (string hex)
	{
		Color color = new Color();
		ColorUtility.TryParseHtmlString(hex, out color);
		return color;
	}

	public Skill GetRandomAvailableSkill()
	{
		// Range with ints excludes the upper bound, giving 0 through 7. Draws are independent, so
		// a full skill can come up repeatedly, and the method returns only if some skill is below
		// its maximum.
		int randomIndex = UnityEngine.Random.Range(0, skills.Count);
		for (;;)
		{
			var skill = skills[randomIndex];
			if (skill.Value < skill.MaxValue)
			{
				return skill;
			}
			randomIndex = UnityEngine.Random.Range(0, skills.Count);
		}
	}
}

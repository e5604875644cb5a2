/*
 * Drives one tank: it moves and rotates the tank and owns its Skills and Level. Skill percentages
 * and score become speed, max health, body damage, regeneration and size, which are pushed to
 * Health, BodyDamage and StatsView. Initialize must run before use: it fetches components,
 * subscribes to level and skill events and applies every derived value once. Deinitialize removes
 * those subscriptions and raises Destroyed. Move and Recoil only record intent, and LateUpdate
 * applies it.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class TankController : MonoBehaviour
{
    public event Action<TankController> Destroyed;
    public event Action<TankType.Types> TypeChanged;

    public TankView TankView;
    public IStatsView StatsView;
    public Health Health;
    public Sensor Sensor;
    public TierUpgrader TierUpgrader;

    public Skills Skills = new Skills();
    public Level Level = new Level();

    private const float BaseMaxHealth = 100;
    private const float MaxMaxHealth = 300;
    private const float BaseSpeed = 2.5f;
    private const float MaxSpeed = 5;
    private const float BaseBodyDamage = 100;
    private const float MaxBodyDamage = 800;
    private const float BaseRegeneration = 1;
    private const float MaxRegeneration = 5;

    private bool shooting;
    private bool moving;
    private Vector3 moveDirection;
    private BodyDamage bodyDamage;

    private TankType.Types _type;
    public TankType.Types Type
    {
        get { return _type; }
        // Raises TypeChanged on every assignment, even when the value is the same.
        set
        {
            _type = value;
            InvokeTypeChanged();
        }
    }
    private Vector3 recoil;

    public void Initialize()
    {
        Health = GetComponent<Health>();
        bodyDamage = GetComponent<BodyDamage>();
        Level.Updated += OnLevelUpdated;
        Level.Owner = transform;
        Skills.MaxHealth.Increased += OnMaxHealthIncreased;
        Skills.BodyDamage.Increased += OnBodyDamageIncreased;
        Skills.HealthRegeneration.Increased += OnHealthRegenerationIncreased;
        // Calls the handlers directly so current stats apply before any event fires; none of them
        // reads the percent argument.
        OnLevelUpdated(Level);
        OnMaxHealthIncreased(0);
        OnBodyDamageIncreased(0);
        OnHealthRegenerationIncreased(0);
    }

    public void Deinitialize()
    {
        Level.Updated -= OnLevelUpdated;
        Skills.MaxHealth.Increased -= OnMaxHealthIncreased;
        Skills.BodyDamage.Increased -= OnBodyDamageIncreased;
        Skills.HealthRegeneration.Increased -= OnHealthRegenerationIncreased;
        InvokeDestroyed();
    }

    private void InvokeDestroyed()
    {
        if (Destroyed != null)
        {
            Destroyed(this);
        }
    }

    private void InvokeTypeChanged()
    {
        if (TypeChanged != null)
        {
            TypeChanged(Type);
        }
    }


    private void OnLevelUpdated(Level level)
    {
        StatsView.SetLevel(level.CurrentLevel);
        StatsView.SetScore(level.Score, Level.GetMaxScore());
        StatsView.SetXp(level.Xp, level.MaxXp);
        // Size follows score, and max health is recomputed because it scales with size.
        transform.localScale = Vector3.one * GetScale();
        OnMaxHealthIncreased(0);
    }

    private void OnMaxHealthIncreased(float percent)
    {
        // A tank at full health stays full: 100/100 with a new max of 110 becomes 110/110, while
        // 50/100 becomes 50/110. The check uses exact float equality.
        if (Health.HealthPoints == Health.MaxHealth)
        {
            Health.HealthPoints = GetMaxHealth();
        }
        Health.MaxHealth = GetMaxHealth();
    }

    private void OnBodyDamageIncreased(float percent)
    {
        bodyDamage.Damage = GetBodyDamage();
    }


    private void OnHealthRegenerationIncreased(float percent)
    {
        Health.Regeneration = GetRegeneration();
    }

    public void SetLookDirection(Vector3 direction)
    {
        // A zero vector is ignored so the tank keeps its heading; (0,1) gives 90 degrees about Z.
        if (direction != Vector3.zero)
        {
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
    }

    public void Shoot(bool shoot)
    {
        TankView.IsShooting = shoot;
    }

    public void Move(Vector3 direction)
    {
        // The flag lasts one LateUpdate, so Move must be called every frame to keep the tank
        // moving.
        moving = true;
        moveDirection = direction.normalized;
    }

    public void Recoil(Vector3 recoil)
    {
        this.recoil += recoil;
    }

    private void LateUpdate()
    {
        if (moving)
        {
            transform.position += moveDirection * GetSpeed() * Time.deltaTime;
            moving = false;
        }
        transform.position += recoil * Time.deltaTime;
        // Recoil moves the tank and then decays; at 60 fps each frame keeps about 98.75 percent of
        // it.
        recoil *= 1 - 0.75f * Time.deltaTime;
    }

    private float GetSpeed()
    {
        // Speed rises from 2.5 to 5 as the skill goes from 0 to 1.
        return BaseSpeed + Skills.MovementSpeed.Percentage * BaseSpeed;
    }

    public float GetMaxHealth()
    {
        // Runs from 100 to 300, times size: a skill of 0.5 at score 7500 gives 1.25 * 200 = 250.
        return GetScale() * (BaseMaxHealth + Skills.MaxHealth.Percentage * (MaxMaxHealth - BaseMaxHealth));
    }

    private float GetBodyDamage()
    {
        // Runs from 100 to 800, so a skill of 0.5 gives 450.
        return BaseBodyDamage + Skills.BodyDamage.Percentage * (MaxBodyDamage - BaseBodyDamage);
    }

    private float GetRegeneration()
    {
        // Runs from 1 to 5, so a skill of 0.5 gives 3.
        return BaseRegeneration + Skills.HealthRegeneration.Percentage * (MaxRegeneration - BaseRegeneration);
    }

    private float GetScale()
    {
        var maxscore = 15000f;
        // Score 3000 gives 1.1, and 15000 or more caps size at 1.5.
        return 1 + 0.5f * Mathf.Min(1, Level.Score / maxscore);
    }
}

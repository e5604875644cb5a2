/*
 * Builds one upgrade row per tank skill and shows how many upgrade points are waiting. Initialize
 * clears old rows and creates eight views in a fixed order, each tied to its Skill and the Level.
 * It then shows the current count and follows Level.NewUpgrade for later changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class SkillsUpgradePanel : MonoBehaviour
{
    public GameObject SkillUpgradeViewPrefab;
    public Transform SkillsUpgradeParent;
    public Text AvailableUpgrades;

    private Level level;

    public void Initialize(Skills skills, Level level)
    {
        this.level = level;
        DestroyChildren(SkillsUpgradeParent);
        InstantiateSkillUpgradeView(skills.HealthRegeneration, level);
        InstantiateSkillUpgradeView(skills.MaxHealth, level);
        InstantiateSkillUpgradeView(skills.BodyDamage, level);
        InstantiateSkillUpgradeView(skills.BulletSpeed, level);
        InstantiateSkillUpgradeView(skills.BulletPenetration, level);
        InstantiateSkillUpgradeView(skills.BulletDamage, level);
        InstantiateSkillUpgradeView(skills.Reload, level);
        InstantiateSkillUpgradeView(skills.MovementSpeed, level);
        OnNewUpgrade(level.AvailableUpgrades);
        level.NewUpgrade += OnNewUpgrade;
    }

    private void OnNewUpgrade(int available)
    {
        // Zero or one point shows nothing, while 3 points show x3.
        if (available < 2)
        {
            AvailableUpgrades.text = string.Empty;
        }
        else
        {
            AvailableUpgrades.text = string.Format("x{0}", available);
        }
    }

    private SkillUpgradeView InstantiateSkillUpgradeView(Skill skill, Level level)
    {
        var go = Object.Instantiate(SkillUpgradeViewPrefab);
        var view = go.GetComponent<SkillUpgradeView>();
        // Skill and Level are set before Initialize so that the view can use them there.
        view.Skill = skill;
        view.Level = level;
        view.Initialize();
        view.transform.SetParent(SkillsUpgradeParent);
        // Scale is reset because SetParent keeps world scale by default.
        view.transform.localScale = Vector3.one;
        return view;
    }

    private void DestroyChildren(Transform target)
    {
        int count = target.childCount;
        // Loops backwards because each detach removes a child from the list. Detaching empties the
        // parent at once, while Destroy only finishes at the end of the frame.
        for (int i = count - 1; i >= 0; i--)
        {
            var child = target.GetChild(i);
            child.SetParent(null);
            Destroy(child.gameObject);
        }
    }
}

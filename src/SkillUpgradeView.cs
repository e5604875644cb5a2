/*
 * Binds one skill to a button and a progress slider, enabling the button while the level has
 * upgrades to spend.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillUpgradeView : MonoBehaviour
{
    public Skill Skill;
    public Button Button;
    public Level Level;

    public Text Name;

    public Image FillProgress;
    public Image ButtonImage;

    public Slider Slider;

    public void Initialize()
    {
        Name.text = Skill.Name;
        Button.interactable = Level.AvailableUpgrades > 0;

        ButtonImage.color = Skill.Color;
        FillProgress.color = Skill.Color;

        // Removing the handler before adding it keeps a repeated Initialize from subscribing
        // OnNewUpgrade twice.
        Level.NewUpgrade -= OnNewUpgrade;
        Level.NewUpgrade += OnNewUpgrade;

        Refresh();
    }

    private void OnDestroy()
    {
        Level.NewUpgrade -= OnNewUpgrade;
    }

    private void OnNewUpgrade(int available)
    {
        Button.interactable = Level.AvailableUpgrades > 0 && Skill.Value < Skill.MaxValue;
        Refresh();
    }

    public void Upgrade()
    {
        // An upgrade point is spent only when Increase reports success, so a failed increase keeps
        // the point.
        if (Level.AvailableUpgrades > 0 && Skill.Increase())
        {
            Level.AvailableUpgrades--;
        }
    }

    private void Refresh()
    {
        Slider.maxValue = Skill.MaxValue;
        Slider.value = Skill.Value;
    }
}

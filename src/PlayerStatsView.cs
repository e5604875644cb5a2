/*
 * Shows the local player's nickname, score and level progress on sliders and labels, writing each
 * UI element directly in its setter.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatsView : MonoBehaviour, IStatsView
{
    public Slider ScoreSlider;
    public Text ScoreText;

    public Slider LevelSlider;
    public Text LevelText;

    public Text Nick;

    private int level;
    private string type;

    public void SetNick(string nick)
    {
        Nick.text = nick;
    }

    public void SetScore(int score, int maxScore)
    {
        ScoreSlider.maxValue = maxScore;
        ScoreSlider.value = score;
        ScoreText.text = string.Format("Score: {0}", score);
    }

    public void SetLevel(int level)
    {
        this.level = level;
        UpdateLevelText();
    }

    public void SetXp(int xp, int maxXp)
    {
        LevelSlider.maxValue = maxXp;
        LevelSlider.value = xp;
    }

    public void SetType(string type)
    {
        this.type = type;
        UpdateLevelText();
    }

    /// <summary>
    /// Level and type are both stored, so a call to either SetLevel or SetType rebuilds the whole
    /// label. For example, level 3 with type Sniper gives "Lvl 3 Sniper".
    /// </summary>
    private void UpdateLevelText()
    {
        LevelText.text = string.Format("Lvl {0} {1}", level, type);
    }
}

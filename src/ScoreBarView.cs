/*
 * One row of the scoreboard, showing "nickname - score" and a slider for the score as a percent of
 * the level maximum. SetScore and SetNick only record changes. CustomUpdate, called by
 * ScoreboardView each frame rather than by Unity, rebuilds the text and slider only when something
 * changed.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ScoreBarView : MonoBehaviour
{
    public Text Text;
    public Slider Slider;

    private string nickname = string.Empty;

    /// <summary>
    /// Shared by every bar and created once by whichever bar wakes first, so no new builders are
    /// made per row.
    /// </summary>
    private static StringBuilder stringBuilder;
    private static StringBuilder scoreStringBuilder;
    private int score;

    private bool changed;

    private void Awake()
    {
        if (stringBuilder == null)
        {
            stringBuilder = new StringBuilder();
            scoreStringBuilder = new StringBuilder();
        }

        Slider.maxValue = 100;
        Slider.minValue = 0;
    }

    public void SetScore(int score)
    {
        if (this.score != score)
        {
            this.score = score;
            changed = true;
        }
    }

    public void SetNick(string nickname)
    {
        if (this.nickname != nickname)
        {
            this.nickname = nickname;
            changed = true;
        }
    }

    public void CustomUpdate()
    {
        if (changed)
        {
            changed = false;

            stringBuilder.Length = 0;

            // An empty nickname drops the separator, so the row shows only the score, for example
            // "1.2k" instead of "Bob - 1.2k".
            if (nickname.Length > 0)
            {
                stringBuilder.Append(nickname);
                stringBuilder.Append(" - ");
            }

            stringBuilder.Append(ScoreToString(score));

            var textStr = stringBuilder.ToString();
            if (Text.text != textStr)
                Text.text = textStr;

            var maxScore = Level.GetMaxScore();
            var percent = CalculatePercent(score, maxScore);
            if (Slider.value != percent)
                Slider.value = percent;
        }
    }

    private string ScoreToString(int score)
    {
        scoreStringBuilder.Length = 0;
        if (score >= 100000)
        {
            scoreStringBuilder.Append(score / 100000 / 10f);
            scoreStringBuilder.Append("m");
        }
        else if (score >= 100)
        {
            scoreStringBuilder.Append(score / 100 / 10f);
            scoreStringBuilder.Append("k");
        }
        else
        {
            scoreStringBuilder.Append(score);
        }

        return scoreStringBuilder.ToString();
    }

    private int CalculatePercent(int score, int maxScore)
    {
        // Casting to float before dividing keeps integer division from flooring the result to 0.
        // For example, score 50 with maxScore 200 gives 0.25 * 100 = 25.
        return (int)((float)score / maxScore * 100);
    }
}

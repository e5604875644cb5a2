/*
 * Shows another player's nickname and abbreviated score in a UI label that follows that player's
 * world position on screen. The setters only store new values and raise a changed flag. Update
 * then rewrites the Text components at most once per frame and only after a real change, while the
 * label position is recomputed every frame from Target.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;


public class OtherPlayersStatsView : MonoBehaviour, IStatsView
{
    public Text Nickname;
    public Text Score;
    public Transform Target;

    private RectTransform rect;
    private int score;
    private string nickname;

    private bool changed = false;

    private static Rect screenRect = new Rect(0f, 0f, Screen.width, Screen.height);

    private static StringBuilder scoreStringBuilder = new StringBuilder();

    public void SetLevel(int level)
    {

    }

    public void SetScore(int score, int maxScore)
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

    public void SetType(string type)
    {
    }

    public void SetXp(int xp, int maxXp)
    {
    }

    private void Update()
    {
        if (changed)
        {
            changed = false;

            if (Nickname.text != nickname)
                Nickname.text = nickname;

            var scoreStr = ScoreToString(score);
            if (Score.text != scoreStr)
                Score.text = scoreStr;
        }

        var screenPoint = Camera.main.WorldToScreenPoint(Target.position);
        transform.position = screenPoint;
    }

    /// <summary>
    /// Truncates to one decimal of the unit. For 1234, integer division gives 12, then 12 / 10f
    /// gives 1.2, shown as 1.2k. For 250000, the steps give 2 / 10f, shown as 0.2m. Scores under
    /// 100 are shown whole. The static builder is reused by every instance.
    /// </summary>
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
}

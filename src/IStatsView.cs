/// <summary>
/// Shows one tank's name, class, level, score and level progress.
/// </summary>
public interface IStatsView
{
    void SetNick(string nick);
    void SetType(string type);
    void SetLevel(int level);
    void SetScore(int score, int maxScore);
    void SetXp(int xp, int maxXp);
}

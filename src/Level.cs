/*
 * Tracks a score, level, spendable upgrades and tier, and raises events as they change. Setting
 * Score recomputes the level from the threshold table, grants upgrades for the levels crossed and
 * checks the tier. SetSpawnLevel starts partway up the table by keeping that level's threshold in
 * spawnScore, which Xp and the level lookup add to score.
 */
using System;
using UnityEngine;

public class Level  {

	public event Action<Level> Updated;
	public event Action<int> NewUpgrade;
	public event Action<Level> NewTier;

	public string Name;
	public int Id;

	public int CurrentLevel { get; private set; }

	public Transform Owner;

	private int availableUpgrades = 0;

	private int score = 0;

	/// <summary>
	/// Shared by all instances: the highest raw score reached, not counting spawnScore.
	/// </summary>
	private static int maxScore = 0;

	private int currentTierTarget = 15;
	private int spawnScore = 0;
	private int spawnLevel = 1;

	private int[] scoreToLevel = {
		/*01*/0, 7, 15, 29, 52, 
		/*06*/78, 114, 154, 214, 278,
		/*11*/352, 440, 540, 660, 790,
		/*16*/945, 1110, 1310, 1520, 1750,
		/*21*/2030, 2330, 2665, 3030, 3340,
		/*26*/3890, 4380, 4930, 5530, 6190,
		/*31*/6915, 7700, 8550, 9430, 10370,
		/*36*/11370, 12430, 13560, 14740, 16000,
		/*41*/17345, 18750, 20260, 21860, 23500};

	public Level ()
	{
		CurrentLevel = 1;
	}

	public int Score {
		get {
			return score;
		}
		set {
			score = value;

			maxScore = Math.Max (maxScore, score);
			int oldLevel = CurrentLevel;
			// Example with spawnScore 0: setting 14 looks up 15. Since 15 is not above 15 but 29
			// is, the level becomes 3.
			CurrentLevel = GetLevelFromPoints (value + spawnLevel);
			int newLevelCount = CurrentLevel - oldLevel;
			if (newLevelCount > 0) {
				for (int currentLevel = oldLevel; currentLevel < CurrentLevel; currentLevel++) {
					
					// Below 28, each level gives an upgrade; 28–29 give one only on even levels,
					// and 30 and up only on multiples of 3, so going from 29 to 31 grants one.
					int upgradeLevelStep = currentLevel < 28 ? 1 : (currentLevel < 30 ? 2 : 3);

					if (currentLevel % upgradeLevelStep == 0) {
						AvailableUpgrades++;
					}
				}

				InvokeNewUpgrade ();
			}

			InvokeUpdated ();

			CheckNewTier ();
		}
	}

	public int Xp {
	  get {
			return score + spawnScore - scoreToLevel [CurrentLevel - 1];
	  }
	}

	public int MaxXp {
		get {
			// At the top level there is no next threshold, so the bar reads full.
			if (CurrentLevel == scoreToLevel.Length) {
				return Xp;
			}
			return scoreToLevel [CurrentLevel] - scoreToLevel [CurrentLevel - 1];
		}
	}

	public int AvailableUpgrades {
		get {
			return availableUpgrades;
		}
		set {
			availableUpgrades = value;
			InvokeNewUpgrade ();
		}
	}

	public static int GetMaxScore ()
	{
		return maxScore;
	}
	/// <summary>
	/// Returns the first index whose threshold is above the score plus the spawn's score, which is
	/// the 1-based level; 0 points gives level 1.
	/// </summary>
	private int GetLevelFromPoints(int score)
	{
		score += spawnScore;
		for (int i = 1; i < scoreToLevel.Length; i++)
		{
			if (scoreToLevel[i] > score)
			{
				return i;
			}
		}

		return scoreToLevel.Length;
	}

	private void InvokeUpdated ()
	{
		if (Updated != null) {
			Updated (this);
		}
	}

	private void InvokeNewUpgrade ()
	{
		if (NewUpgrade != null) {
			NewUpgrade (AvailableUpgrades);
		}
	}

	private void InvokeNewTier ()
	{
		if (NewTier != null) {
			NewTier (this);
		}
	}

	private void CheckNewTier() 
	{
		// Advances at most one tier per Score change, every 15 levels.
		if (CurrentLevel >= currentTierTarget) {
			currentTierTarget += 15;
			InvokeNewTier ();
		}
	}

	public void SetSpawnLevel (int spawnLevel)
	{
		// reset level 
		CurrentLevel = 1; 
		// Example with spawnScore 0: spawn level 3 sets Score to 15, which reaches level 3 with
		// two upgrades; afterwards score is 0, spawnScore is 15 and Xp is 0.
		int scoreToAdd = scoreToLevel [spawnLevel - 1];
		Score = scoreToAdd;
		// reset score
		score = 0;
		spawnScore = scoreToAdd;
	}

	/// <summary>
	/// Does not reset the static maxScore.
	/// </summary>
	public void Initialize ()
	{
		score = 0;
		CurrentLevel = 1;
		currentTierTarget = 15;
		availableUpgrades = 0;
		spawnScore = 0;
	}
}

/*
 * Maps player levels to experience thresholds and premium rewards from a serialized table. On each
 * experience change it raises the level and updates the level-up display. The experience handler
 * is subscribed in Start, once DataModel.PlayerInfo is available, and removed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class UserLevel
{
	public int level;
	public int exp;
	public int premiumReward = 3;
}

public class LevelManager : MonoBehaviour
{
	public static LevelManager Instance { get; private set; }

	[SerializeField] List<UserLevel> levels = new List<UserLevel>();
	PlayerInfo playerInfo;

	void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		playerInfo = DataModel.PlayerInfo;
		playerInfo.ExpChanged += OnPlayerExpChanged;
	}

	private void OnDestroy()
	{
		if (playerInfo == null)
		{
			return;
		}

		playerInfo.ExpChanged -= OnPlayerExpChanged;

		Instance = null;
	}

	public UserLevel GetLevel(int level)
	{
		// Out-of-range indices, negative ones included, return the last entry; an empty table
		// makes Last throw.
		if (level >= 0 && level < levels.Count)
		{
			return levels[level];
		}
		return levels.Last();
	}

	public void SetLevel(int level)
	{
		var levelInfo = GetLevel(level);
		DataModel.PlayerInfo.Level = levelInfo.level;
		DataModel.PlayerInfo.SetExpSilent(levelInfo.exp);
	}

	[ContextMenu("Add Level")]
	void AddTestLevel()
	{
		var levelExp = GetLevel(playerInfo.Level).exp;
		// Adds exactly the experience still missing to reach the current level's threshold.
		playerInfo.AddExp(levelExp - playerInfo.Exp);
	}

	/// <summary>
	/// levels[Level] holds the threshold for the next level; reaching it moves the player to the
	/// level after it. At the last level of the table there is no level after it.
	/// </summary>
	public void OnPlayerExpChanged(PlayerInfo playerInfo)
	{
		// At Level 0 this asks for index -1, which GetLevel maps to the last entry.
		var currentLevel = GetLevel(playerInfo.Level - 1);
		var nextLevel = GetLevel(playerInfo.Level);
		var plusOneLevel = GetLevel(playerInfo.Level + 1);
		var levelUpGUI = LevelUpGUI.instance;

		// Example: Level 2 with levels[2].exp 100 and levels[3].exp 250; Exp 120 reaches 100, so
		// the player moves to levels[3].level. No level-up happens once Level + 1 reaches the end
		// of the table.
		if (playerInfo.Exp >= nextLevel.exp && playerInfo.Level + 1 < levels.Count)
        {
	        if (playerInfo.Exp >= plusOneLevel.exp)	//уровень был пропущен
	        {
		        // Exp is pulled back halfway between the two thresholds: with 100 and 250, Exp 300
		        // becomes 175, so one change gains only one level.
		        playerInfo.SetExpSilent(nextLevel.exp + (plusOneLevel.exp - nextLevel.exp)/2);
	        }

	        ChangeLevel(plusOneLevel.level);

	        if (levelUpGUI != null)
	        {
		        levelUpGUI.SetLevel(plusOneLevel.level, nextLevel.exp, playerInfo.Exp, plusOneLevel.exp,  true, true);
	        }
        }
        else
	        if (levelUpGUI != null)
	        {
		        levelUpGUI.SetLevel(nextLevel.level, currentLevel.exp, playerInfo.Exp, nextLevel.exp, false, true);
	        }
	}

	private void ChangeLevel(int level)
	{
		playerInfo.Level = level;
		// The table is indexed by the level value itself, so each entry's level field must match
		// its position.
		var userLevel = levels[level];
		playerInfo.PremiumGold += userLevel.premiumReward;

		GameAnalyticsEvents.NewLevel(level);
	}
}

/*
 * Asset holding achievement and leaderboard ID lists filled in the Inspector. The getters index
 * these lists directly, so an out-of-range index throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class GooglePlaySetting : ScriptableObject
{
	[SerializeField]
	private List<string> achievementList;
	[SerializeField]
	private List<string> leaderboardList;
	
	public string GetAchievementId(int index)
	{
		return achievementList[index];
	}
	
	public string GetLeaderboardId(int index)
	{
		return leaderboardList[index];
	}
}

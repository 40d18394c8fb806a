/*
 * Holds the game's list of Achievement entries, fills it with a fixed default catalogue, and sends
 * progress updates to the matching entry. Callers add progress through UpdateAchievementValues.
 * That method finds the entry by type with a linear search, adds to its Value, and asks the entry
 * to compare that Value against its three star thresholds. The entry itself raises
 * AchievementManager's completion event for each star that qualifies, so this class keeps no star
 * state of its own. Only the constructor that takes a bool builds the list; the parameterless one
 * leaves it null until Achievements is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsData
{
    private List<Achievement> _achievements;

    /// <summary>
    /// Leaves _achievements null. GetAchievement and UpdateAchievementValues throw
    /// NullReferenceException until the Achievements setter supplies a list.
    /// </summary>
    public AchievementsData()
    {
		
    }

	/// <summary>
	/// The bool is never read, so passing false still builds a fresh list and fills it with the 24
	/// default entries.
	/// </summary>
	public AchievementsData(bool initialize)
	{

		// The list must exist before AddAchievementsDefaultData runs, because that method only
		// appends to it.
		_achievements = new List<Achievement>();
		AddAchievementsDefaultData();
		
	}

	/// <summary>
	/// Assigning replaces the whole catalogue. The Achievement objects are handed out by reference,
	/// so changes made through GetAchievement are visible in this list.
	/// </summary>
	public List<Achievement> Achievements{
		get{
			return _achievements;
		}
		set{
			_achievements = value;
		}
	}

	/// <summary>
	/// Adds updateValue to the entry's running Value and rechecks its stars, but only while
	/// IsAchieved is false, so a finished entry ignores further progress. The type must be present
	/// in the list, because a null from GetAchievement makes the IsAchieved read throw. Example:
	/// RALLY at Value 6 updated by 1 becomes 7, which meets its first threshold of 7, so the
	/// completion event for star 0 is raised.
	/// </summary>
	public void UpdateAchievementValues (AchievementType type, int updateValue)
	{
		Achievement achievement = GetAchievement (type);
		if (achievement.IsAchieved == false)
		{
			// Each GetAchievement call returns the same first-matching object already held in
			// achievement, so the add and the check both act on one entry.
			GetAchievement (type).Value += updateValue;
			GetAchievement (type).CheckForAchievement ();
		}
	}

	/// <summary>
	/// Linear scan that returns the first entry whose Type matches. When types are duplicated,
	/// later entries are never reached, and a type that is absent yields null.
	/// </summary>
	public Achievement GetAchievement (AchievementType achievementType)
	{
		foreach (Achievement achievement in _achievements) {
			if(achievement.Type == achievementType)
				return achievement;
		}
		return null;
	}
	
	/// <summary>
	/// Entries are appended in a fixed order. Each one supplies exactly three thresholds, claim
	/// flags, rewards and descriptions, matching the three-star loop in
	/// Achievement.CheckForAchievement. Value is not set, so every entry starts at 0, and the
	/// star-achieved flags come from the Achievement constructor as three false values. Every entry
	/// pays 1000, 5000 and 15000 for its first, second and third stars.
	/// </summary>
	private void AddAchievementsDefaultData()
	{
		_achievements.Add (new Achievement {
			Type = AchievementType.RALLY,
			StarAchievementValues = new List<int>{7,15,30},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = "Rally Master",
			StarsDiscription = new List<string>{"Do 7 Shot Rally","Do 15 Shot Rally","Do 30 Shot Rally"},
			IsPercentageBased = true
		});
		// Thresholds 0, 1 and 2 mean star i is met once Value reaches i. Because Value starts at
		// 0, even an update of 0 meets star 0. A first update of 1 gives Value 1, which meets both
		// the 0 and 1 thresholds in the same check.
		_achievements.Add (new Achievement {			
			Type = AchievementType.BIGGER_BETTER,
			StarAchievementValues = new List<int>{0,1,2},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = "Biger And Better",
			StarsDiscription = new List<string>{"Full Upgrade Smasher Bat","Full Upgrade Ruiner Bat","Full Upgrade Terminator Bat"}
		});
		_achievements.Add (new Achievement {			
			Type = AchievementType.SMASHER_MASTER,
			StarAchievementValues = new List<int>{50,150,250},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = "Smasher Master",
			StarsDiscription = new List<string>{"Win 50 Matches With Smasher Bat","Win 150 Matches With Smasher Bat","Win 250 Matches With Smasher Bat"},
			IsPercentageBased = true
		});
		_achievements.Add (new Achievement {			
			Type = AchievementType.RUINER_MASTER,
			StarAchievementValues = new List<int>{50,150,250},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = "Ruiner Master",
			StarsDiscription = new List<string>{"Win 50 Matches With Ruiner Bat","Win 150 Matches With Ruiner Bat","Win 250 Matches With Ruiner Bat"},
			IsPercentageBased = true
		});
		_achievements.Add (new Achievement {			
			Type = AchievementType.TERMINATOR_MASTER,
			StarAchievementValues = new List<int>{50,150,250},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = "Terminator Master",
			StarsDiscription = new List<string>{"Win 50 Matches With Terminator Bat","Win 150 Matches With Terminator Bat","Win 250 Matches With Terminator Bat"},
			IsPercentageBased = true
		});
		_achievements.Add (new Achievement {			
			Type = AchievementType.EXPERT_KILLER,
			StarAchievementValues = new List<int>{5,20,50},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = "Expert Killer",
			StarsDiscription = new List<string>{"Win 5 Matches In Expert Mode","Win 20 Matches In Expert Mode","Win 50 Matches In Expert Mode"},
			IsPercentageBased = true
		});
		// Uses the same 0, 1, 2 thresholds as BIGGER_BETTER, so each further unit of Value reaches
		// the next star.
		_achievements.Add (new Achievement {			
			Type = AchievementType.CAREER_PROGRESS,
			StarAchievementValues = new List<int>{0,1,2},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = "Career Progreess",
			StarsDiscription = new List<string>{"Unlock Local Tournament In Carrer Mode","Unlock InterState Tournament In Carrer Mode","Unlock International Tournament In Carrer Mode"},
			IsPercentageBased = true
		});
		_achievements.Add (new Achievement {			
			Type = AchievementType.POWERSHOT_MASTER,
			StarAchievementValues = new List<int>{20,100,250},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = "Power Shot Master",
			StarsDiscription = new List<string>{"Use 20 PowerShots","Use 100 PowerShots","Use 250 PowerShots"},
			IsPercentageBased = true
		});
		_achievements.Add (new Achievement {			
			Type = AchievementType.INVITE_FRIENDS,
			StarAchievementValues = new List<int>{50,100,200},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = "Invite Your Friends",
			StarsDiscription = new List<string>{"Invite 50 FaceBook Friends","Invite 100 FaceBook Friends","Invite 200 FaceBook Friends"},
			IsPercentageBased = true
		});
		_achievements.Add (new Achievement {			
			Type = AchievementType.TOURNAMENT_WHITE_WASH,
			StarAchievementValues = new List<int>{1,5,10},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = "Tournament White Wash Master",
			StarsDiscription = new List<string>{"Win 1 Tournament's Every Match With 11-0","Win 5 Tournament's Every Match With 11-0","Win 10 Tournament's Every Match With 11-0"},
			IsPercentageBased = true
		});
		// These are the largest thresholds in the catalogue; 1000000 still fits well within the
		// int range of Value.
		_achievements.Add (new Achievement {			
			Type = AchievementType.COLLECT_GB,
			StarAchievementValues = new List<int>{10000,100000,1000000},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = " Collect Golden Balls",
			StarsDiscription = new List<string>{"Collect 10000 Golden Balls","Collect 100000 Golden Balls","Collect 1000000 Golden Balls"},
			IsPercentageBased = true
		});
		_achievements.Add (new Achievement {			
			Type = AchievementType.TAG_DRINK,
			StarAchievementValues = new List<int>{1,5,10},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = "Tag Drink",
			StarsDiscription = new List<string>{"Use 1 Tag Drink for Energy Regenration","Use 5 Tag Drink for Energy Regenration","Use 10 Tag Drink for Energy Regenration"},
			IsPercentageBased = true
		});
		_achievements.Add (new Achievement {			
			Type = AchievementType.DRAWINGROOM_KING,
			StarAchievementValues = new List<int>{30,100,150},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = "DrawingRoom King",
			StarsDiscription = new List<string>{"Win 30 Matches In Drawing Room Environment","Win 100 Matches In Drawing Room Environment","Win 150 Matches In Drawing Room Environment"},
			IsPercentageBased = true
		});
		_achievements.Add (new Achievement {			
			Type = AchievementType.STADIUM_KING,
			StarAchievementValues = new List<int>{30,100,150},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = "Stadium King",
			StarsDiscription = new List<string>{"Win 30 Matches In Stadium Environment","Win 100 Matches In Stadium Environment","Win 150 Matches In Stadium Environment"},
			IsPercentageBased = true
		});
		_achievements.Add (new Achievement {			
			Type = AchievementType.TOURNAMENT_ARENA,
			StarAchievementValues = new List<int>{30,100,150},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = "Tournament Arena",
			StarsDiscription = new List<string>{"Win 30 Matches In Tournament Arena Environment","Win 100 Matches In Tournament Arena Environment","Win 150 Matches In Tournament Arena Environment"},
			IsPercentageBased = true
		});
		// Another 0, 1, 2 threshold entry, so star i is met as soon as Value reaches i.
		_achievements.Add (new Achievement {			
			Type = AchievementType.UNLOCK_STICKERS,
			StarAchievementValues = new List<int>{0,1,2},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = "Unlock Stickers",
			StarsDiscription = new List<string>{"Unlocak All The Stickers Of Smasher Bat","Unlocak All The Stickers Of Ruiner Bat","Unlocak All The Stickers Of Terminator Bat"},
			IsPercentageBased = true
		});
		_achievements.Add (new Achievement {
			Type = AchievementType.H2H,
			StarAchievementValues = new List<int>{25,50,100},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = "Head2Head Player",
			StarsDiscription = new List<string>{"Play 25 HeadToHead Matches","Play 50 HeadToHead Matches","Play 100 HeadToHead Matches"},
			IsPercentageBased = true
		});
		// POWERSHOT_KING leaves IsPercentageBased at its default false, as do BIGGER_BETTER and
		// HATTRICK_KING; every other entry sets it to true.
		_achievements.Add (new Achievement {
			Type = AchievementType.POWERSHOT_KING,
			StarAchievementValues = new List<int>{5,10,25},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = "Power Shot King",
			StarsDiscription = new List<string>{"Use 5 PowerShots In a Single Match","Use 10 PowerShots In a Single Match","Use 25 PowerShots In a Single Match"}
		});
		_achievements.Add (new Achievement {
			Type = AchievementType.NOPOWERSHOT,
			StarAchievementValues = new List<int>{5,10,25},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = "No Power Shot",
			StarsDiscription = new List<string>{"Win 5 Matches Without Using PowerShot","Win 10 Matches Without Using PowerShot","Win 25 Matches Without Using PowerShot"},
			IsPercentageBased = true
		});
		// Thresholds 0, 1, 2 again, so the first star is met as soon as any update is checked.
		_achievements.Add (new Achievement {
			Type = AchievementType.HATTRICK_KING,
			StarAchievementValues = new List<int>{0,1,2},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = "Hattrick King",
			StarsDiscription = new List<string>{"Do Win Hattrick in Begginer Mode","Do Win Hattrick in Medium Mode","Do Win Hattrick in Expert Mode"}
		});
		_achievements.Add (new Achievement {
			Type = AchievementType.WHITE_WASH_EXPERT,
			StarAchievementValues = new List<int>{1,3,5},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = "White Wash Against Expert",
			StarsDiscription = new List<string>{"Win 1 Match In Expert Mode with 11-0","Win 3 Match In Expert Mode with 11-0","Win 5 Match In Expert Mode with 11-0"},
			IsPercentageBased = true
		});
		_achievements.Add (new Achievement {			
			Type = AchievementType.WHITE_WASH_MEDIUM,
			StarAchievementValues = new List<int>{5,10,20},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = "White Wash Against Medium",
			StarsDiscription = new List<string>{"Win 5 Match In Medium Mode with 11-0","Win 10 Match In Medium Mode with 11-0","Win 20 Match In Medium Mode with 11-0"},
			IsPercentageBased = true
		});
		_achievements.Add (new Achievement {			
			Type = AchievementType.WHITE_WASH_BEGINNER,
			StarAchievementValues = new List<int>{10,25,50},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = "White Wash Against Beginner",
			StarsDiscription = new List<string>{"Win 10 Match In Begginer Mode with 11-0","Win 25 Match In Begginer Mode with 11-0","Win 50 Match In Begginer Mode with 11-0"},
			IsPercentageBased = true
		});
		// Thresholds here are in seconds, matching the descriptions: 7200 is 2 × 3600 (2 hours),
		// 36000 is 10 hours and 72000 is 20 hours. Callers must therefore add elapsed seconds to
		// reach them.
		_achievements.Add (new Achievement {			
			Type = AchievementType.TOTAL_TIME_SPEND,
			StarAchievementValues = new List<int>{7200,36000,72000},
			IsStarsClaimed = new List<bool>{false,false,false},
			RewardOnStars = new List<int>{1000,5000,15000},
			Title = "It's Addictive",
			StarsDiscription = new List<string>{"Play Game For 2 Hours","Play Game For 10 Hours","Play Game For 20 Hours"},
			IsPercentageBased = true
		});
	}

}

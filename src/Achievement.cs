using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One achievement with three stars; star i is reached when Value is at least
/// StarAchievementValues[i].
/// </summary>
public class Achievement
{
    private AchievementType _type;
    private int _value;        // Value variable is used for getting the pregress of achievement like for rally (10) pregress is 7
    private List<int> _starAchievementValues;   // Value list is  the list of values wich need to achieve that achievement
    private List<bool> _isStarAchieved;          // This list is used to interact with star status and star gratification not be repeatative like if we achieve spmash master 50 once again no gratification will be given
    private List<bool> _isStarClaimed;                //This list will carry if star claimed or not 
    private List<int> _rewardOnStars;
    private string _title;
    private List<string> _starsDescription;  // one list will hold the Discription of achievement like for rally discription will be "Do 7 Rally Shot" 
    private bool _isAchieved;
    private bool _isPercentageBased;     // If true Value will be shown in % Else Value will be shown in Numbers

    /// <summary>
    /// Only IsStarAchieved gets a default of three false flags; the other lists stay null until
    /// assigned.
    /// </summary>
    public Achievement()
    {
        _isStarAchieved = new List<bool> { false,false,false};
    }

    public AchievementType Type
    {
        get { return _type; }
        set { _type = value; }
    } 

    public int Value
    {
        get { return _value; }
        set { _value = value; }
    }

    public List<int> StarAchievementValues
    {
        get { return _starAchievementValues; }
        set { _starAchievementValues = value; }
    }

    public List<bool> IsStarAchieved
    {
        get { return _isStarAchieved; }
        set { _isStarAchieved = value; }
    }

    public List<bool> IsStarsClaimed
    {
        get { return _isStarClaimed; }
        set { _isStarClaimed = value; }
    }

    public List<int> RewardOnStars
    {
        get { return _rewardOnStars; }
        set { _rewardOnStars = value; }
    }

    public string Title
    {
        get { return _title; }
        set { _title = value; }
    }

    public List<string> StarsDiscription
    {
        get { return _starsDescription; }
        set { _starsDescription = value; }
    }

    public bool IsAchieved
    {
        get { return _isAchieved; }
        set { _isAchieved = value; }
    }

    public bool IsPercentageBased
    {
        get { return _isPercentageBased; }
        set { _isPercentageBased = value; }
    }

    /// <summary>
    /// Raises the completion event once for each reached star whose IsStarAchieved flag is false.
    /// For example, Value 20 against {7,15,30} raises stars 0 and 1. This method sets neither
    /// IsStarAchieved nor IsAchieved, so a reached star is raised again on every later call until
    /// something else marks it.
    /// </summary>
    public void CheckForAchievement()
    {
        if (_isAchieved == false)
        {
            for (int i = 0; i < 3; i++)
            {
                if (_isStarAchieved[i] == false && _value >= _starAchievementValues[i])
                {

                    AchievementManager.RaiseOnAchievementComplete(_type, i);
                }
            }
        }
    }



}

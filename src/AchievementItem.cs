/*
 * Drives one achievement row in the achievements list. On enable it loads the record for
 * achievementType, then decides whether to show the claim button, fills the star images, sets the
 * reward label and writes a sort key into the GameObject name; every step after FetchData reads
 * achievementData, so FetchData must run first. The row also listens to
 * AchivementPanel.stopAllParticles while enabled, and switches its particle hooks each frame by
 * its vertical position. OnClaimRewards marks pending stars as claimed, shows a popup, saves the
 * achievement data and credits the reward through the table tennis data.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementItem : MonoBehaviour 
{
	public Text lableTitle;
	public Text lableDescription;
	public Text lableReward;

	public Image[] starImages;

	public GameObject claimButton;

    public AchievementType achievementType;

    internal Achievement achievementData;

    int starIndex;

    Transform thisTransform;

    private void OnEnable()
    {
        thisTransform = transform;

        // Subscribed on each enable and removed in OnDisable, so a disabled row never stays hooked
        // to the static event.
        AchivementPanel.stopAllParticles += DeactivateParticles;
        
        // Must come first: the checks and label updates below all read achievementData, which is
        // only assigned here.
        FetchData();
        CheckForClaimedReward();

        ActivateParticles();

        CalculateRewardOfItem();
        SetStarData();

        SortData();
    }

    private void LateUpdate()
    {
        // Effects play only while the row's world y lies strictly between 99.23 and 100.76;
        // anywhere else they are stopped.
        if(thisTransform.position.y < 100.76f)
        {
            if (thisTransform.position.y > 99.23f)
            {
                PlayEffectParticles();
            }
            else
                StopParticles();
        }
        else
        {
            StopParticles();
        }
        
    }

    private void OnDisable()
    {
        AchivementPanel.stopAllParticles -= DeactivateParticles;
    }
	
    void StopParticles()
    {
    }

    void PlayEffectParticles()
    {
    }

	void DeactivateParticles()
    {
    }

    void ActivateParticles()
    {
    }

    void StartParticleInVariation(int index)
    {
    }

    void SetStarParticle(int index)
    {
    }

    void SetStarData()
    {
        int i;

        // Indexes IsStarAchieved by starImages.Length, so the list must have at least as many
        // entries as there are star images.
        for (i = 0; i < starImages.Length; ++i)
        {
            if (achievementData.IsStarAchieved[i])
            {
                starImages[i].gameObject.SetActive(true);
                starImages[i].fillAmount = 1;
            }
            else
            {
                starImages[i].gameObject.SetActive(false);
            }
        }

        // Only the first unachieved star gets a partial fill, because of the break below; any
        // later unachieved stars stay hidden from the first loop.
        for (i = 0; i < starImages.Length; ++i)
        {
            if (!achievementData.IsStarAchieved[i])
            {
                starImages[i].gameObject.SetActive(true);

                if (achievementData.Value != 0)
                {
                    int lastStage = 0;
                    // lastStage becomes the threshold of the highest achieved star among the first
                    // three, or 0 if none is achieved.
                    for (int j = 0; j < 3; j++)
                    {
                        if (achievementData.IsStarAchieved[j])
                        {
                            lastStage = achievementData.StarAchievementValues[j];
                        }
                    }
                    // Progress is measured from the last reached threshold. With thresholds 10,
                    // 50, 100, star 0 achieved and Value 30: (30 − 10) / (50 − 10) = 0.5.
                    starImages[i].fillAmount = ((float)achievementData.Value - lastStage) / ((float)achievementData.StarAchievementValues[i] - (float)lastStage);
                }
                else
                {
                    starImages[i].fillAmount = 0;
                }

                SetStarParticle(i);
                break;
            }
        }       
    }

    void CalculateRewardOfItem()
    {
        int totalReward = 0;

        // Sums the rewards of stars that are achieved but not yet claimed.
        for (int i = 0; i < achievementData.IsStarAchieved.Count; ++i)
        {
            if (achievementData.IsStarAchieved[i] && !achievementData.IsStarsClaimed[i])
            {
                totalReward += achievementData.RewardOnStars[i];
            }
        }

        // With nothing pending, the label shows the reward of the next unachieved star instead.
        // Rewards 5, 10, 20 with star 0 achieved and claimed and star 1 not achieved give "10".
        if (totalReward == 0)
        {
            for (int i = 0; i < achievementData.IsStarAchieved.Count; ++i)
            {
                if (!achievementData.IsStarAchieved[i])
                {
                    totalReward += achievementData.RewardOnStars[i];
                    break;
                }
                
            }
        }

        if (totalReward != 0)
        {
            lableReward.text = "" + totalReward;
        }
        else
        {
            // Reached only when every star is achieved and claimed, or when the rewards that would
            // be shown add up to zero.
            lableReward.text = "claimed";
        }
    }

    void CheckForClaimedReward()
    {
        int totalReward = 0;

        for (int i = 0; i < achievementData.IsStarAchieved.Count; ++i)
        {
            if (achievementData.IsStarAchieved[i] && !achievementData.IsStarsClaimed[i])
            {
                totalReward += achievementData.RewardOnStars[i];
            }
        }

        if (totalReward == 0)
        {
            claimButton.SetActive(false);
        }
        else
        {
            claimButton.SetActive(true);
            // Rows with a pending reward move to the top of their parent; when several do this,
            // the one enabled last ends up first.
            transform.SetAsFirstSibling();
        }
    }
	
    void SortData()
    {
        int totalReward = 0;

        for (int i = 0; i < achievementData.IsStarAchieved.Count; ++i)
        {
            if (achievementData.IsStarAchieved[i] && !achievementData.IsStarsClaimed[i])
            {
                totalReward += achievementData.RewardOnStars[i];
            }
        }

        // With no pending reward, the name falls back to the count of achieved stars; for example,
        // two achieved stars give "2".
        if (totalReward == 0)
        {
            for (int i = 0; i < achievementData.IsStarAchieved.Count; ++i)
            {
                if (achievementData.IsStarAchieved[i])
                {
                    totalReward++;
                }
            }
        }

        if (totalReward > 0)
        {
            gameObject.name = "" + totalReward;
        }
        else
        {
            // "A" marks a row with no pending reward and no achieved star.
            gameObject.name = "A";
        }
    }

	/// <summary>
  /// Fetchs the data from database and assign corresponding values to achivement item 
  /// </summary>
    void FetchData()
    {
        // The description defaults to the third star's text and is replaced by the text of the
        // first unachieved star, so a completed achievement keeps the third star's text. At least
        // three descriptions are required.
        achievementData = DataManager.instance.achievementData.GetAchievement(achievementType);

        lableTitle.text = achievementData.Title;
        lableDescription.text = "" + AchievementManager.UppercaseFirst(achievementData.StarsDiscription[2]);

        for (int i = 0; i < achievementData.IsStarAchieved.Count; ++i)
        {
            if (!achievementData.IsStarAchieved[i])
            {
                lableDescription.text = AchievementManager.UppercaseFirst(achievementData.StarsDiscription[i]);
                break;
            }
        }
    }

    public void OnClaimRewards()
    {
        // The total is computed before any flag changes below, so the popup and the credit both
        // get the full amount.
        int totalReward = 0; 

        for (int i = 0; i < achievementData.IsStarAchieved.Count; ++i)
        {
            if (achievementData.IsStarAchieved[i] && !achievementData.IsStarsClaimed[i])
            {
                totalReward += achievementData.RewardOnStars[i];
            }
        }

        GuiManager.instance.popUpMessagePanel.SetInstructions("Success! Reward Claimed.", null, totalReward.ToString(), true, false);
        GuiManager.instance.popUpMessagePanel.gameObject.SetActive(true);

       for (int i = 0; i < achievementData.IsStarAchieved.Count; ++i)
        {
            if (!achievementData.IsStarsClaimed[i] && achievementData.IsStarAchieved[i])
            {
                achievementData.IsStarsClaimed[i] = true;
            }
        }
       
        claimButton.SetActive(false);

        // Recomputed after the flags flip, so the label now shows the next star's reward or
        // "claimed".
        CalculateRewardOfItem();

        // Achievement flags are saved first; the reward is then added to the table tennis data and
        // that data is saved separately.
        DataManager.instance.WriteAchievementsData();

        DataManager.instance.tableTennisData.SetGB(totalReward);
        DataManager.instance.WriteDataInApp();
    }
}

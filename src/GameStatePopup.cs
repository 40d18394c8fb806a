/*
 * Drives the end-of-match popup. ShowGameOverPopup fills the result labels and activates the
 * object, which makes OnEnable start the opening animation, hide the gameplay view, copy the
 * player photos and pick the quick or career panel. The buttons then lead to ad offers, a paid
 * match skip, the bat upgrade screen, a replay or leaving. Most of them close the popup through
 * HideConfirmation, whose closing animation deactivates the object when it ends. OnUpgrade fades
 * the panel out and saves the top bar title, and AnimateForwardAlpha later fades the panel back in
 * and restores that title.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using com.tabletennis.UI;
using System;
using System.Collections.Generic;

public class GameStatePopup : MonoBehaviour
{
    [Header("General")]
    public Text labelInstruction, labelLeadIns, labelStateUser, labelStateBot;
    public CanvasGroup thisPanel;
    public Transform content;
    public AnimationCurve actCurve, deactCurve;
    public ParticleSystem circleNionRingParticles, circleStarParticles;
    public RawImage userPhoto, botPhoto;
    public GameObject[] particles;

    [Header("Quickmatch")]
    public GameObject quickMatchPanel;
    public Text videoAdLabel;
    public Button quickMatchPostButton;
    public GameObject quickWinnerContent, quickLossContent;
    public GameObject loseMathPlayAgain, loseMathSkipButton;
    public GameObject winNextButton, winPlayAgainButton, watchAdButton;

    [Header("CareerMatch")]
    public GameObject careerModeMatchPanel;
    public Button careerPostButton;
    public GameObject tournamentMatchSkipButton;


    [Space]
    public Button upgradeButton;

    /// <summary>
    /// Reset to false each time the popup opens, and set to true by OnExit before a multiplayer
    /// disconnect.
    /// </summary>
    public bool isManualDisconnect;
    /// <summary>
    /// Top bar title visibility and text, saved by OnUpgrade and put back by AnimatePanelAlpha when
    /// the panel fades back in.
    /// </summary>
    private bool topBarActiveState;
    private string topBarTitleText;

    private void OnEnable()
    {
        isManualDisconnect = false;
        ActiveParticles(isActive: true);
        // The gameplay view is hidden at the end of the current frame rather than at once.
        StartCoroutine(WaitAndDeactive());
        StartCoroutine(SetUserPhoto());
        // The opening animation lasts one second, and the Escape handling in Update waits for it
        // because it needs the panel alpha to be exactly 1.
        StartCoroutine(AnimatePanel(1f, isActive: true));

        winPlayAgainButton.SetActive(true);
        // Quick matches show the quick panel, and every other mode, multiplayer included, shows
        // the career panel.
        if (GameManager.instance.matchMode == MatchMode.QUICK)
        {
            quickMatchPanel.SetActive(true);
            careerModeMatchPanel.SetActive(false);

            if (GameManager.instance.matchMode != MatchMode.QUICK)
            {
                if (GameManager.instance.matchMode != MatchMode.MULTIPLAYER)
                    winPlayAgainButton.SetActive(false);
            }
        }
        else
        {
            careerModeMatchPanel.SetActive(true);
            quickMatchPanel.SetActive(false);
        }
        // Runs on every opening, but an ad appears only under the conditions checked inside
        // ShowMultiPlayerVideo.
        ShowMultiPlayerVideo();
    }

    void Update()
    {
        // Escape closes the popup through OnExit only when no other popup is up, the opening
        // animation has reached full alpha and the game-finish collider is disabled.
        if (!GameManager.instance.IsAnyPopupActive())
        {
            if (Input.GetKeyDown(KeyCode.Escape) && thisPanel.alpha.Equals(1f) &&
               !GuiManager.instance.gameFinishStateCollider.enabled)
            {
                OnExit();
            }
        }
    }

    /// <summary>
    /// Requests a rewarded ad for points and logs the request to both analytics services; handling
    /// the reward happens outside this method.
    /// </summary>
    public void ShowRewardVideoAd()
    {
        //Analytics
        AnalyticsManager.Instance.TrackAdWatchedForDoubleReward();

        Singleton<AdManager1>.Instance.ShowVideoAD(VideoAdPurpose.REWARDPOINTS);

        GameAnalyticsManager.Instance.TrackVideoAdForRandomRewardRequest();
    }

    public void ShowMultiPlayerVideo()
    {
        // A forced ad appears only for players without an in-app purchase, in multiplayer, and
        // when AdManager1.IsShowForceAd allows it.
        if (!DataManager.instance.tableTennisData.IsInAppPurchased && GameManager.instance.matchMode.Equals(MatchMode.MULTIPLAYER) && AdManager1.IsShowForceAd())
        {
            Debug.Log("Multiplayer Video");
            Singleton<AdManager1>.Instance.ShowVideoAD(VideoAdPurpose.NONE);
            GameAnalyticsManager.Instance.TrackVideoAdForRandomRewardRequest();
        }
    }

    public void OnVideoAdOnReward()
    {
    }

    public void OnMatchStateSkip()
    {
    }

    IEnumerator WaitAndDeactive()
    {
        yield return new WaitForEndOfFrame();
        GuiManager.instance.gamePlayView.gameObject.SetActive(false);
    }

    public void OnUpgrade()
    {
        // The top bar title is recorded before it is forced visible further down, so
        // AnimateForwardAlpha can restore what was there; if it was hidden, nothing is restored
        // later.
        if (GuiManager.instance.topBarView.labelTitle.gameObject.activeSelf)
        {
            topBarActiveState = GuiManager.instance.topBarView.labelTitle.gameObject.activeSelf;
            topBarTitleText = GuiManager.instance.topBarView.labelTitle.text;
        }
        else
        {
            topBarActiveState = false;
            topBarTitleText = string.Empty;
        }

        circleNionRingParticles.gameObject.SetActive(false);
        circleStarParticles.gameObject.SetActive(false);
        SoundManager.instance.PlayButtonClickDuo();
        // Fades the panel out over 0.6 seconds using the default 1-to-0 direction, while the popup
        // object itself stays active.
        StartCoroutine(AnimatePanelAlpha(0.6f));
        GuiManager.instance.batSelectionListPanel.GetComponent<BatSelectionView>().isFromGamePlay = true;
        GuiManager.instance.topBarView.labelTitle.gameObject.SetActive(true);
        ActiveParticles(isActive: false);
        GuiManager.instance.batSelectionListPanel.GetComponent<BatSelectionView>().ShowSlectedBat();
        // Fades in the bat selection panel and the top bar over 0.6 seconds, in time with this
        // panel's fade out.
        GuiManager.instance.StartFadeInOutAlpha(0.6f, new GameObject[]{GuiManager.instance.batSelectionListPanel.gameObject}, new GameObject[0],
                                                new GameObject[]{GuiManager.instance.topBarView.gameObject}, new GameObject[0],
                                                string.Empty);

        //Analytics
        AnalyticsManager.Instance.TrackUpgradeOpened();
    }

    void ActiveParticles(bool isActive)
    {
    }

    public void CheckForAchievement()
    {
        // The selected racket object's name must be a number. Names 1, 2 and 3 each add one to a
        // racket achievement, other numbers add nothing, and a non-numeric name makes int.Parse
        // throw.
        switch (int.Parse(TableTennisPlayer.instance.selectedRacketConf.transform.name))
        {
            case 1:
                DataManager.instance.achievementData.UpdateAchievementValues(AchievementType.SMASHER_MASTER,1);
                break;
            case 2:
                DataManager.instance.achievementData.UpdateAchievementValues(AchievementType.RUINER_MASTER, 1);
                break;
            case 3:
                DataManager.instance.achievementData.UpdateAchievementValues(AchievementType.TERMINATOR_MASTER, 1);
                break;
        }

        // Hard difficulty adds 5 to the expert achievement on top of any racket achievement, and
        // the data is saved once after all the updates.
        if (GameManager.instance.difficultyLevel.Equals(DifficultyLevel.HARD))
            DataManager.instance.achievementData.UpdateAchievementValues(AchievementType.EXPERT_KILLER, 5);

        DataManager.instance.WriteAchievementsData();
        
    }

    public void ShowGameOverPopup(bool isPlayerWIn)
    {
        Debug.Log("From Here");
        if (isPlayerWIn)
        {
            // With UserSet 3 and CpuSet 1 this reads "you won the match by 3 - 1"; achievements
            // are recorded only on a win.
            labelInstruction.text = "you <color=green>won</color> the match by " + GameManager.instance.UserSet + " - " + GameManager.instance.CpuSet;
            labelLeadIns.text = "<color=green>winner</color>";
            quickLossContent.SetActive(false);
            quickWinnerContent.SetActive(true);
            CheckForAchievement();

        }
        else
        {
            labelInstruction.text = "upgrade your bat and rule the game";
            labelLeadIns.text = "<color=red>loser</color>";
            quickLossContent.SetActive(true);
            quickWinnerContent.SetActive(false);
        }
        // The two score lines mirror each other, with the user name first and the bot name last,
        // both in lowercase.
        labelStateUser.text = GuiManager.instance.playerLable.text.ToLower() + " : " + GameManager.instance.UserSet;
        labelStateBot.text = GameManager.instance.CpuSet + " : " + GuiManager.instance.cpuLable.text.ToLower();
        // Activating the object runs OnEnable, which animates the popup in; if the object is
        // already active, OnEnable does not run again.
        gameObject.SetActive(true);

        GameManager.instance.InitConfig();
        
    }

    public IEnumerator SetUserPhoto()
    {
        // Waits until the end of the frame before reading the gameplay view's photos. A photo that
        // equals the default texture hides its whole frame instead of being shown.
        yield return new WaitForEndOfFrame();
        //User Photo
        if (GuiManager.instance.gamePlayView.userPhotoTexture.mainTexture != GuiManager.instance.gamePlayView.defaultTexture)
        {
            userPhoto.transform.parent.gameObject.SetActive(true);
            userPhoto.texture = GuiManager.instance.gamePlayView.userPhotoTexture.mainTexture;
        }
        else
            userPhoto.transform.parent.gameObject.SetActive(false);

        //cpuPhotoTexture
        if (GuiManager.instance.gamePlayView.cpuPhotoTexture.mainTexture != GuiManager.instance.gamePlayView.defaultTexture)
        {
            botPhoto.transform.parent.gameObject.SetActive(true);
            botPhoto.texture = GuiManager.instance.gamePlayView.cpuPhotoTexture.mainTexture;
        }
        else
            botPhoto.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stops the particles and plays the 0.25-second closing animation, which deactivates the
    /// object when it ends.
    /// </summary>
    public void HideConfirmation()
    {
        circleNionRingParticles.Stop();
        circleStarParticles.Stop();
        StartCoroutine(AnimatePanel(0.25f, false));
    }


    public void OnCareerNext()
    {

        // A winner is offered an ad. Both watching and declining advance the tournament, and
        // watching first requests the reward ad.
        if (GameManager.instance.winningPlayer.Equals(Player.PLAYER))
        {
            GuiManager.instance.buttonMessagePopup.ShowWatchAd(videoAdLabel.text, "Watch Ad", delegate()
            {
                ShowRewardVideoAd();
                GuiManager.instance.OnTournamentNext();
            },
            delegate()
            {
                GuiManager.instance.OnTournamentNext();
            });
        }
        else
        {
            // A loser is offered a paid skip, priced from the product that SetLastProduct picks
            // for the current level.
            SetLastProduct();
            string price = Singleton<InAppPurchaseManager>.Instance.GetProductPrice(GuiManager.instance.lastProduct).ToString().ToLower();
            // Buying the skip marks the mission as skipped and then advances.
            GuiManager.instance.buttonMessagePopup.ShowSkipMatch(price, delegate() {
                GuiManager.instance.OnSkipMission();
                GuiManager.instance.OnTournamentNext();
            },
            delegate () {
                // Declining opens a confirmation whose callbacks either re-run OnCareerNext, which
                // offers the skip again, or advance without skipping.
                GuiManager.instance.buttonMessagePopup.ShowConfirmationMatch("No",OnCareerNext,delegate (){
                    GuiManager.instance.OnTournamentNext();
                });
            });
        }
        // Hides this popup at once while the offer dialog stays up; the activeSelf check matters
        // because Unity does not start coroutines on an inactive object.
        if (gameObject.activeSelf)
        {
            HideConfirmation();
        }
    }

    public void OnFreeRewards()
    {
        // Watching the ad requests the reward, and declining leaves the match through OnExit.
        GuiManager.instance.buttonMessagePopup.ShowWatchAd(videoAdLabel.text, "Watch Ad", ShowRewardVideoAd, OnExit);
        HideConfirmation();
    }

    public void OnPlayAgain()
    {

        // In multiplayer a replay needs the opponent to still be connected; otherwise only a
        // message is shown and the popup stays open.
        if (GameManager.instance.matchMode == MatchMode.MULTIPLAYER && !MultiplayerManager.Instance.IsOpponentConnected())
        {
            GuiManager.instance.popUpMessagePanel.SetInstructions("opponent disconnected from game.", null, null, false, false);
            GuiManager.instance.popUpMessagePanel.gameObject.SetActive(true);
        }
        else
        {            
            // Winners see an ad offer before the replay starts, and losers replay at once.
            if(GameManager.instance.winningPlayer== Player.PLAYER)
            {
                GuiManager.instance.buttonMessagePopup.ShowWatchAd(videoAdLabel.text, "Watch Ad", delegate ()
                {
                    ShowRewardVideoAd();
                    GuiManager.instance.OnGameStatePlayAgain();                
                },
                GuiManager.instance.OnGameStatePlayAgain);
            }
            else
                GuiManager.instance.OnGameStatePlayAgain();

            HideConfirmation();
        }
    }

    public void OnExit()
    {
        // The flag is set before the multiplayer disconnect below, so it already reads true when
        // that happens.
        isManualDisconnect = true;
        GuiManager.instance.topBarView.ReverseAnimation(0f);
        GuiManager.instance.OnGameStateLeave();
        HideConfirmation();
        if (GameManager.instance.matchMode == MatchMode.MULTIPLAYER)
            MultiplayerManager.Instance.Disconnect();
    }

    private void SetLastProduct()
    {
        // Only career matches change lastProduct; in other modes it keeps whatever value it had
        // before.
        if (GameManager.instance.matchMode == MatchMode.CAREER)
        {
            // Career matches outside a tournament always use the warm-up skip product.
            if (!GameManager.instance.isTournamentMatch)
            {
                GuiManager.instance.lastProduct = InAppPurchaseManager.InAppProducts.SkipWarmUP;
                return;
            }
            
            // Tournament matches pick the skip product for the current career level, and a level
            // outside these six leaves lastProduct unchanged.
            switch (GuiManager.instance.tournamentGui.careerLevel.Level)
            {
                case PlayerLevel.WARMUP:
                    GuiManager.instance.lastProduct = InAppPurchaseManager.InAppProducts.SkipWarmUP;
                    break;
                case PlayerLevel.LOCAL:
                    GuiManager.instance.lastProduct = InAppPurchaseManager.InAppProducts.SkipLocalLevel;
                    break;
                case PlayerLevel.STATE:
                    GuiManager.instance.lastProduct = InAppPurchaseManager.InAppProducts.SkipStateLevel;
                    break;
                case PlayerLevel.INTERSTATE:
                    GuiManager.instance.lastProduct = InAppPurchaseManager.InAppProducts.SkipInterStateLevel;
                    break;
                case PlayerLevel.CONTINENTAL:
                    GuiManager.instance.lastProduct = InAppPurchaseManager.InAppProducts.SkipContinetalLevel;
                    break;
                case PlayerLevel.INTERNATIONAL:
                    GuiManager.instance.lastProduct = InAppPurchaseManager.InAppProducts.SkipInternationalLevel;
                    break;
            }
        }
    }

    IEnumerator AnimatePanel(float time, bool isActive)
    {
        // rate makes i reach 1 after time seconds. For example, time 0.25 gives rate 4, so at 60
        // frames per second i rises about 0.067 per frame and the animation ends after roughly 15
        // frames.
        float rate = 1.0f / time;
        float i = 0.0f;

        Vector3 initScale, targetScale;
        Vector3 initRotation, targetRotation;
        float initAlpha, targetAlpha;
        AnimationCurve thisCurve = actCurve;

        // Opening grows the content from 1% scale and a 40° tilt to full size and upright while
        // fading in.
        initScale = new Vector3(0.01f, 0.01f, 1f);
        targetScale = Vector3.one;

        initRotation = new Vector3(0f, 0f, 40f);
        targetRotation = Vector3.zero;

        initAlpha = 0f;
        targetAlpha = 1f;

        SoundManager.instance.PlayLoaderSound();

        // Closing instead hides the particles, grows the content to three times its size, turns it
        // to -20° and fades it out along deactCurve.
        if (!isActive)
        {
            circleNionRingParticles.gameObject.SetActive(false);
            circleStarParticles.gameObject.SetActive(false);
            initScale = Vector3.one;
            targetScale = new Vector3(3f, 3f, 1f);
            initRotation = Vector3.zero;
            targetRotation = new Vector3(0f, 0f, -20f);
            initAlpha = 1f;
            targetAlpha = 0f;
            thisCurve = deactCurve;
        }
        while (i < 1.0f)
        {
            // One curve value drives scale, rotation and alpha, so all three stay in step; the
            // last step may push i slightly past 1.
            i += rate * Time.deltaTime;
            content.localScale = Vector3.Lerp(initScale, targetScale, thisCurve.Evaluate(i));
            content.localEulerAngles = Vector3.Lerp(initRotation, targetRotation, thisCurve.Evaluate(i));
            thisPanel.alpha = Mathf.Lerp(initAlpha, targetAlpha, thisCurve.Evaluate(i));
            yield return 0;
        }
        // Closing ends by deactivating the object, and opening ends by showing and restarting both
        // particle systems.
        if (!isActive)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            circleNionRingParticles.gameObject.SetActive(true);
            circleStarParticles.gameObject.SetActive(true);
            circleNionRingParticles.Play();
            circleStarParticles.Play();
        }
    }

    public void AnimateForwardAlpha()
    {
        // Fades the panel back in after OnUpgrade faded it out.
        StartCoroutine(AnimatePanelAlpha(0.6f, 0, 1));
    }

    IEnumerator AnimatePanelAlpha(float time, int from = 1, int to = 0)
    {
        // A fade in (starting from 0) first waits half the time, 0.3 seconds for 0.6, while a fade
        // out starts at once.
        if (from!=1)
        {
            yield return new WaitForSeconds(time / 2f);
        }
        // This is a plain linear fade, unlike the curves in AnimatePanel, and Mathf.Lerp clamps
        // any i beyond 1.
        float rate = 1.0f / time;
        float i = 0.0f;
        while (i < 1.0f)
        {
            i += rate * Time.deltaTime;
            thisPanel.alpha = Mathf.Lerp(from, to, i);
            yield return 0;
        }
        // After a fade in, the particles come back, and the top bar title saved by OnUpgrade is
        // restored if it was visible at that time.
        if (from != 1)
        {
            circleNionRingParticles.gameObject.SetActive(true);
            circleStarParticles.gameObject.SetActive(true);
            if (topBarActiveState)
            {
                GuiManager.instance.topBarView.labelTitle.text = topBarTitleText;
                GuiManager.instance.topBarView.labelTitle.gameObject.SetActive(true);
            }
        }
        

    }

}

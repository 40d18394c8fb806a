/*
 * Runs the in-level HUD: instruction banner, score against target, timer text, a pool of coin
 * animations and the pause menu. Pausing runs PerformAction at once and plays the Forward
 * animation; resuming and leaving store the action and play Reverse, and that action is carried
 * out only when OnPauseAnimationOver is called. PAUSE saves Time.timeScale and sets it to 0, PLAY
 * restores it, and LEAVE sets it to 1 before going to the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GamePlayLevelView : MonoBehaviour
{
    public Animator pauseAnimator;
    [Header("Instruction")]
    public GameObject goInstruction;
    public Text textInstruction;

    [Header("Current Score Target Score")]
    public Text[] textScore;
    public Image imageScoreFill;

    [Header("Timer")]
    public GameObject goTimer;
    public Text textTime;

    public CountDownAnimation countDownAnimation;
    public LevelPopUpView levelPopUpView;

    [Header("Coin Animation")]
    public Camera UICamera;
    public int poolSize;
    public RectTransform coinTargetRef;
    public CoinAnimation coinPrefbs;

    /// <summary>
    /// Pending pause action; OnPauseAnimationOver skips PAUSE because OnPause already performed it.
    /// </summary>
    PauseActionType actionToPerform;
    /// <summary>
    /// Time scale saved at PAUSE and put back at PLAY.
    /// </summary>
    float lastTimeScale;

    private CoinAnimation[] coinAnimationPool;
    private int cointAnimationIndex;

    private int currentScore;
    private int targetScore;

    void Awake()
    {
        CreatePool();
    }

    public void ShowView()
    {
        gameObject.SetActive(true);
    }

    public void HideView()
    {
        gameObject.SetActive(false);
    }

    public void ShowInstruction(string instruction)
    {
        goInstruction.SetActive(true);
        textInstruction.text = instruction;

        // WaitForSeconds uses scaled time, so the banner stays up while Time.timeScale is 0.
        StartCoroutine(WaitForInstruction(4));
    }

    public void OnPauseAnimationOver()
    {
        if (actionToPerform != PauseActionType.PAUSE)
        {
            PerformAction();
        }
    }

    public void SetActiveTimer(bool isActive)
    {
        goTimer.SetActive(isActive);
    }

    public void SetTime(int sec)
    {
        // E.g. 125 s gives "02 : 05".
        int minute = sec / 60;
        int second = sec % 60;

        textTime.text = string.Format("{0:00} : {1:00}", minute, second);
    }

    /// <summary>
    /// only for game
    /// </summary>
    /// <param name="current"></param>
    public void SetCurrent(int current)
    {
        currentScore = current;
        for (int i = 0; i < textScore.Length; i++)
        {
            textScore[i].text = currentScore + "/" + targetScore;
        }
        // Fill is current over target clamped to 0..1, e.g. 30 of 40 gives 0.75 and 50 of 40 gives
        // 1.
        imageScoreFill.fillAmount = Mathf.Clamp01((float)currentScore / (float)targetScore);
    }

    public void SetTarget(int target)
    {
        targetScore = target;
        // A new target restarts the score at 0.
        currentScore = 0;
        for (int i = 0; i < textScore.Length; i++)
        {
            textScore[i].text = currentScore + "/" + targetScore;
        }
        imageScoreFill.fillAmount = Mathf.Clamp01((float)currentScore / (float)targetScore);
    }

    void CreatePool()
    {
        // Built once in Awake as children of this view, so poolSize must be set before then.
        coinAnimationPool = new CoinAnimation[poolSize];
        for (int i = 0; i < poolSize; i++)
        {
            coinAnimationPool[i] = Instantiate(coinPrefbs, transform, false);
        }

        cointAnimationIndex = 0;
    }

    public void StartCoinAimation()
    {
        Vector3 _ui;
    }

    void PerformAction()
    {
        switch (actionToPerform)
        {
            case PauseActionType.PAUSE:
                lastTimeScale = Time.timeScale;
                Time.timeScale = 0;
                LevelManager.Instance.isLevelPause = true;
                LevelManager.Instance.currentLevel.PauseTimer(true);
                break;
            case PauseActionType.PLAY:
                Time.timeScale = lastTimeScale;
                LevelManager.Instance.isLevelPause = false;
                LevelManager.Instance.currentLevel.PauseTimer(false);
                break;
            case PauseActionType.LEAVE:
                Time.timeScale = 1;
                LevelManager.Instance.isLevelPause = false;
                LevelManager.Instance.GoToMainMenu();
                break;
            default:
                break;
        }
    }


    IEnumerator WaitForInstruction(float time)
    {
        yield return new WaitForSeconds(time);
        goInstruction.SetActive(false);
    }
    // Buttom Events
    public void OnPause()
    {
        // A second press while paused resumes through the Reverse animation.
        if (actionToPerform == PauseActionType.PAUSE)
        {
            actionToPerform = PauseActionType.PLAY;
            pauseAnimator.SetTrigger("Reverse");
        }
        else
        {
            actionToPerform = PauseActionType.PAUSE;
            PerformAction();
            pauseAnimator.SetTrigger("Forward");
        }
    }

    public void OnPlay()
    {
        actionToPerform = PauseActionType.PLAY;
        pauseAnimator.SetTrigger("Reverse");
    }

    public void OnLeave()
    {
        actionToPerform = PauseActionType.LEAVE;
        pauseAnimator.SetTrigger("Reverse");
    }
}

using UnityEngine;

/// <summary>
/// The player's striker in a match. It serves from the ball's start and returns what the AI sends,
/// aimed and sped by the drag, as the level's player does; an armed power shot makes its next return
/// fast, in slow motion.
/// </summary>
public class TableTennisPlayer : TennisPlayers
{
    public static TableTennisPlayer instance;

    public GameObject[] rackets;
    public BatConfig selectedRacketConf;

    protected override void Awake()
    {
        base.Awake();
        instance = this;
    }

    void OnEnable()
    {
        ActiveRacket();
    }

    /// <summary>Shows the racket of the selected bat only.</summary>
    public void ActiveRacket()
    {
        int batId = DataManager.instance.tableTennisData.SelectedBatID;
        for (int i = 0; i < rackets.Length; i++)
        {
            rackets[i].SetActive(i == batId);
        }
        selectedRacketConf = GuiManager.instance.batSelectionListPanel.GetComponent<BatSelectionView>().bats[batId].GetComponent<BatConfig>();
    }

    public override void StartService()
    {
        base.StartService();

        GameManager.instance.isPlayerTurn = true;
        TableTennisBall.instance.transform.position = GameManager.instance.initPositionUser.position;
    }

    /// <summary>A tap while the player serves hits the serve.</summary>
    public void OnUserTap()
    {
        HitService();
    }

    /// <summary>The first drag of the serve ends the serve's hint.</summary>
    public void StopWaitInstruction()
    {
        PracticeModeManager.instance.serviceAnimation.SetActive(false);
    }

    protected override void HitService()
    {
        if (!GameManager.instance.isPlayerTurn)
            return;

        base.HitService();

        // The serve's speed comes from how high the ball is, as in the level.
        lastShotSpeed = 0.225f + Mathf.Lerp(0.025f, 0.28f, (TableTennisBall.instance.transform.position.y - 4f) / 2f);
        lastShotLob = 0.35f;
        Vector3 targetPos = serviceTargetPosition.position;
        targetPos.x = Mathf.Clamp(TableTennisBall.instance.transform.position.x + dragDetector.GetDirection().x / 2f, leftTargetClamp.position.x + 0.5f, rigthTargetClamp.position.x - 0.5f);
        ballPrediction.position = targetPos;
        CorrectTarget(lastShotSpeed, lastShotLob);

        GameManager.instance.isPlayerTurn = false;
        GameManager.instance.isServiceStarted = false;
    }

    protected override void HitBall()
    {
        if (!canHitBall())
            return;

        base.HitBall();
        GameManager.instance.isPlayerTurn = false;

        // A harder drag gives a shorter flight; an armed power shot is the fastest.
        BallHitType hitType = BallHitType.SIMPLE;
        lastShotSpeed = Mathf.Lerp(0.8f, 0.3f, dragDetector.GetSwipeSpeed() / 10f);
        if (dragDetector.isDoubleTap)
        {
            dragDetector.isDoubleTap = false;
            isPowerShotActived = true;
            lastShotSpeed = 0.25f;
            hitType = BallHitType.POWERSHOT;
            TableTennisBall.instance.powerShotParticle.SetActive(GameManager.instance.isSpecialEffectsOn);
        }
        else if (lastShotSpeed < 0.4f)
        {
            hitType = BallHitType.FAST;
        }
        lastShotLob = 1f;

        Vector3 targetPos = ballTargetPosition.position;
        targetPos.x = Mathf.Clamp(TableTennisBall.instance.transform.position.x + dragDetector.GetDirection().x * 6, leftTargetClamp.position.x, rigthTargetClamp.position.x);
        ballPrediction.position = targetPos;
        CorrectTarget(lastShotSpeed, lastShotLob);

        if (isPowerShotActived)
        {
            GameManager.instance.SetGameSpeed(0.25f);
            StartCoroutine(ApplyPowerShotEffect());
        }

        CommonTaskAfterHit();
        GuiManager.instance.gamePlayView.AnimateShotIndication(hitType);
    }
}

using UnityEngine;

/// <summary>
/// The computer's striker in a match: it serves when the serve is its own and returns a ball that has
/// bounced on its half to a random place on the player's half, as the level's AI does.
/// </summary>
public class TableTennisAI : TennisPlayers
{
    public static TableTennisAI instance;

    public BoxCollider boxCollider;

    protected override void Awake()
    {
        base.Awake();
        instance = this;
    }

    internal void ResetColliders()
    {
        boxCollider.size = new Vector3(2.5f, 1.69f, 2.25f);
    }

    public override void StartService()
    {
        base.StartService();

        GameManager.instance.isPlayerTurn = false;
        TableTennisBall.instance.transform.position = GameManager.instance.initPositionAI.position;
    }

    protected override void HitService()
    {
        if (GameManager.instance.isPlayerTurn)
            return;

        base.HitService();

        lastShotSpeed = Random.Range(0.1f, 0.12f);
        lastShotLob = 1.0f;
        Vector3 targetPos = serviceTargetPosition.position;
        targetPos.x = Mathf.Clamp(thisTransform.position.x, leftTargetClamp.position.x + 0.5f, rigthTargetClamp.position.x - 0.5f);
        ballPrediction.position = targetPos;
        CorrectTarget(lastShotSpeed, lastShotLob);

        GameManager.instance.isPlayerTurn = true;
        GameManager.instance.isServiceStarted = false;
    }

    protected override void HitBall()
    {
        // A ball that has not touched the table is returned only 1 time in 50, so the AI rarely volleys.
        if (!canHitBall() || (ScoreControler.instance.collisionCounter == 0 && Random.Range(0, 50) != 0))
            return;

        base.HitBall();
        GameManager.instance.isPlayerTurn = true;

        lastShotSpeed = Random.Range(0.4f, 0.8f);
        lastShotLob = 1.0f;
        Vector3 targetPos = ballTargetPosition.position;
        targetPos.x = Random.Range(leftTargetClamp.position.x, rigthTargetClamp.position.x);
        ballPrediction.position = targetPos;
        CorrectTarget(lastShotSpeed, lastShotLob);

        CommonTaskAfterHit();
    }
}

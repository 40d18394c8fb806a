/*
 * Acts as an automated opponent wall that returns the ball to a random spot on the player's side.
 * OnTriggerStayCustom takes the colliding object and the board that was touched; on the opponent's
 * turn HitBall checks the bounce count, picks a random target, derives a speed factor from the
 * difficulty and a lob from distance, and passes them to the base GetVelocity. It shares
 * LevelManager.Instance's turn and service flags with LevelPlayer, and the RETURN event it raises
 * moves LevelPlayer's bat.
 */
using System.Collections;
using UnityEngine;

public class LevelReturnBoard : BaseLevelPlayer
{
    public static LevelReturnBoard Instance;
    public LevelCamera attachedCamera;
    public Transform ballTargetPosition;
    public Transform leftTargetClamp;
    public Transform rigthTargetClamp;
    public Transform backTargetLimit;
    public Transform forwardTargetLimit;
    public Transform ballPrediction;
    public DragDetectorLevel dragDetector;
    public GameObject prefabSphere;

    float lastShotSpeed;

    internal float lastShotLob;
    /// <summary>
    /// Board type of the most recent return, stored once the hit completes.
    /// </summary>
    internal BoardType lastHitBoardType;

    void Awake()
    {
        Instance = this;
    }

    public void OnTriggerStayCustom(Collider col, BoardType hitBoardType)
    {
        if (!LevelManager.Instance.isGameRunning || LevelManager.Instance.isLevelOver)
            return;

        if (col.transform.CompareTag("TableTennisBall"))
        {
            if (LevelManager.Instance.isPlayerTurn == false)
                HitBall(hitBoardType);
        }
    }

    /// <summary>
    /// The board never serves; the call only logs an error.
    /// </summary>
    public override void StartService()
    {
        Debug.LogError("Return Borad Can't Start Service");
    }

    void HitBall(BoardType hitBoardType)
    {
        // If the ball hasn't bounced, only one call in fifty goes on, since the integer
        // Random.Range excludes 50.
        if (!canHitBall() || ((LevelBall.Instance.collisionCounter == 0) && UnityEngine.Random.Range(0, 50) != 0))
        {
            return;
        }

        attachedCamera.isShakeEnable = false;
        LevelManager.Instance.SetGameSpeed(1);

        // An invalid hit returns silently after the game speed reset, leaving the ball moving and
        // the turn unchanged.
        if (!IsValidHit())
        {
            return;
        }

        LevelBall.Instance.DisablePowerShotParticle();
        LevelBall.Instance.collisionCounter = 0;

        if (LevelManager.Instance.isServiceOver == false)
        {
            LevelManager.Instance.isServiceOver = true;
        }

        if (LevelBall.Instance.rBody.isKinematic == true)
        {
            LevelBall.Instance.rBody.isKinematic = false;
        }

        StartCoroutine(WaitForCollisionEnable());

        // The turn passes to the player before the event, so LevelPlayer's handler passes its turn
        // guard.
        LevelManager.Instance.isPlayerTurn = true;
        Vector3 targetPos = GetTargetPosition();

        lastShotSpeed = GetSpeedTime(targetPos);
        lastShotLob = GetAILob(lastShotSpeed, targetPos);
        ballPrediction.position = targetPos;

        LevelBall.Instance.rBody.velocity = GetVelocity(LevelBall.Instance.transform.position, targetPos, lastShotLob, lastShotSpeed);
        SoundManager.instance.PlayBatHitSoundLevel();

        CommonTaskAfterHit();
        lastHitBoardType = hitBoardType;

        LevelManager.RaiseOnLevelBallHitByRacket(LevelPlayerType.RETURN_BOARD, BallRacketHitType.RETURN);
    }

    /// <summary>
    /// The inverse turn rule of LevelPlayer.canHitBall: the board hits only while it isn't the
    /// player's turn.
    /// </summary>
    bool canHitBall()
    {
        if (LevelManager.Instance.isPlayerTurn == true ||
            LevelManager.Instance.isGameRunning == false
            || LevelManager.Instance.isLevelOver == true)
        {
            return false;
        }
        return true;
    }

    private bool IsValidHit()
    {
        // Same bounce rule as the player's check, but with no fault message and no service-over
        // event.
        bool isValidHit = true;

        if (LevelManager.Instance.isPlayerTurn == false)
        {
            if (LevelManager.Instance.isServiceOver == false && LevelBall.Instance.collisionCounter < 2)
            {
                isValidHit = false;
            }
            else if (LevelManager.Instance.isServiceOver == true && LevelBall.Instance.collisionCounter < 1)
            {
                isValidHit = false;
            }
        }

        return isValidHit;
    }


    Vector3 GetTargetPosition()
    {
        Vector3 targetPos = ballTargetPosition.position;
        targetPos.x = GetXFactorForPosition();
        targetPos.z = GetZFactorForPosition();

        return targetPos;
    }

    private float GetXFactorForPosition()
    {
        return Random.Range(leftTargetClamp.position.x, rigthTargetClamp.position.x);
    }

    private float GetZFactorForPosition()
    {
        // Depth is random between the forward limit and 0.1 short of the back limit.
        return Random.Range(forwardTargetLimit.position.z, backTargetLimit.position.z - 0.1f);
    }

    float GetSpeedTime(Vector3 targetPos)
    {
        float speedFactor = GetSpeedFactor(targetPos);
        // HARD's 0.35 is raised to the 0.385 floor here.
        speedFactor = Mathf.Clamp(speedFactor, 0.385f, 1.5f);
        return speedFactor;
    }

    float GetSpeedFactor(Vector3 targetPos)
    {
        // distFactor stays 0, so each Lerp yields its first value: EASY 0.8 two times in three or
        // 0.4, MEDIUM 0.65 or 0.5 evenly, otherwise 0.35.
        float distFactor = 0;
        float zSpeedFactor = 0;
        if (LevelManager.Instance.difficultyLevel == DifficultyLevel.EASY)
        {
            if (Random.Range(0, 3) != 0)
            {
                zSpeedFactor = Mathf.Lerp(0.8f, 0.25f, distFactor / 15f);
            }
            else
            {
                zSpeedFactor = Mathf.Lerp(0.4f, 0.2f, distFactor / 15f);
            }
        }
        else if (LevelManager.Instance.difficultyLevel == DifficultyLevel.MEDIUM)
        {
            if (Random.Range(0, 2) == 0)
            {
                zSpeedFactor = Mathf.Lerp(0.65f, 0.15f, distFactor / 15f);
            }
            else
            {
                zSpeedFactor = Mathf.Lerp(0.5f, 0.1f, distFactor / 15f);
            }
        }
        else
        {
            zSpeedFactor = Mathf.Lerp(0.35f, 0.08f, distFactor / 15f);
        }

        return zSpeedFactor;
    }

    float GetAILob(float speed, Vector3 targetPos)
    {
        float zDistance = Mathf.Abs(LevelBall.Instance.transform.position.z - targetPos.z);
        float yDistance = 0;
        // Example: z gap 7.5 and speed 0.8 give 2.35 plus 0.825 minus 1.2, so 1.975, then kept
        // between 0 and 2.25.
        var factLob = Mathf.Lerp(2.35f, 1f, yDistance / 2.5f);
        factLob += Mathf.Lerp(1.6f, 0.05f, zDistance / 15f);
        factLob -= Mathf.Lerp(0, 1.5f, speed / 1);

        return Mathf.Clamp(factLob, 0f, 2.25f);
    }

    IEnumerator WaitForCollisionEnable()
    {
        LevelBall.Instance.canDetectCollision = false;
        // Collision detection resumes after about two frames scaled by game speed.
        yield return new WaitForSeconds(Time.deltaTime * (2 / LevelManager.Instance.gameSpeed));
        LevelBall.Instance.canDetectCollision = true;
    }
}

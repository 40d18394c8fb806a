/*
 * Runs the computer opponent in a table tennis level: it serves, returns the ball and moves its
 * racket every frame. Each serve or return picks a target point, a speed value and a lob value,
 * writes the target into ballPrediction and sets the ball's velocity from GetVelocity. All turn
 * and phase state is shared through flags on LevelManager.Instance: isPlayerTurn,
 * isServiceStarted, isServiceOver, isGameRunning and isLevelOver. A serve runs in this order:
 * StartService, then the MoveToServicePoint coroutine, which sets isGameRunning, then MoveToBall,
 * and finally HitService when the ball touches the trigger. In a rally, the player's hit events
 * set the depth the AI drifts to, and OnTriggerStay or CheckForBallHit leads to HitBall.
 */
using UnityEngine;
using System.Collections;

public class LevelAIPlayer : BaseLevelPlayer
{
    /// <summary>
    /// Set in Awake, so if more than one instance exists, the last one to wake is the one
    /// referenced.
    /// </summary>
    public static LevelAIPlayer Instance;

    public LevelCamera attachedCamera;
    /// <summary>
    /// Set to 1 when the AI serves and to 0 when the player serves, then raised by one on each
    /// HitBall. On hard difficulty, the wide x aim and the deep z aim only unlock once this is
    /// above 6.
    /// </summary>
    public int returnCounter = 0;
    public BoxCollider boxCollider;
    public Transform ballPrediction;
    public RacketStickerView stickerView;
    public GameObject[] rackets;
    public DragDetectorLevel dragDetector;
    /// <summary>
    /// The two clamps bound the x range of serve targets, return targets and bat movement, and they
    /// also set the racket's tilt. serviceTargetPosition gives the y and z of serves, and
    /// ballTargetPosition gives the y of returns.
    /// </summary>
    public Transform leftTargetClamp, rigthTargetClamp, serviceTargetPosition, ballTargetPosition;
    /// <summary>
    /// Forward and back z limits used to choose the depth of return targets.
    /// </summary>
    public Transform backTargetLimit, forwardTargetLimit;

    /// <summary>
    /// Captured before anything moves the object. StartService teleports back to it, and its z is
    /// the resting depth.
    /// </summary>
    private Vector3 originalPosition;
    /// <summary>
    /// The depth that MoveBatVertical eases toward every frame. Player hits move it relative to
    /// ballPrediction, and AI hits and player serves put it back to originalPosition.z.
    /// </summary>
    private float aiPositionZ;
    private float lastShotSpeed = 0;
    /// <summary>
    /// Written on every serve and return. Unlike lastShotSpeed, it can be read from outside the
    /// class.
    /// </summary>
    internal float lastShotLob = 0;

    private void Awake()
    {
        Instance = this;
        originalPosition = this.transform.position;
        aiPositionZ = originalPosition.z;
    }

    private void OnEnable()
    {
        // A new racket and sticker are chosen each time the object is enabled, before the event
        // subscriptions are made.
        SetRandomRacket();

        LevelManager.onServiceStartedPre += LevelManager_onServiceStartedPre;
        LevelManager.onServiceStarted += LevelManager_onServiceStarted;
        LevelManager.onLevelBallHitByRacket += LevelManager_onLevelBallHitByRacket;


    }

    private void OnDisable()
    {

        // Removes exactly the handlers added in OnEnable, so a disabled AI stops reacting to
        // service and hit events.
        LevelManager.onServiceStartedPre -= LevelManager_onServiceStartedPre;
        LevelManager.onServiceStarted -= LevelManager_onServiceStarted;
        LevelManager.onLevelBallHitByRacket -= LevelManager_onLevelBallHitByRacket;
    }

    private void Update()
    {
        // This distance check is a fallback to the trigger and runs on the AI's turn outside the
        // service phase. It sits before the level-over return, but CheckForBallHit makes its own
        // level-over check.
        if (!LevelManager.Instance.isPlayerTurn && !LevelManager.Instance.isServiceStarted)
        {
            CheckForBallHit();
        }

        // Once the level is over, all movement stops here.
        if (LevelManager.Instance.isLevelOver)
            return;

        if (LevelManager.Instance.isGameRunning)
            MoveWithBall();

        // Runs even while isGameRunning is false, so height and depth keep easing during the walk
        // to the service point.
        MoveBatVertical();

    }

    private void OnTriggerStay(Collider col)
    {
        if (!LevelManager.Instance.isGameRunning || LevelManager.Instance.isLevelOver)
            return;

        // While a service is in progress, ball contact always goes to HitService. If the player is
        // serving, HitService returns at once, so touching the ball then does nothing.
        if (LevelManager.Instance.isServiceStarted && col.transform.CompareTag("TableTennisBall"))
        {
            HitService();
        }
        else if (col.transform.CompareTag("TableTennisBall") && !LevelManager.Instance.isPlayerTurn)
        {
            HitBall();
        }
    }

    public override void StartService()
    {
        base.StartService();

        attachedCamera.isShakeEnable = false;
        LevelManager.Instance.SetGameSpeed(1.0f);

        LevelManager.Instance.isServiceStarted = true;
        LevelManager.Instance.isServiceOver = false;

        // The ball is made kinematic so that MoveToServicePoint can carry it by setting its
        // position directly.
        LevelBall.Instance.rBody.isKinematic = true;

        returnCounter = 1;

        // Holding isGameRunning false blocks MoveWithBall, OnTriggerStay and CheckForBallHit until
        // the coroutine reaches the service point.
        LevelManager.Instance.isGameRunning = false;
        LevelManager.Instance.isPlayerTurn = false;
        transform.position = originalPosition;

        var movePos = transform.position;
        // Adds a random offset of up to 3 either side, kept 0.2 inside the clamps. For example,
        // with clamps at -3 and 3 and a start x of 0, an offset of 2.9 gives 2.9, which is clamped
        // to 2.8.
        movePos.x = Mathf.Clamp(movePos.x + Random.Range(-3.0f, 3.0f), leftTargetClamp.position.x + 0.2f, rigthTargetClamp.position.x - 0.2f);

        StartCoroutine(MoveToServicePoint(1.0f, movePos));
    }

    void ResetColliders()
    {
        // The same size that LevelManager_onServiceStartedPre sets, restored after each AI hit and
        // after each player return.
        boxCollider.size = new Vector3(2.5f, 1.69f, 2.25f);
    }

    void ResetPosition()
    {
        aiPositionZ = originalPosition.z;
    }

    void OnLevelPlayerHits()
    {
        // Only acts after the service phase. It uses whatever z ballPrediction holds when the
        // event arrives and stands 1 unit beyond it, or 3 units beyond it while the player's
        // superSpin is active.
        if (LevelManager.Instance.isServiceOver)
        {
            if (!LevelPlayer.Instance.superSpin.isActive)
                aiPositionZ = ballPrediction.position.z + 1.0f;
            else
                aiPositionZ = ballPrediction.position.z + 3.0f;
        }
    }

    void SetRandomRacket()
    {
        // The integer overload excludes the maximum, so the index is 0, 1 or 2. It must be valid
        // for both rackets and batsData.bats.
        int racketIndex = Random.Range(0, 3);

        ActiveRacket(racketIndex);

    }

    void ActiveRacket(int racketIndex)
    {
        int noOfStickers = DataManager.instance.batsData.bats[racketIndex].stickers.Length;

        // The sticker index falls in [0, noOfStickers), so the chosen bat needs at least one
        // sticker for GetTexture to index it.
        int sIndex = Random.Range(0, noOfStickers);

        // Only the chosen racket is left active and given the sticker texture. Every other racket
        // is hidden.
        for (int i = 0; i < rackets.Length; i++)
        {
            if (racketIndex == i)
            {
                rackets[i].SetActive(true);
                rackets[i].GetComponent<Renderer>().material.mainTexture = GetTexture(racketIndex, sIndex);
            }
            else
                rackets[i].SetActive(false);
        }
    }

    Texture GetTexture(int racketIndex, int sIndex)
    {
        return DataManager.instance.batsData.bats[racketIndex].stickers[sIndex].texture;
    }

    void HitService()
    {
        if (LevelManager.Instance.serviceTurn != LevelPlayerType.AI || !LevelManager.Instance.isGameRunning || LevelManager.Instance.isLevelOver)
            return;

        LevelBall.Instance.DisablePowerShotParticle();
        LevelBall.Instance.trail.enabled = true;

        // Resets the counter that HitBall and IsValidHit later read, so bounce counting starts
        // fresh from the serve.
        LevelBall.Instance.collisionCounter = 0;

        LevelBall.Instance.isTriggerNet = false;

        // The ball was kinematic while carried, and a kinematic body does not move by velocity, so
        // it has to become dynamic before its velocity is set.
        if (LevelBall.Instance.rBody.isKinematic) {
            LevelBall.Instance.rBody.isKinematic = false;
        }

        var targetPos = serviceTargetPosition.position;
        targetPos.x = transform.position.x;
        float rightDot = GameManager.instance.GetDotValue(GameManager.instance.initPositionAI, transform, Vector3.right);
        // A positive dot value moves the target left by up to 0.5, and any other value moves it
        // right. Either way, the result stays 0.5 inside the clamps. For example, with x at 2.8,
        // rightDot above 0, an offset of 0.3 and clamps of -3 and 3, x becomes 2.5.
        if (rightDot > 0)
        {
            targetPos.x = Mathf.Clamp(targetPos.x - Random.Range(0f, 0.5f), leftTargetClamp.position.x + 0.5f, rigthTargetClamp.position.x - 0.5f);
        }
        else
        {
            targetPos.x = Mathf.Clamp(targetPos.x + Random.Range(0f, 0.5f), leftTargetClamp.position.x + 0.5f, rigthTargetClamp.position.x - 0.5f);
        }


        // Serves use a narrow speed band and a fixed lob, unlike returns, which derive both values
        // from the target.
        lastShotSpeed = Random.Range(0.1f, 0.12f);
        lastShotLob = 1.0f;
        ballPrediction.position = targetPos;
        Vector3 velocity = GetVelocity(LevelBall.Instance.transform.position, ballPrediction.position, lastShotLob, lastShotSpeed);

        LevelBall.Instance.rBody.velocity = velocity;

        // Handing the turn to the player and ending the service phase makes OnTriggerStay route
        // later contacts away from HitService.
        LevelManager.Instance.isPlayerTurn = true;
        LevelManager.Instance.isServiceStarted = false;
        LevelManager.RaiseOnLevelBallHitByRacket(LevelPlayerType.AI, BallRacketHitType.SERVICE);
    }

    protected void CheckForBallHit()
    {
        if (LevelManager.Instance.isLevelOver || !LevelManager.Instance.isGameRunning)
            return;

        // Hits when the ball is within 0.35 units and the dot value along forward is positive,
        // even if the trigger does not fire.
        if (Vector3.Distance(this.transform.position, LevelBall.Instance.transform.position) < 0.35f)
        {
            if (GameManager.instance.GetDotValue(transform, LevelBall.Instance.transform, Vector3.forward) > 0)
                HitBall();
        }
    }

    void HitBall()
    {
        // A ball whose collision counter is still 0 is hit only when the integer roll from 0 to 49
        // gives 0. Otherwise the call returns, and the next frame or trigger call rolls again.
        if (!canHitBall()
            || (LevelBall.Instance.collisionCounter == 0 && Random.Range(0, 50) != 0)) //answer from table
            return;

        ResetColliders();

        attachedCamera.isShakeEnable = false;
        LevelManager.Instance.SetGameSpeed(1.0f);

        // Must run before isPlayerTurn is set and collisionCounter is reset below, because
        // IsValidHit reads both.
        bool isValidReturn = IsValidHit();
       
        LevelBall.Instance.DisablePowerShotParticle();

        LevelBall.Instance.collisionCounter = 0;

        // The first AI return after a serve ends the service phase, and from then on IsValidHit
        // uses the one-collision rule.
        if (!LevelManager.Instance.isServiceOver)
            LevelManager.Instance.isServiceOver = true;

        if (LevelBall.Instance.rBody.isKinematic)
            LevelBall.Instance.rBody.isKinematic = false;

        StartCoroutine(WaitForCollisionEnable());

        returnCounter++;

        LevelManager.Instance.isPlayerTurn = true;

        // The speed depends on the target's z distance, and the lob depends on both the target and
        // that speed, so this order matters.
        var targetPosition = GetTargetPosition();

        lastShotSpeed = GetSpeedTime(targetPosition);

        lastShotLob = GetAILob(lastShotSpeed, targetPosition);

        ballPrediction.position = targetPosition;
        Vector3 velocity = GetVelocity(LevelBall.Instance.transform.position, targetPosition, lastShotLob, lastShotSpeed);

        LevelBall.Instance.rBody.velocity = velocity;

        ApplyShotParticles(targetPosition);

        // After the hit, the AI drifts back to its resting depth until the player's next hit moves
        // it again.
        aiPositionZ = originalPosition.z;
        
        SoundManager.instance.PlayBatHitSoundLevel();

        CommonTaskAfterHit();

        // On a fault, IsValidHit has already raised the service-over event for the player, so no
        // return event is sent.
        if(isValidReturn)
            LevelManager.RaiseOnLevelBallHitByRacket(LevelPlayerType.AI, BallRacketHitType.RETURN);
    }

    Vector3 GetTargetPosition()
    {
        var targetPos = ballTargetPosition.position;
        targetPos.x = GetXFactorForPosition();
        targetPos.z = GetZFactorForPosition();
        return targetPos;
    }

    float GetXFactorForPosition()
    {
        float xPos = 0;

        // On easy, x is spread 0.3 beyond each clamp. After a swirl shot, there is a 50% chance of
        // an extra push away from x = 0. The integer overloads give -3 or -2 on the negative side
        // and 1 or 2 on the positive side. The swirl flag is cleared only when the push happens.
        if (LevelManager.Instance.difficultyLevel == DifficultyLevel.EASY)
        {
            xPos = Random.Range(leftTargetClamp.position.x - 0.3f, rigthTargetClamp.position.x + 0.3f);

            if (LevelManager.Instance.lastBallHitType == BallHitType.SWIRL ||
                LevelManager.Instance.lastBallHitType == BallHitType.FASTSWIRL)
            {
                int sideChance = Random.Range(0, 2);
                if (sideChance == 0)
                {
                    xPos += xPos < 0 ? Random.Range(-3, -1) : Random.Range(1, 3);
                    LevelManager.Instance.lastBallHitType = BallHitType.NONE;
                }
            }
        }
        else if (LevelManager.Instance.difficultyLevel == DifficultyLevel.MEDIUM)
        {
            // On medium, x is spread 0.15 beyond each clamp. The integer ranges give a push of
            // exactly -2 or exactly 1.
            xPos = Random.Range(leftTargetClamp.position.x - 0.15f, rigthTargetClamp.position.x + 0.15f);
            if (LevelManager.Instance.lastBallHitType == BallHitType.SWIRL ||
                LevelManager.Instance.lastBallHitType == BallHitType.FASTSWIRL)
            {
                int sideChance = Random.Range(0, 2);
                if (sideChance == 0)
                {
                    xPos += xPos < 0 ? Random.Range(-2, -1) : Random.Range(1, 2);
                    LevelManager.Instance.lastBallHitType = BallHitType.NONE;
                }
            }
        }
        else
        {
            // Distance from the ball to each clamp. The larger one marks the side away from the
            // ball, and both aims below choose that side.
            float ballToLeftClamp = Mathf.Abs(LevelBall.Instance.transform.position.x - leftTargetClamp.position.x);
            float ballToRightClamp = Mathf.Abs(LevelBall.Instance.transform.position.x - rigthTargetClamp.position.x);
            int tricky = Random.Range(0, 5);
            // The wide aim only becomes possible after more than six returns in the rally, with a
            // 1 in 5 chance. It aims 3.25 to 8 in from the clamp farther from the ball.
            if (tricky == 0 && returnCounter > 6)
            {
                if (ballToLeftClamp > ballToRightClamp)
                    xPos = Random.Range(leftTargetClamp.position.x + 3.25f, leftTargetClamp.position.x + 8f);
                else
                    xPos = Random.Range(rigthTargetClamp.position.x - 8f, rigthTargetClamp.position.x - 3.25f);
            }
            else if (Random.Range(0, 3) != 0)
            {
                if (ballToLeftClamp > ballToRightClamp)
                    xPos = Random.Range(leftTargetClamp.position.x, leftTargetClamp.position.x + 3.5f);
                else
                    xPos = Random.Range(rigthTargetClamp.position.x - 3.5f, rigthTargetClamp.position.x);
            }
            else
            {
                xPos = Random.Range(leftTargetClamp.position.x, rigthTargetClamp.position.x);
            }

            if (LevelManager.Instance.lastBallHitType == BallHitType.SWIRL ||
                LevelManager.Instance.lastBallHitType == BallHitType.FASTSWIRL)
            {
                int sideChance = Random.Range(0, 2);
                if (sideChance == 0)
                {
                    // On hard, the swirl push uses float ranges, so it is between 0 and 1.5 away
                    // from x = 0.
                    xPos += xPos < 0 ? Random.Range(-1.5f, 0) : Random.Range(0, 1.5f);
                    LevelManager.Instance.lastBallHitType = BallHitType.NONE;
                }
            }
        }

        return xPos;
    }

    float GetZFactorForPosition()
    {
        float zPos = 0;

        if (LevelManager.Instance.difficultyLevel == DifficultyLevel.EASY)
        {
            // On easy, there is a 2 in 3 chance of a range starting 0.3 before the forward limit,
            // and otherwise the range stops 0.1 short of the back limit.
            int rndChance = Random.Range(0, 3);
            if(rndChance != 0)
                zPos = Random.Range(forwardTargetLimit.position.z - 0.3f, backTargetLimit.position.z);
            else                
                zPos = Random.Range(forwardTargetLimit.position.z, backTargetLimit.position.z - 0.1f);
        }
        else if (LevelManager.Instance.difficultyLevel == DifficultyLevel.MEDIUM)
        {
            int rndChance = Random.Range(0, 2);
            // On medium, the two ranges are equally likely: one starts 0.15 before the forward
            // limit, and the other ends 0.2 short of the back limit.
            if (rndChance == 0)
                zPos = Random.Range(forwardTargetLimit.position.z - 0.15f, backTargetLimit.position.z);
            else
                zPos = Random.Range(forwardTargetLimit.position.z, backTargetLimit.position.z - 0.2f);
        }
        else
        {
            //NOTE: Hard
            int tricky = Random.Range(0, 10);
            // A 1 in 10 roll, once more than six returns have been made, lets the target go up to
            // 0.5 past the back limit.
            if (tricky == 0 && returnCounter > 6)
            {
                zPos = Random.Range(forwardTargetLimit.position.z, backTargetLimit.position.z + 0.5f);
            }
            else
            {
                zPos = Random.Range(forwardTargetLimit.position.z, backTargetLimit.position.z - 0.1f);
            }
        }

        return zPos;
    }


    float GetSpeedTime(Vector3 targetPos)
    {
        float speed = GetSpeedFactor(targetPos);
        // Mathf.Lerp clamps t to [0, 1], so an incoming speed of 35 or more adds the full 0.25,
        // and a ball height of 0.7 or more adds the full 0.15.
        speed += Mathf.Lerp(0f, 0.25f, LevelBall.Instance.rBody.velocity.magnitude / 35.0f);
        speed += Mathf.Lerp(0f, 0.15f, LevelBall.Instance.transform.position.y / 0.7f);
        // Worked example on hard: a z distance of 7.5 gives 0.215, a ball speed of 17.5 adds 0.125
        // and a height of 0.35 adds 0.075. The total of 0.415 is within [0.385, 1.5].
        speed = Mathf.Clamp(speed, 0.385f, 1.5f);
        return speed;
    }

    float GetSpeedFactor(Vector3 targetPos)
    {
        float speed = 0;

        // Only the z gap between the ball and the target is used, and from 15 units onward it
        // counts fully.
        float ballToBatDist = Mathf.Abs(LevelBall.Instance.transform.position.z - targetPos.z);
        // The factor falls as the target gets farther away. On easy, there is a 2 in 3 chance of
        // the higher band.
        if (LevelManager.Instance.difficultyLevel == DifficultyLevel.EASY)
        {
            int rndChance = Random.Range(0, 3);
            if(rndChance != 0)
                speed = Mathf.Lerp(0.8f, 0.25f, ballToBatDist / 15.0f);
            else
                speed = Mathf.Lerp(0.4f, 0.2f, ballToBatDist / 15.0f);
        }
        else if (LevelManager.Instance.difficultyLevel == DifficultyLevel.MEDIUM)
        {
            int rndChance = Random.Range(0, 2);
            if (rndChance == 0)
                speed = Mathf.Lerp(0.65f, 0.15f, ballToBatDist / 15.0f);
            else
                speed = Mathf.Lerp(0.5f, 0.1f, ballToBatDist / 15.0f);
        }
        else
        {
            // Hard uses the lowest band, from 0.35 down to 0.08.
            speed = Mathf.Lerp(0.35f, 0.08f, ballToBatDist / 15.0f);
        }
        return speed;
    }

    float GetAILob(float speed, Vector3 targetPos)
    {
        float ballToBatDist = Mathf.Abs(LevelBall.Instance.transform.position.z - targetPos.z);
        float ballToNetHeight = Mathf.Abs(dragDetector.dummyNet.position.y - LevelBall.Instance.transform.position.y);

        // The lob is higher when the ball is level with the net and for short gaps, and lower for
        // faster shots. Worked example: a net gap of 1.25 gives 1.675, a z distance of 7.5 adds
        // 0.825 and a speed of 0.415 subtracts 0.6225, for 1.8775, which is inside the clamp.
        float lob = Mathf.Lerp(2.35f, 1f, ballToNetHeight / 2.5f);
        lob += Mathf.Lerp(1.6f, 0.05f, ballToBatDist / 15.0f);
        lob -= Mathf.Lerp(0f, 1.5f, speed / 1.0f);

        return Mathf.Clamp(lob, 0.0f, 2.25f);
    }

    void ApplyShotParticles(Vector3 targetPos)
    {
    }

    bool IsValidHit()
    {
        bool isValidHit = true;
            // From HitBall this block always runs, because canHitBall has already required that
            // isPlayerTurn is false.
            if (!LevelManager.Instance.isPlayerTurn)
            {
                // During the service phase, the ball needs a collision counter of at least 2
                // before the AI may hit it. After the service phase, it needs at least 1.
                // Otherwise a service-over event is raised for the player.
                if (!LevelManager.Instance.isServiceOver && LevelBall.Instance.collisionCounter < 2)
                {
                    LevelManager.RaiseOnServiceOver(LevelPlayerType.PLAYER);
                    isValidHit = false;
                }
                else if (LevelManager.Instance.isServiceOver && LevelBall.Instance.collisionCounter < 1)
                {
                    LevelManager.RaiseOnServiceOver(LevelPlayerType.PLAYER);
                    isValidHit = false;
                }
            }

        // The fault message is not shown once the level is over.
        if (!isValidHit && !LevelManager.Instance.isLevelOver)
            GuiManager.instance.gamePlayLevelView.ShowInstruction("Fault, Don't hit the ball directly");

        return isValidHit;
    }

    bool canHitBall()
    {
        if (LevelManager.Instance.isPlayerTurn || !LevelManager.Instance.isGameRunning || LevelManager.Instance.isLevelOver)
            return false;

        return true;
    }

    void MoveWithBall()
    {
        // The ball's screen x is passed on, but the tilt is computed from the AI's own x.
        float scrPos = dragDetector.mainCamera.GetComponent<Camera>().WorldToScreenPoint(LevelBall.Instance.transform.position).x;
        RotateRacket(scrPos);
        MovePosition(GetBatMovementSpeed());
    }

    float GetBatMovementSpeed()
    {
        // The default matches the hard range and covers any difficulty value not listed.
        float speed = Random.Range(3.5f, 15f);
        if (LevelManager.Instance.difficultyLevel == DifficultyLevel.EASY)
        {
            speed = Random.Range(2.0f, 5.0f);
        }
        else if (LevelManager.Instance.difficultyLevel == DifficultyLevel.MEDIUM)
        {
            speed = Random.Range(3.5f, 8f);
        }
        else if (LevelManager.Instance.difficultyLevel == DifficultyLevel.HARD)
        {
            // NOTE: Hard
            speed = Random.Range(3.5f, 15f);
        }
        return speed;
    }

    void RotateRacket(float ballX)
    {
        var totalWidth = (rigthTargetClamp.position.x - leftTargetClamp.position.x);
        var rightOffset = (rigthTargetClamp.position.x - transform.position.x);
        // The tilt is -10 at the right clamp and -170 at the left clamp. For example, at the
        // midpoint it is -90. Beyond the clamps, Lerp holds it at those ends.
        var rotationAngle = Mathf.Lerp(-170, -10, rightOffset / totalWidth);

        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, rotationAngle);
    }

    void MovePosition(float speed)
    {
        // The bat follows the ball in x except during the AI's own serve, while the coroutines
        // place it.
        if (!LevelManager.Instance.isServiceStarted
            || LevelManager.Instance.serviceTurn == LevelPlayerType.PLAYER)
        {
            // Lerp with a frame-scaled t gives an eased chase, so higher speeds close the gap
            // faster. The result is then kept within 5 units outside the clamps.
            float targetX = Mathf.Lerp(transform.position.x, LevelBall.Instance.transform.position.x, Time.deltaTime * speed);
            targetX = Mathf.Clamp(targetX, leftTargetClamp.position.x - 5.0f, rigthTargetClamp.position.x + 5.0f);
            transform.position = new Vector3(targetX, transform.position.y, transform.position.z);
        }
    }

    void MoveBatVertical()
    {
        var pos = transform.position;
        // When the dot value is negative, the bat follows the ball's height at rate 4. Otherwise
        // it heads toward net height plus 0.347 at rate 2.
        if(GameManager.instance.GetDotValue(LevelBall.Instance.net, LevelBall.Instance.transform, Vector3.forward) < 0)
        {
            pos.y = Mathf.Lerp(transform.position.y, LevelBall.Instance.transform.position.y, Time.deltaTime * 4);
        }
        else
        {
            pos.y = Mathf.Lerp(transform.position.y, LevelBall.Instance.net.position.y + 0.347f, Time.deltaTime * 2);
        }
        
        pos.z = Mathf.Lerp(transform.position.z, aiPositionZ, Time.deltaTime * 2);
        // The lower bound of net plus 0.55 is above the net plus 0.347 target, so in the second
        // case the bat settles at net plus 0.55.
        pos.y = Mathf.Clamp(pos.y, LevelBall.Instance.net.position.y + 0.55f, LevelBall.Instance.net.position.y + 2f);

        transform.position = pos;
    }

    IEnumerator MoveToServicePoint(float time, Vector3 targetPos)
    {
        Vector3 initBallPosition = GameManager.instance.initPositionAI.position;
        float i = 0.0f;
        float rate = 1.0f / time;
        // Lerp runs from the current position with a growing t, which eases out. When i reaches 1,
        // Lerp clamps t and the bat lands exactly on the target.
        while (i < 1.0f)
        {
            i += rate * Time.deltaTime;
            transform.position = Vector3.Lerp(transform.position, targetPos, i);
            // Carries the ball at the bat's x and at the initial serve height and depth.
            // Coroutines resume after Update, so this position overrides that frame's
            // MoveBatVertical.
            LevelBall.Instance.transform.position = new Vector3(transform.position.x, initBallPosition.y, initBallPosition.z);
            yield return 0;
        }
        // Setting this only on arrival is what allows the trigger and the bat tracking to start
        // working.
        LevelManager.Instance.isGameRunning = true;
        StartCoroutine(MoveToBall(1));
    }


    public IEnumerator MoveToBall(float time)
    {
        float i = 0.0f;
        float rate = 1.0f / time;
        while (i < 1.0f)
        {
            // Stops as soon as the serve is hit, because HitService clears isServiceStarted.
            if (!LevelManager.Instance.isServiceStarted)
                break;

            i += rate * Time.deltaTime;
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, transform.position.y, LevelBall.Instance.transform.position.z), i);
            yield return 0;
        }
    }

    IEnumerator WaitForCollisionEnable()
    {
        LevelBall.Instance.canDetectCollision = false;
        // Waits two frames' worth of time divided by gameSpeed. For example, a deltaTime of 0.016
        // at gameSpeed 1 gives 0.032 seconds. During that time, the ball ignores collisions right
        // after the hit.
        yield return new WaitForSeconds((Time.deltaTime * 2) / LevelManager.Instance.gameSpeed);
        LevelBall.Instance.canDetectCollision = true;
    }

    #region EVENTS
    private void LevelManager_onServiceStartedPre()
    {
        // Re-enables the trigger and restores its serve size before any service begins.
        boxCollider.enabled = true;
        boxCollider.size = new Vector3(2.5f, 1.69f, 2.25f);
    }

    private void LevelManager_onServiceStarted(LevelPlayerType serverPlayer)
    {

        // When the player serves, the rally count is cleared and the AI returns to its resting
        // depth.
        if (serverPlayer == LevelPlayerType.PLAYER)
        {
            returnCounter = 0;
            ResetPosition();
        }
    }

    private void LevelManager_onLevelBallHitByRacket(LevelPlayerType player, BallRacketHitType hitType)
    {
        if (player == LevelPlayerType.PLAYER)
        {
            // A player serve only repositions the AI. A player return also restores the trigger
            // size first.
            if (hitType == BallRacketHitType.SERVICE)
            {
                OnLevelPlayerHits();
            }
            else if (hitType == BallRacketHitType.RETURN)
            {
                ResetColliders();
                OnLevelPlayerHits();
            }
        }
    }
    #endregion
}

/*
 * Drives the user's racket in a level. Each frame it moves and tilts the bat to follow the ball,
 * and it turns a swipe or a trigger contact into a serve or a return by setting the ball's
 * velocity. A return runs GetSpeedTime, GetTargetPosition, GetPlayerLob and the base GetVelocity
 * in that order: the target step can raise lastShotSpeed, and the lob reads the final target. Turn
 * and service flags live on LevelManager.Instance and ball state on LevelBall.Instance. Each hit
 * clears isPlayerTurn and raises onLevelBallHitByRacket, and this class's own handler for that
 * event moves the bat back for the opponent's reply.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelPlayer : BaseLevelPlayer
{
    /// <summary>
    /// Static handle assigned in Awake; if more than one LevelPlayer wakes, the last one is kept.
    /// </summary>
    public static LevelPlayer Instance;
    public LevelCamera attachedCamera;
    public GameObject[] rackets;
    public DragDetectorLevel dragDetector;
    public Transform ballTargetPosition;
    public Transform serviceTargetPosition;
    public Transform leftTargetClamp;
    public Transform rigthTargetClamp;
    public Transform ballPrediction;
    public Transform backClamp;
    public ParticleSystem ballSmashParticles;
    /// <summary>
    /// BatConfig taken by ActiveRacket from the bat selection panel's entry at the selected bat ID.
    /// </summary>
    public BatConfig selectedRacketConf;

    /// <summary>
    /// Bat depth at wake time; movementZ goes back to it after each return and during a service.
    /// </summary>
    float originalZ;
    /// <summary>
    /// Depth the bat eases toward in MoveBatWithBall; the hit handlers and MoveBatWithBall write
    /// it.
    /// </summary>
    float movementZ;
    /// <summary>
    /// Time-like factor from GetSpeedTime; SetupHitType treats values below 0.4 as a fast hit, and
    /// GetTargetPosition may add 0.2 to it.
    /// </summary>
    internal float lastShotSpeed;
    internal float lastShotLob;
    /// <summary>
    /// Its speed, spin and control values are read on a 0 to 100 scale to shape shot speed, spin
    /// strength and aim scatter.
    /// </summary>
    internal LevelBatConfig batConfig;
    public SuperShot superSpeed;
    public SuperShot superSpin;

    void Awake()
    {
        Instance = this;
        originalZ = transform.position.z;
        movementZ = originalZ;
    }

    private void OnEnable()
    {
        dragDetector.onUserSwipe += OnUserSwipe;
        // Called on every enable so the visible racket matches the saved selection before play.
        ActiveRacket();

        // These static subscriptions are undone in OnDisable so a disabled player stops reacting
        // to level events.
        LevelManager.onServiceStarted += LevelManager_onServiceStarted;
        LevelManager.onLevelBallHitByRacket += LevelManager_onLevelBallHitByRacket;
    }



    void Update()
    {
        // The proximity hit check runs only in a rally on the player's turn; serves go through
        // OnTriggerStay or a swipe.
        if(LevelManager.Instance.isPlayerTurn)
        {
            if(LevelManager.Instance.isServiceStarted == false)
                CheckForBallHit();
        }

        MoveTargetXWithBat();

        if (canMoveVertical())
        {
            MoveBatVertical();
        }

        if (GameManager.instance.isSwipeOn)
        {
            // In swipe mode the bat tracks the ball in x and z; otherwise this loop changes only
            // its height and rotation.
            MoveBatWithBall();
        }

        RotateRacket();
    }


    void OnDisable()
    {
        dragDetector.onUserSwipe -= OnUserSwipe;

        LevelManager.onServiceStarted -= LevelManager_onServiceStarted;
        LevelManager.onLevelBallHitByRacket -= LevelManager_onLevelBallHitByRacket;
    }

    /// <summary>
    /// During a service any ball contact serves. In a rally contact returns the ball only with
    /// swipe off, because swipe mode hits through OnUserSwipe.
    /// </summary>
    void OnTriggerStay(Collider col)
    {
        if (!LevelManager.Instance.isGameRunning || LevelManager.Instance.isLevelOver)
            return;

        if (LevelManager.Instance.isServiceStarted == true)
        {
            if (col.transform.CompareTag("TableTennisBall"))
			{
                HitService();
			}
        }
        else if (col.transform.CompareTag("TableTennisBall"))
        {
            if (LevelManager.Instance.isPlayerTurn == true && GameManager.instance.isSwipeOn == false)
                HitBall();
        }
    }

    /// <summary>
    /// Puts the ball, kinematic, at the user's serve position, makes the bat see-through and gives
    /// the turn to the player.
    /// </summary>
    public override void StartService()
    {
        base.StartService();

        attachedCamera.isShakeEnable = false;

        LevelManager.Instance.SetGameSpeed(1);
        LevelManager.Instance.isGameRunning = true;
        LevelManager.Instance.isServiceStarted = true;
        LevelManager.Instance.isServiceOver = false;

        LevelBall.Instance.rBody.isKinematic = true;
        SetBatShader();

        LevelManager.Instance.isPlayerTurn = true;
        LevelBall.Instance.rBody.isKinematic = true;

        Vector3 pos = GameManager.instance.initPositionUser.position;
        LevelBall.Instance.transform.position = pos;

        if (GameManager.instance.isSwipeOn == false)
        {
            // In tap mode the ball's collider stays off until ServiceValidating sees the ball well
            // in front of the bat, so it can't be struck while placed.
            LevelBall.Instance.sphereCollider.enabled = false;
            StartCoroutine(ServiceValidating());
        }
        else
        {
            LevelBall.Instance.SetBallOriginalShader();
        }
    }

    /// <summary>
    /// Runs only with no finger on screen, then sets the bat one unit behind the serve position in
    /// z.
    /// </summary>
    void SetDefaulPosition()
    {
        if (Input.touchCount == 0)
        {
            Vector3 pos = GameManager.instance.initPositionUser.position;
            transform.position = new Vector3(pos.x, pos.y, pos.z - 1f);
        }
    }

    void OnLevelAIPlayerServiceHit()
    {
        if (LevelManager.Instance.isPlayerTurn == false)
            return;

        movementZ = originalZ;
    }

    /// <summary>
    /// The player's own hits clear isPlayerTurn before raising the event, so this guard lets only
    /// opponent hits move the bat.
    /// </summary>
    void OnLevelAIPlayerHits()
    {
        if (LevelManager.Instance.isPlayerTurn == false)
            return;

        // Stands 0.5 in front of the predicted landing point, kept between two units behind
        // originalZ and the net dummy; e.g. originalZ -10 and prediction -7 give -7.5.
        movementZ = ballPrediction.position.z - 0.5f;
        movementZ = Mathf.Clamp(movementZ, originalZ - 2f, dragDetector.dummyNet.position.z);
    }

    void MoveTargetXWithBat()
    {
        ballTargetPosition.position = new Vector3(LevelBall.Instance.transform.position.x, ballTargetPosition.position.y, ballTargetPosition.position.z);
    }

    bool canMoveVertical()
    {
        // Vertical follow is allowed only when GetDotValue for the net, the ball and world forward
        // is positive.
        if (GameManager.instance.GetDotValue(LevelBall.Instance.net, LevelBall.Instance.transform, Vector3.forward) > 0)
            return true;
        else
            return false;
    }

    void MoveBatVertical()
    {
        Vector3 pos = transform.position;
        // Easing by deltaTime times 3 closes about 5% of the height gap per frame at 60 fps; the
        // result is then held between 0.347 and 0.5 above the net.
        pos.y = Mathf.Lerp(transform.position.y, LevelBall.Instance.transform.position.y, Time.deltaTime * 3f);
        pos.y = Mathf.Clamp(pos.y, LevelBall.Instance.net.position.y + 0.347f, LevelBall.Instance.net.position.y + 0.5f);
        transform.position = pos;
    }

    void MoveBatWithBall()
    {
        Vector3 ballPos = LevelBall.Instance.transform.position;

        // Near the ball on the player's rally turn the bat keeps five units behind it, between
        // backClamp and the net dummy; during a service it returns to originalZ, and otherwise
        // movementZ is left as it was.
        if (canMoveWithBall())
        {
            movementZ = LevelBall.Instance.transform.position.z - 5f;
            movementZ = Mathf.Clamp(movementZ, backClamp.position.z, dragDetector.dummyNet.position.z);
        }
        else if (LevelManager.Instance.isServiceStarted == true)
        {
            movementZ = originalZ;
        }

        // Depth eases at 2.5 times deltaTime and x at 10, so sideways tracking is much quicker; x
        // may go up to three units past either target clamp.
        float _z = Mathf.Lerp(transform.position.z, movementZ, Time.deltaTime * 2.5f);
        float _x = Mathf.Lerp(transform.position.x, ballPos.x, Time.deltaTime * 10);
        _x = Mathf.Clamp(_x, leftTargetClamp.position.x - 3f, rigthTargetClamp.position.x + 3f);

        transform.position = new Vector3(_x,
                                            transform.position.y,
                                            _z);
    }

    bool canMoveWithBall()
    {
        float dist = Vector3.Distance(transform.position, LevelBall.Instance.transform.position);
        if (LevelManager.Instance.isPlayerTurn == true && dist < 2f && LevelManager.Instance.isServiceStarted == false)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Maps ball x to yaw and roll. With clamps at -3 and 3, ball x 0 gives yaw 0 and roll -90;
    /// ball x 3 gives yaw -17.5 and, since Lerp clamps its factor, roll -170.
    /// </summary>
    void RotateRacket()
    {
        float xRange = (rigthTargetClamp.position.x + 3f) - (leftTargetClamp.position.x - 3f);
        float rightOffset = (rigthTargetClamp.position.x + 3f) - LevelBall.Instance.transform.position.x;

        float xRangeSpin = (rigthTargetClamp.position.x - 2.5f) - (leftTargetClamp.position.x + 2.5f);
        float rightOffsetSpin = (rigthTargetClamp.position.x - 2.5f) - LevelBall.Instance.transform.position.x;

        float roll = Mathf.Lerp(-170, -10f, rightOffsetSpin / xRangeSpin);
        float yaw = Mathf.Lerp(-35, 35, rightOffset / xRange);

        transform.eulerAngles = new Vector3(transform.eulerAngles.x, yaw, roll);
    }

    public void ActiveRacket()
    {
        // Assumes rackets holds at least three entries; without DataManager data every racket is
        // hidden.
        for (int i = 0; i < 3; i++)
        {
            if (DataManager.instance && DataManager.instance.tableTennisData != null && DataManager.instance.tableTennisData.SelectedBatID == i)
            {
                rackets[i].SetActive(true);
                selectedRacketConf = GuiManager.instance.batSelectionListPanel.GetComponent<BatSelectionView>().bats[DataManager.instance.tableTennisData.SelectedBatID].GetComponent<BatConfig>();
                // Applies the sticker saved for this bat to the selection panel's racket view.
                GuiManager.instance.batSelectionListPanel.GetComponent<BatSelectionView>().batViewPanel.GetComponent<RacketStickerView>().SetTexture1(DataManager.instance.tableTennisData.BatUpgrades[i].SelectedBatStickerID,i);
            }
            else
            {
                rackets[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Only the selected racket changes. Transparent mode sets alpha 0.4; the opaque branch swaps
    /// only the shader and leaves the colour as it is.
    /// </summary>
    void SetBatShader(bool isTransparent = true)
    {
        for (int i = 0; i < 3; i++)
        {
            if (DataManager.instance && DataManager.instance.tableTennisData != null && DataManager.instance.tableTennisData.SelectedBatID == i)
            {
                rackets[i].SetActive(true);
                if (isTransparent)
                {
                    rackets[i].GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
                    Color col = rackets[i].GetComponent<Renderer>().material.color;
                    col.a = 0.4f;
                    rackets[i].GetComponent<Renderer>().material.color = col;
                }
                else
                {
                    rackets[i].GetComponent<Renderer>().material.shader = Shader.Find("TableTennis/Environment/Table");
                }
            }
        }
    }
    void CheckForBallHit()
    {
        if(LevelManager.Instance.isLevelOver == true || !LevelManager.Instance.isGameRunning)
        {
            return;
        }
        // A hit needs the ball within 0.35 units, swipe mode off, and the ball on the positive
        // side of the bat's forward as GetDotValue reports.
        if(Vector3.Distance(transform.position, LevelBall.Instance.transform.position) < 0.35f
            && GameManager.instance.isSwipeOn == false
                                        && GameManager.instance.GetDotValue(transform, LevelBall.Instance.transform, Vector3.forward) > 0)
		{
            HitBall();
		}

    }

    void HitService()
    {
        // Only the player's own serve counts, and only while the game runs.
        if (LevelManager.Instance.serviceTurn != LevelPlayerType.PLAYER || LevelManager.Instance.isGameRunning == false || LevelManager.Instance.isLevelOver == true)
            return;

        LevelBall.Instance.DisablePowerShotParticle();
        LevelBall.Instance.trail.enabled = true;
        // Clears the bounce count and net flag so the checks for the served ball start fresh.
        LevelBall.Instance.collisionCounter = 0;
        LevelBall.Instance.isTriggerNet = false;

        if (LevelBall.Instance.rBody.isKinematic == true)
		{
            LevelBall.Instance.rBody.isKinematic = false;
        }

        // The bat becomes opaque again once the serve is struck.
        SetBatShader(false);

        lastShotSpeed = GetSpeedTime();
        // Serves always use this fixed lob instead of GetPlayerLob.
        lastShotLob = 0.35f;

        Vector3 force = GetVelocity(LevelBall.Instance.transform.position, GetTargetPosition(lastShotSpeed), lastShotLob, lastShotSpeed);
        // A launch over 30 is halved, e.g. 40 becomes 20; anything at or below 30 is kept.
        if(force.magnitude > 30f)
		{
            force /= 2;
		}
        LevelBall.Instance.rBody.velocity = force;

        LevelManager.Instance.isPlayerTurn = false;
        LevelManager.Instance.isServiceStarted = false;

        LevelManager.RaiseOnLevelBallHitByRacket(LevelPlayerType.PLAYER, BallRacketHitType.SERVICE);
    }

    /// <summary>
    /// An invalid hit still launches the ball but raises no RETURN event.
    /// </summary>
    void HitBall()
    {
        if (!canHitBall()) { return; }

        attachedCamera.isShakeEnable = false;

        LevelManager.Instance.SetGameSpeed(1);
        // Must run before isServiceOver is set and collisionCounter cleared, and while
        // isPlayerTurn is still true, since IsValidHit reads all three.
        bool isValidHit = IsValidHit();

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

        // Ball collision detection is paused for a few frames so contact with the racket isn't
        // counted as a bounce.
        StartCoroutine(WaitForCollisionEnable());

        // The super-shot choice comes first because speed, target, lob and effects all read
        // superSpeed.isActive.
        CheckForSuperShot(isValidHit);

        LevelManager.Instance.isPlayerTurn = false;
        lastShotSpeed = GetSpeedTime();

        // The target is computed before the lob because it can raise lastShotSpeed and the lob
        // uses the target's depth.
        Vector3 targetPos = GetTargetPosition(lastShotSpeed);
        lastShotLob = GetPlayerLob(lastShotSpeed, targetPos);
        Vector3 force = GetVelocity(LevelBall.Instance.transform.position, targetPos, lastShotLob, lastShotSpeed);
        ApplyHitEffect(force.magnitude);

        LevelBall.Instance.rBody.velocity = force;
        SpinTheBall();

        movementZ = originalZ;

        CommonTaskAfterHit();
        SetupHitType();

        if (isValidHit)
        {
            LevelManager.RaiseOnLevelBallHitByRacket(LevelPlayerType.PLAYER, BallRacketHitType.RETURN);
        }

    }

    void CheckForSuperShot(bool isValidHit)
	{
        // Any shot still active from the previous hit is reset before choosing again; speed has
        // priority over spin.
        superSpeed.ResetIfActive();
        superSpin.ResetIfActive();

        if (!isValidHit)
        {
            return;
        }

        if (superSpeed.CanPerform())
        {
            superSpeed.isActive = true;
        }
        else if (superSpin.CanPerform())
        {
            superSpin.isActive = true;
        }
    }

    void SpinTheBall()
    {
        if (superSpin.isActive)
        {
            SpinSide spinSide = dragDetector.GetSpinSide();
            float spinFactor = 8f;
            // Spin 0 gives no spin and spin 50 gives 8 times 1.5, so 12; spin 100 gives 24.
            spinFactor *= Mathf.Lerp(0, 3f, batConfig.spin / 100f);
            LevelBall.Instance.SpinTheBall(spinSide, spinFactor, lastShotSpeed);
        }
    }

    /// <summary>
    /// Lower results mean a faster shot. Example rally: swipe 5 gives 0.7; a z gap of 5 subtracts
    /// 0.2 for 0.5; no spin depth subtracts nothing; bat speed 50 scales by 1.125, returning
    /// 0.5625.
    /// </summary>
    float GetSpeedTime()
    {
        float swipeForceFactor = dragDetector.GetSwipeSpeed();
        float speedFactor = Mathf.Lerp(1f, 0.4f, swipeForceFactor / 10f);

        if (LevelManager.Instance.isServiceStarted)
        {
            // Serve speed depends on ball height: y 4 or lower gives 0.25, y 5 gives 0.3775, y 6
            // or higher gives 0.505.
            float sDist = LevelBall.Instance.transform.position.y - 4f;
            return 0.225f + Mathf.Lerp(0.025f, 0.28f, sDist / 2f);

        }
        else if (superSpeed.isActive)
        {
            // A super speed shot always uses 0.275, ignoring swipe and bat stats.
            return 0.25f + 0.025f;
        }

        float zDist = Mathf.Abs(ballTargetPosition.position.z - LevelBall.Instance.transform.position.z);
        speedFactor -= Mathf.Lerp(0.4f, 0f, zDist / 10f);

        speedFactor -= Mathf.Lerp(0f, 0.05f, dragDetector.GetSpinDepth() / 8f);
        float factorBasedBatConfig = Mathf.Lerp(1.5f, 0.75f, batConfig.speed / 100f);
        // The clamp keeps the factor between 0.225 and 1 before the bat multiplier of 1.5 down to
        // 0.75.
        speedFactor = Mathf.Clamp(speedFactor, 0.225f, 1) * factorBasedBatConfig;

        return speedFactor;
    }

    /// <summary>
    /// Writes the chosen point to ballPrediction, which OnLevelAIPlayerHits and
    /// ApplyPowerShotEffect later read.
    /// </summary>
    Vector3 GetTargetPosition(float speed)
    {
        Vector3 targetPos = ballTargetPosition.position;

        if (LevelManager.Instance.isServiceStarted)
        {
            targetPos.z = GetServiceTargetPosition(targetPos).z;
            targetPos.x = Mathf.Clamp(LevelBall.Instance.transform.position.x + dragDetector.GetDirection().x * 0.5f, leftTargetClamp.position.x + 1f, rigthTargetClamp.position.x - 1f);
        }
        else if (superSpeed.isActive)
        {
            // Super speed aims three units deeper with a strong sideways gain, kept 0.25 inside
            // the clamps.
            targetPos.z = targetPos.z + 3f;
            targetPos.x = Mathf.Clamp(LevelBall.Instance.transform.position.x + dragDetector.GetDirection().x * 5, leftTargetClamp.position.x + 0.25f, rigthTargetClamp.position.x - 0.25f);
        }
        else
        {
            // Slower shots land deeper: speed 1 keeps the base z, 0.5 adds 2.25, 0 adds 4.5.
            targetPos.z = Mathf.Lerp(targetPos.z + 4.5f, targetPos.z, speed / 1);
            if (dragDetector.GetSpinDepth() > 5 && speed < 0.6f)
            {
                // With deep spin on a slow shot the target comes nearer, e.g. speed 0.5 pulls it
                // 1.5 back, and the stored speed rises by 0.2.
                targetPos.z -= (1 - speed / 1) * 3f;
                lastShotSpeed += 0.2f;
            }
            // The random offsets shift each clamp edge slightly; a point not strictly inside the
            // clamps is recomputed with a smaller gain and a 0.8 margin.
            targetPos.x = Mathf.Clamp(LevelBall.Instance.transform.position.x + dragDetector.GetDirection().x * 6,
                                        (leftTargetClamp.position.x - UnityEngine.Random.Range(-0.05f, 0.1f)), (rigthTargetClamp.position.x + UnityEngine.Random.Range(-0.1f, 0.05f)));
            if (!(targetPos.x > leftTargetClamp.position.x && targetPos.x < rigthTargetClamp.position.x))
            {
                targetPos.x = Mathf.Clamp(LevelBall.Instance.transform.position.x + dragDetector.GetDirection().x * 3,
                                        (leftTargetClamp.position.x - 0.8f), (rigthTargetClamp.position.x + 0.8f));
            }


            // This reads lastShotSpeed after any 0.2 increase above, not the speed argument.
            if (dragDetector.GetSpinDepth() > 5 && lastShotSpeed < 0.6f)
            {
                targetPos.x = Mathf.Clamp(LevelBall.Instance.transform.position.x + dragDetector.GetDirection().x * 3,
                                        (leftTargetClamp.position.x + 0.35f), (rigthTargetClamp.position.x - 0.35f));
            }

            // Control 80 gives an offsetRange of 2, so randomFactor never exceeds 3 and only the
            // one-in-six 0.2 offset can apply; control 0 allows up to 1 unit and the second
            // branch.
            int offsetRange = (int)Mathf.Lerp(10f, 0, (float)batConfig.control / 100f);
            int randomFactor = UnityEngine.Random.Range(0, offsetRange);
            if (UnityEngine.Random.Range(0, 6) == 0)
            {
                float offsetValue = Mathf.Lerp(1f, 0f, (float)batConfig.control / 100f);
                targetPos.x = UnityEngine.Random.Range(0, 2) == 0 ? targetPos.x + offsetValue : targetPos.x - offsetValue;
            }
            else if (randomFactor > 3 && UnityEngine.Random.Range(0, 3) == 0)
            {
                targetPos.x = UnityEngine.Random.Range(0, 2) == 0 ? targetPos.x : -targetPos.x / 2;
            }



        }

        ballPrediction.position = targetPos;
        return targetPos;
    }

    Vector3 GetServiceTargetPosition(Vector3 sTarPosition)
    {
        Vector3 posi = sTarPosition;
        posi.z = serviceTargetPosition.position.z;
        if (GameManager.instance.isSwipeOn == false)
        {
            // The serve lands at the ball's x plus half the swipe's x, kept half a unit inside the
            // clamps.
            posi.x = Mathf.Clamp(LevelBall.Instance.transform.position.x + dragDetector.GetDirection().x / 2f, leftTargetClamp.position.x + 0.5f, rigthTargetClamp.position.x - 0.5f);
        }
        else
        {
            posi.x = Mathf.Clamp(LevelBall.Instance.transform.position.x + dragDetector.GetDirection().x / 2f, leftTargetClamp.position.x + 0.5f, rigthTargetClamp.position.x - 0.5f);
        }
        return posi;
    }

    /// <summary>
    /// Example: ball one unit from the net in height, eight from the target in depth, speed 0.5
    /// gives 1.735 plus 0.25 minus 0.875, so about 1.11.
    /// </summary>
    float GetPlayerLob(float speed, Vector3 targetPos)
    {
        float yDistance = Mathf.Abs(dragDetector.dummyNet.position.y - LevelBall.Instance.transform.position.y);
        float zDistance = Mathf.Abs(LevelBall.Instance.transform.position.z - targetPos.z);
        if (superSpeed.isActive)
        {
            // A super speed lob is 1.5 plus up to 1 when the ball is near net height.
            return 1.5f + Mathf.Lerp(1f, 0f, yDistance / 3f);
        }
        else
        {
            float factLob = Mathf.Lerp(2.225f, 1f, yDistance / 2.5f);
            factLob += Mathf.Lerp(0f, 0.5f, zDistance / 16f);
            factLob -= Mathf.Lerp(1.1f, 0.65f, speed / 1);
            return factLob;
        }
    }

    void ApplyHitEffect(float speed)
    {
        // A launch magnitude above 15 counts as a power shot for particles and sound.
        if (speed > 15f)
        {
            LevelBall.Instance.EnablePowerShotParticle();
            if (superSpeed.isActive)
            {
                SoundManager.instance.PlayMotionPowerShotHitLevel();
            }
            else
            {
                SoundManager.instance.PlayPowerShotHitLevel();
            }
        }
        else
        {
            SoundManager.instance.PlayBatHitSoundLevel();
        }

        if (superSpeed.isActive)
        {
            StartCoroutine(ApplyPowerShotEffect());
        }
    }

    void SetupHitType()
    {
        // Checked in order: a speed below 0.4 is fast, else a lob above 1.5 with speed above 0.5
        // is defensive, else simple.
        if (lastShotSpeed < 0.4f)
        {
            PlaySmashSparksParticles();
            LevelManager.Instance.lastBallHitType = BallHitType.FAST;
        }
        else if (lastShotLob > 1.5f && lastShotSpeed > 0.5f)
        {
            LevelManager.Instance.lastBallHitType = BallHitType.DEFENCIVE;
        }
        else
        {
            LevelManager.Instance.lastBallHitType = BallHitType.SIMPLE;
        }
    }

    bool IsValidHit()
    {
        bool isValidHit = true;

        // Before the service is over the ball must have bounced at least twice, afterwards once;
        // failing either awards the point to the level's opponent type.
        if (LevelManager.Instance.isPlayerTurn == true)
        {
            if (LevelManager.Instance.isServiceOver == false && LevelBall.Instance.collisionCounter < 2)
            {
                LevelManager.RaiseOnServiceOver(LevelManager.Instance.currentLevel.levelSO.opponenetPlayerType);
                isValidHit = false;
            }
            else if (LevelManager.Instance.isServiceOver == true && LevelBall.Instance.collisionCounter < 1)
            {
                LevelManager.RaiseOnServiceOver(LevelManager.Instance.currentLevel.levelSO.opponenetPlayerType);
                isValidHit = false;
            }

        }

        if (isValidHit == false && !LevelManager.Instance.isLevelOver)
        {
            GuiManager.instance.gamePlayLevelView.ShowInstruction("Fault, Don't hit the ball directly");
        }

        return isValidHit;
    }

    void PlaySmashSparksParticles()
    {
        if (GameManager.instance.isSpecialEffectsOn)
        {
            ballSmashParticles.transform.position = transform.position;
            ballSmashParticles.Play();
        }
    }

    protected bool canHitBall()
    {
        if (LevelManager.Instance.isPlayerTurn == false ||
            LevelManager.Instance.isGameRunning == false
            || LevelManager.Instance.isLevelOver == true)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Each frame the ball must be ahead of the bat (dot above 0.5) and more than 1.15 units away
    /// before its collider is turned back on.
    /// </summary>
    IEnumerator ServiceValidating()
    {
        LevelBall.Instance.SetBallTransparentShader();
        while (true)
        {
            Vector3 fwd = transform.TransformDirection(Vector3.forward);
            Vector3 toOther = LevelBall.Instance.transform.position - transform.position;

            float dotV = Vector3.Dot(fwd, toOther);
            float dist = Vector3.Distance(LevelBall.Instance.transform.position, transform.position);

            if (dotV > 0.5f && dist > 1.15f)
            {
                LevelBall.Instance.sphereCollider.enabled = true;
                break;
            }

            yield return 0;
        }
        LevelBall.Instance.SetBallOriginalShader();
    }

    IEnumerator WaitForCollisionEnable()
    {
        LevelBall.Instance.canDetectCollision = false;
        // Waits about two frames scaled by game speed; at speed 1 and 60 fps this is about 0.033
        // seconds.
        yield return new WaitForSeconds(Time.deltaTime * (2 / LevelManager.Instance.gameSpeed));
        LevelBall.Instance.canDetectCollision = true;
    }

    protected IEnumerator ApplyPowerShotEffect()
    {
        // The level timer is paused and play slowed to a quarter speed for the shot.
        LevelManager.Instance.currentLevel.PauseTimer(true);
        LevelManager.Instance.SetGameSpeed(0.25f);
        float dist = Mathf.Abs(LevelBall.Instance.transform.position.y - ballPrediction.position.y);
        while (Time.timeScale < LevelManager.Instance.gameSpeed && superSpeed.isActive == true && !LevelManager.Instance.isLevelOver)
        {
            float cDist = Mathf.Abs(LevelBall.Instance.transform.position.y - ballPrediction.position.y);
            // Speed rises from 0.25 toward 1 as the ball's height nears the predicted point's; the
            // loop ends once Time.timeScale reaches gameSpeed, the super shot ends or the level is
            // over.
            LevelManager.Instance.SetGameSpeed(Mathf.Lerp(1, 0.25f, cDist / dist));
            yield return 0;
        }
        LevelManager.Instance.SetGameSpeed(1);
        LevelManager.Instance.currentLevel.PauseTimer(false);
    }

    void OnUserSwipe()
    {
        // A swipe counts only on the player's turn with the ball within three units of the bat.
        if (LevelManager.Instance.isPlayerTurn == false || Vector3.Distance(LevelBall.Instance.transform.position, transform.position) > 3f)
            return;

        if (LevelManager.Instance.isServiceStarted == true)
        {
            HitService();
        }
        else
        {
            HitBall();
        }
    }

    private void LevelManager_onServiceStarted(LevelPlayerType serverPlayer)
    {
        SetDefaulPosition();
    }

    /// <summary>
    /// Any service hit resets the bat's depth; any other hit sends it toward the predicted landing
    /// point.
    /// </summary>
    private void LevelManager_onLevelBallHitByRacket(LevelPlayerType player, BallRacketHitType hitType)
    {
        if (hitType == BallRacketHitType.SERVICE)
        {
            OnLevelAIPlayerServiceHit();
        }
        else
        {
            OnLevelAIPlayerHits();
        }
    }
}

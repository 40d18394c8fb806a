/*
 * Base paddle behaviour shared by the human player and the AI. It decides when the paddle strikes
 * the ball: through OnTriggerStay while the ball is inside its collider, or through
 * CheckForBallHit, a per-frame distance check that is used only outside practice, HTOH and
 * multiplayer modes. All rally state lives in the GameManager, ScoreControler and TableTennisBall
 * singletons; HitService and HitBall are virtual entry points that reset this state, and HitBall
 * judges faults before it clears the bounce counter. GetVelocity and GetTrajectoryPoint use the
 * same fixed-step ballistic formula, so a launch velocity computed for ballPrediction lands there
 * under the physics engine.
 */
using UnityEngine;

public class TennisPlayers : MonoBehaviour
{
    [SerializeField]
    public MainCamera attachedCamera;
    public Player player;


    public Transform leftTargetClamp;
    public Transform rigthTargetClamp;

    public Transform ballTargetPosition;

    public Transform serviceTargetPosition;

    public Transform ballPrediction;

    public GameObject ballHitParticle;
    public ParticleSystem ballSmashParticles;

    public bool isPowerShotActived;

    public DragDetector dragDetector;

    [HideInInspector]
    internal float lastShotSpeed;
    [HideInInspector]
    internal float lastShotLob;

    protected bool canCorrectTarget;

    internal bool isBallSpinning;
    protected SpinSide spinSide;
    protected float spinDepth;
    internal bool canSendHit;
    internal Transform thisTransform;

    //**********/////Monobehaviour methods///////************

    protected virtual void Awake()
    {
        thisTransform = transform;
    }

    protected virtual void OnTriggerStay(Collider col)
    {
        // && binds tighter than ||, so the early exit covers three cases: the game is not running,
        // the game is over, or an AI paddle in practice mode after the service.
        if (!GameManager.instance.isGameRunning || GameManager.instance.isGameOver || GameManager.instance.matchMode == MatchMode.PRACTICE && GameManager.instance.isServiceOver && thisTransform.CompareTag("AI"))
            return;

        // Checked first: during a service any paddle touching the ball runs HitService, whatever
        // the turn.
        if (GameManager.instance.isServiceStarted && col.transform.CompareTag("TableTennisBall"))
        {
            HitService();
        }
        else if (thisTransform.CompareTag("AI") && col.transform.CompareTag("TableTennisBall") && !GameManager.instance.isPlayerTurn)
        {
            HitBall();
        }
        else if (thisTransform.CompareTag("Player") && col.transform.CompareTag("TableTennisBall") && GameManager.instance.isPlayerTurn && !GameManager.instance.isSwipeOn)
        {
            HitBall();
        }
    }

    protected virtual void FixedUpdate()
    {

    }

    protected virtual void Update()
    {
        // Distance-based hit detection runs only while no service is in progress, using the side
        // whose turn it is.
        if (GameManager.instance.isPlayerTurn && !GameManager.instance.isServiceStarted)
        {
            CheckForBallHit(HitTurn.PLAYER);
        }
        else if (!GameManager.instance.isPlayerTurn && !GameManager.instance.isServiceStarted)
        {
            CheckForBallHit(HitTurn.AI);
        }

        MoveProjector();
    }

    //*******Public & Internal public methods**********//

    internal Transform GetTransform()
    {
        return thisTransform;
    }

    internal Vector3 GetTransformPosition()
    {
        return thisTransform.position;
    }

    public virtual void StartService()
    {
        if (attachedCamera != null)
        {
            attachedCamera.isShakeEnable = false;
        }
        isPowerShotActived = false;

        GameManager.instance.SetGameSpeed(1f);


        GameManager.instance.isGameRunning = true;
        GameManager.instance.isServiceStarted = true;
        GameManager.instance.isServiceOver = false;
        // The ball is held kinematic until HitService or HitBall releases it.
        TableTennisBall.instance.GetComponent<Rigidbody>().isKinematic = true;
    }

    protected virtual void HitBall()
    {
        if(TableTennisAI.instance != null)
        {
            TableTennisAI.instance.ResetColliders();
        }

        if (attachedCamera != null)
        {
            attachedCamera.isShakeEnable = false;
        }

        isPowerShotActived = false;
        GameManager.instance.SetGameSpeed(1f);

        if (GameManager.instance.matchMode != MatchMode.MULTIPLAYER)
            IsValidHit();

        TableTennisBall.instance.DisablePowerShotParticle();
        ScoreControler.instance.collisionCounter = 0;

        if (!GameManager.instance.isServiceOver)
            GameManager.instance.isServiceOver = true;

        if (TableTennisBall.instance.GetComponent<Rigidbody>().isKinematic)
            TableTennisBall.instance.GetComponent<Rigidbody>().isKinematic = false;

        isBallSpinning = false;
        // Table-collision scoring pauses briefly so that the ball's contact at the moment of the
        // hit is not counted as a bounce.
        StartCoroutine(WaitForCollisionEnable());
    }

    //*********  Protected  methods  ***********//

    protected System.Collections.IEnumerator ApplyPowerShotEffect()
    {
        float dist = 0;

        // The reference distance is vertical on the AI's turn and along z on the player's turn;
        // cDist below is measured on the same axis.
        if (!GameManager.instance.isPlayerTurn)
            dist = Mathf.Abs(TableTennisBall.instance.GetTransform().position.y - ballPrediction.position.y);
        else
            dist = Mathf.Abs(TableTennisBall.instance.GetTransform().position.z - ballPrediction.position.z);
        while (Time.timeScale < GameManager.instance.gameSpeed && isPowerShotActived)
        {
            float cDist = 0f;
            if (!GameManager.instance.isPlayerTurn)
                cDist = Mathf.Abs(TableTennisBall.instance.GetTransform().position.y - ballPrediction.position.y);
            else
            {
                cDist = Mathf.Abs(TableTennisBall.instance.GetTransform().position.z - ballPrediction.position.z);
                // On the player's turn, once the ball's z drops below the net's z, the slow motion
                // ends and speed is set to 1.5.
                if (TableTennisBall.instance.net.position.z > TableTennisBall.instance.GetTransform().position.z)
                {
                    isPowerShotActived = false;
                    GameManager.instance.SetGameSpeed(1.5f);
                    break;
                }

            }

            // Speed eases from 0.25 far from the prediction to 1 near it: at the start cDist
            // equals dist, giving 0.25, and halfway gives 0.625.
            GameManager.instance.SetGameSpeed(Mathf.Lerp(1f, 0.25f, cDist / dist));
            yield return null;
        }
    }

    protected void IsValidHit()
    {
        bool hit = true;
        // During the service, fewer than two table contacts before a return is a fault; the point
        // goes to the side that is not hitting.
        if (!GameManager.instance.isServiceOver && ScoreControler.instance.collisionCounter < 2 && GameManager.instance.isPlayerTurn)
        {
            ScoreControler.instance.UpdatePoints(HitTurn.AI);
            hit = false;
        }
        else if (!GameManager.instance.isServiceOver && ScoreControler.instance.collisionCounter < 2 && !GameManager.instance.isPlayerTurn)
        {
            ScoreControler.instance.UpdatePoints(HitTurn.PLAYER);
            hit = false;
        }
        else if (GameManager.instance.isServiceOver && ScoreControler.instance.collisionCounter < 1 && GameManager.instance.isPlayerTurn)
        {
            if (TableTennisBall.instance.transform.position.x > TableTennisPlayer.instance.leftTargetClamp.position.x - 0.2f
                && TableTennisBall.instance.transform.position.x < TableTennisPlayer.instance.rigthTargetClamp.position.x + 0.2f)
            {
                ScoreControler.instance.UpdatePoints(HitTurn.AI);
                hit = false;
            }
            else
            {
                ScoreControler.instance.UpdatePoints(HitTurn.PLAYER);
                if (!GameManager.instance.isGameOver)
                    GuiManager.instance.ShowFaultInstruction("Outside");
                
            }
        }
        else if (GameManager.instance.isServiceOver && ScoreControler.instance.collisionCounter < 1 && !GameManager.instance.isPlayerTurn)
        {
            ScoreControler.instance.UpdatePoints(HitTurn.PLAYER);
            hit = false;
        }
        if (!hit)
        {
            if(!GameManager.instance.isGameOver)
                GuiManager.instance.ShowFaultInstruction("Fault, Don't hit the ball directly");
        }
    }

    System.Collections.IEnumerator WaitForCollisionEnable()
    {
        ScoreControler.instance.canDetectCollision = false;
        // The wait is two frames' worth at the current game speed: with a deltaTime of 0.02 and a
        // gameSpeed of 0.5 it is 0.08 scaled seconds.
        yield return new WaitForSeconds(Time.deltaTime * (2f / GameManager.instance.gameSpeed));
        ScoreControler.instance.canDetectCollision = true;
    }

    System.Collections.IEnumerator WaitForTime(float time)
    {
        float i = 0;
        // i reaches 1 after about time seconds of deltaTime; progress pauses while timeScale is 0.
        float rate = (1 / time);

        while (i < 1)
        {
            if (Time.timeScale != 0)
                i += Time.deltaTime * rate;
            yield return null;
        }
    }

    protected virtual void HitService()
    {
        GameManager.instance.isBallSpinning = false;
        dragDetector.isDoubleTap = false;
        TableTennisBall.instance.DisablePowerShotParticle();
        TableTennisBall.instance.trail.enabled = true;
        ScoreControler.instance.collisionCounter = 0;
        ScoreControler.instance.isTriggerNet = false;

        if (TableTennisBall.instance.GetComponent<Rigidbody>().isKinematic)
            TableTennisBall.instance.GetComponent<Rigidbody>().isKinematic = false;
    }

    protected void AddSpinForce()
    {
        if (isBallSpinning && !TableTennisBall.instance.GetComponent<Rigidbody>().isKinematic)
        {
            Vector3 dir = Vector3.zero;
            // spinDepth 0 gives −3, which pushes toward the opposite side; 6 gives 23.5; 12 or
            // more gives 50.
            float force = Mathf.Lerp(-3, 50, spinDepth / 12f);
            if (spinSide == SpinSide.LEFT)
                dir = Vector3.left;
            else
                dir = Vector3.right;


            // The sideways impulse shrinks as the shot gets faster: a lastShotSpeed of 0 scales it
            // by 1.35, and 0.85 or more scales it by 0.25. The torque is applied along the same
            // side direction.
            TableTennisBall.instance.GetComponent<Rigidbody>().AddForce(dir * force * 0.01f * Mathf.Lerp(1.35f, 0.25f, lastShotSpeed / 0.85f), ForceMode.Impulse);
            TableTennisBall.instance.GetComponent<Rigidbody>().AddTorque(dir * force * 500000f, ForceMode.Impulse);
        }
    }

    protected void CommonTaskAfterHit()
    {
        if (GameManager.instance.isSpecialEffectsOn)
        {
            ballHitParticle.transform.position = TableTennisBall.instance.GetTransform().position;
            ballHitParticle.SetActive(true);
        }
    }

    protected void CheckForBallHit(HitTurn hitTurn)
    {
        if (GameManager.instance.isGameOver || !GameManager.instance.isGameRunning || GameManager.instance.matchMode == MatchMode.PRACTICE)
            return;

        if (GameManager.instance.matchMode == MatchMode.HTOH || GameManager.instance.matchMode == MatchMode.MULTIPLAYER)
            return;

        // Strikes within 0.35 units only when the sign of GetDotValue fits the side: negative for
        // the AI, positive for the player.
        if (hitTurn == HitTurn.AI && Vector3.Distance(GetTransformPosition(), TableTennisBall.instance.transform.position) < 0.35f)
        {
            if (GameManager.instance.GetDotValue(GetTransform(),TableTennisBall.instance.transform, Vector3.forward) < 0)
            {
                HitBall();
            }
        }
        else if (hitTurn == HitTurn.PLAYER && Vector3.Distance(transform.position, TableTennisBall.instance.transform.position) < 0.35f && !GameManager.instance.isSwipeOn)
        {
            if(GameManager.instance.GetDotValue(GetTransform(), TableTennisBall.instance.transform, Vector3.forward) > 0)
            {
                HitBall();
            }
        }
    }

    protected void MoveProjector()
    {
        Vector3 pos = GetTransformPosition();
        pos.y += 2f;
    }

    protected Vector3 GetVelocity(Vector3 startingPosition, Vector3 targetPosition, float lob
                                       , float time)
    {
        // Number of physics steps to reach the target
        float _timestep = Time.fixedDeltaTime;
        // The flight time is rounded up to whole physics steps; for example, 0.5 s at a 0.02 s
        // step gives 25 steps.
        float _actualFlightTime = Mathf.Ceil(time / _timestep);

        // height is a step count, not a distance: lob 1 aims to arrive in those steps, while lob 2
        // doubles them, giving a slower, higher arc.
        float height = lob * _actualFlightTime;

        // Acceleration of the ball due to gravity per step
        Vector3 _accelerationDueToGrav = _timestep * _timestep * Physics.gravity;

        Vector3 _targetPos = targetPosition;
        Vector3 _startPos = startingPosition;

        // Calculate the initial velocity of the ball at the start of the flight
        Vector3 _velocity = (_startPos + ((height * height) + height) * _accelerationDueToGrav / 2 - _targetPos) * -1 / height;

        // Convert from per timestep to per second
        _velocity /= _timestep;

        _velocity = CorrectPhysicsVelocity(_velocity);

        return _velocity;
    }

    Vector3 CorrectPhysicsVelocity(Vector3 velocity)
    {
        // Truncates each component toward zero to five decimals: 1.2345678 becomes 1.23456.
        velocity.x = ((int)(velocity.x * 100000)) / 100000f;
        velocity.y = ((int)(velocity.y * 100000)) / 100000f;
        velocity.z = ((int)(velocity.z * 100000)) / 100000f;
        return velocity;
    }

    protected void CorrectTarget(float time, float lob)
    {
        // Only a moving ball is retargeted; its velocity is replaced so that it lands on
        // ballPrediction.
        if (!TableTennisBall.instance.GetComponent<Rigidbody>().isKinematic)
            TableTennisBall.instance.GetComponent<Rigidbody>().velocity = GetVelocity(TableTennisBall.instance.GetTransform().position, ballPrediction.position, lob, time);
    }

    protected Vector3 GetTrajectoryPoint(Vector3 startingPosition, Vector3 initialVelocity, float timestep, Vector3 gravity)
    {
        float physicsTimestep = Time.fixedDeltaTime;

        // Velocity and gravity are given per second but we want time step values here
        Vector3 stepVelocity = physicsTimestep * initialVelocity;
        Vector3 stepGravity = physicsTimestep * physicsTimestep * gravity;

        // timestep here is a step count, and the formula is the same one GetVelocity inverts.
        return startingPosition + (timestep * stepVelocity) + (timestep * timestep + timestep) * stepGravity / 2;
    }

    protected bool canHitBall()
    {
        // Hitting is refused when the game is not running or is over, and when the paddle's side
        // does not own the turn.
        if((player == Player.AI && GameManager.instance.isPlayerTurn) || (!GameManager.instance.isGameRunning || GameManager.instance.isGameOver))
            return false;
        
        if((player == Player.PLAYER && !GameManager.instance.isPlayerTurn) ||(!GameManager.instance.isGameRunning || GameManager.instance.isGameOver))
            return false;

        return true;
    }

    protected bool isFaultHit()
    {
        // Both sides use the same rule: before the service is over, fewer than two table contacts
        // counts as a fault.
        if (player == Player.AI && !GameManager.instance.isServiceOver && ScoreControler.instance.collisionCounter < 2)
            return true;
        if (player == Player.PLAYER && !GameManager.instance.isServiceOver && ScoreControler.instance.collisionCounter < 2)
            return true;

        return false;
    }
}

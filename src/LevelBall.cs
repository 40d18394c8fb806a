/*
 * Runs the ball in level mode. Before a player serve it follows the bat. It judges every bounce to
 * settle serves, lets and rallies, and reports results through LevelManager events.
 * OnCollisionEnter counts bounces in collisionCounter, checks for a let using isTriggerNet, then
 * hands off to CheckCollision, which uses isValidService or isValidHit to choose which
 * LevelPlayerType goes to RaiseOnServiceOver. For spin, SpinTheBall stores the shot values and
 * starts DoSpinTheBall, whose isBallSpinning flag lets AddSpinForce push the ball on every physics
 * step.
 */
using UnityEngine;
using System.Collections;

public class LevelBall : MonoBehaviour
{
    public static LevelBall	Instance;

	public Rigidbody		rBody;
	public SphereCollider	sphereCollider;
	/// <summary>
	/// Incremented only for collisions counted while the game runs and canDetectCollision is set.
	/// During service, bounce 1 must land on the server's half and bounce 2 on the receiver's half,
	/// and a third bounce ends the service.
	/// </summary>
	public int				collisionCounter;
	public bool				canDetectCollision;

	public Transform		net;
	/// <summary>
	/// Set when the ball enters the net trigger during service after at least one bounce; together
	/// with collisionCounter == 2 it marks a let.
	/// </summary>
	public bool				isTriggerNet;
	public Transform		projector;

	[Header("Particle")]
	public TrailRenderer	trail;
	public GameObject		powerShotParticle;
	public GameObject		spinBallParticle;
	public Material			trailRenderer;
	public Texture			trailRedTexture;
	public Texture			trailYellowTexture;
	public ParticleSystem	selfParticleSystem;

	public Transform 		ballHitPrediction;

	// When the ball is being hit by the opponent player.
	// Special case of extra collision detect against net.
	private bool			trig = false;

	/// <summary>
	/// Set by SpinTheBall and cleared by AddSpinForceOnCollision at the next counted collision, so
	/// the sideways kick can happen at most once per spin shot.
	/// </summary>
	private bool			isSpinForceOnCollision;

	private bool			isBallSpinning;
	private SpinSide		spinSide;
	private float			spinDepth;
	private float			lastShotSpeed; 
	
	/// <summary>
	/// The checks below use indexes, not strings: 0 is the net and 1 and 2 are the two table
	/// halves. Reordering this array changes every rule.
	/// </summary>
	private string[]		validTags = new string[] { "Net", "SideAI", "SidePlayer" };


    private void Awake()
    {
        Instance				= this;
        canDetectCollision      = true;
    }

    private void Update()
    {
		MoveProjector ();
		// The ball tracks the bat only while the player is serving and has not yet swiped.
		if (
				LevelManager.Instance.isServiceStarted  
			&& 	LevelManager.Instance.serviceTurn == LevelPlayerType.PLAYER 
			&& 	!GameManager.instance.isSwipeOn
			&& 	!LevelManager.Instance.isLevelOver
			)
		{
			MoveBallWithBat ();
		}
	}

	void FixedUpdate()
	{
		AddSpinForce ();
	}

    private void OnEnable()
    {
        LevelManager.onServiceStartedPre        += LevelManager_onServiceStartedPre;
    }

    private void OnDisable()
    {
        // Made kinematic and moved to the origin so that no physics carries over when the ball is
        // enabled again.
        rBody.isKinematic       = true;
        transform.position      = new Vector3(0f, 0f, 0f);

		// Events.
        LevelManager.onServiceStartedPre        -= LevelManager_onServiceStartedPre;
    }

    /// <summary>
    /// May be get 3 triggers simultaenously after collider with net.
    /// One with net base.
    /// Second with net mesh.
    /// Third with opponentGo.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
		string tag = other.transform.tag;

		if (!LevelManager.Instance.isServiceOver) 
		{
			// A net touch before the first bounce is not marked here, so only a served ball that
			// has already bounced can become a let.
			if (tag.Equals (validTags [0]) && collisionCounter > 0) 
			{
				isTriggerNet = true;
			}
		}


		// Reverses the ball at speed 5 along its current direction, for example velocity (0,0,10)
		// becomes (0,0,-5). While TempAct holds trig, further net triggers in the same burst are
		// ignored.
		if (other.transform.CompareTag ("Net") && !trig) 
		{
			rBody.velocity = rBody.velocity.normalized * (-5f);
			StartCoroutine (TempAct ());
		}

	    if (!LevelManager.Instance.isGameRunning || LevelManager.Instance.isLevelOver) 
	    {
	    	return;
	    }
	    
	    if (other.transform.CompareTag ("Hitable"))
	    {
			LevelManager.RaiseOnLevelBallHitWithObject (other.GetComponentInParent <HitableObject> ());
	    }
    }

    void OnCollisionEnter(Collision collision) 
	{
		selfParticleSystem.enableEmission = false;


		if (collision.transform.CompareTag (validTags[1]) || collision.transform.CompareTag (validTags[2]))
		{
			Vector3 pos = collision.contacts [0].point;
			pos.y += 0.01f;

			// Uses the string overload so that a marker still showing from an earlier bounce does
			// not hide the new one early.
			StopCoroutine ("SetBallHitPrediction");
			StartCoroutine ("SetBallHitPrediction", pos);
		}
		
		DisablePowerShotParticle ();
		DisableSpinShotParticle ();

		if (!LevelManager.Instance.isGameRunning || !canDetectCollision || LevelManager.Instance.isLevelOver) 
		{
			return;
		}


		// Runs before collisionCounter is incremented, so its collisionCounter == 0 check sees the
		// first counted collision.
		AddSpinForceOnCollision ();


		string tag = collision.transform.tag;
		collisionCounter++;

		PlayLobSound();

		SoundManager.instance.StopBallSpinSoundLevel ();

		if(!LevelManager.Instance.isServiceOver)
		{
			// Let case: the ball touched the net, then its second bounce landed on the receiver's
			// half. The service is replayed by passing NONE, and the normal judging is skipped.
			if(isTriggerNet && collisionCounter == 2)
			{
				if (
						(
							LevelManager.Instance.serviceTurn == LevelManager.Instance.currentLevel.levelSO.opponenetPlayerType 
							&& tag.Equals(validTags[2])
						) 
					|| 
						(
							LevelManager.Instance.serviceTurn == LevelPlayerType.PLAYER 
							&& tag.Equals(validTags[1])
						)
					)
				{
					GuiManager.instance.gamePlayLevelView.ShowInstruction ("LET");
					LevelManager.RaiseOnServiceOver (LevelPlayerType.NONE);
					return;
				}
			}
		}

		CheckCollision (tag, collision.contacts[0].point);
	}


	public void SetBallOriginalShader()
	{
		GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Diffuse");
	}

	public void SetBallTransparentShader()
	{
		GetComponent<Renderer>().material.shader = Shader.Find("Unlit/Transparent");
	}

	public void SpinTheBall(SpinSide spinSide, float spinDepth, float lastShotSpeed)
	{
		this.spinSide 		= spinSide;
		this.spinDepth 		= spinDepth;
		this.lastShotSpeed 	= lastShotSpeed;

		isSpinForceOnCollision = true;

		EnableSpinShotParticle ();

		SoundManager.instance.PlayBallSpinSoundLevel ();
		
		// A spin still running from the last shot would flip this one's side and end it early.
		StopCoroutine ("DoSpinTheBall");
		StartCoroutine ("DoSpinTheBall");
	}

	public void EnablePowerShotParticle()
	{
		if (!powerShotParticle.activeSelf && GameManager.instance.isSpecialEffectsOn) 
		{
			powerShotParticle.SetActive (true);
			trailRenderer.SetTexture ("_MainTex", trailRedTexture);
		}
	}

	public void EnableSpinShotParticle()
	{
		if (!spinBallParticle.activeSelf && GameManager.instance.isSpecialEffectsOn) 
		{
			spinBallParticle.SetActive (true);
		}
	}

	public void DisablePowerShotParticle()
	{
		if (!GameManager.instance.isSpecialEffectsOn) 
		{
			return;
		}

		if (powerShotParticle.activeSelf)
		{
			powerShotParticle.SetActive (false);
		}
		trailRenderer.SetTexture ("_MainTex", trailYellowTexture);
	}

	public void DisableSpinShotParticle()
	{
		if (!GameManager.instance.isSpecialEffectsOn) 
		{
			return;
		}

		if (spinBallParticle.activeSelf) 
		{
			spinBallParticle.SetActive (false);
		}
	}



	// Projector.
	void MoveProjector()
	{
		projector.position 	= transform.position;
	}

	void MoveBallWithBat()
	{
		Vector3 bPos 	= LevelPlayer.Instance.transform.position;
		// With t = deltaTime * 5 at 60 fps, t is about 0.083, so the ball closes roughly 8% of the
		// x gap each frame. z is snapped to the server's start line.
		float xPos 		= Mathf.Lerp (transform.position.x, bPos.x, Time.deltaTime * 5);

		if(LevelManager.Instance.serviceTurn == LevelPlayerType.PLAYER)
		{
			transform.position = new Vector3 (xPos, transform.position.y, GameManager.instance.initPositionUser.position.z);
		}
		else
		{
			transform.position = new Vector3 (xPos, transform.position.y, GameManager.instance.initPositionAI.position.z);
		}
	}



	void PlayLobSound()
	{
		float lobVal = 0f;
		// The sound depends on the lob value of the shot that was just hit, which belongs to the
		// side whose turn it is not.
		if(LevelManager.Instance.isPlayerTurn)
		{
			lobVal = LevelAIPlayer.Instance.lastShotLob;
		}
		else
		{
			lobVal = LevelPlayer.Instance.lastShotLob;
		}
		
		if(lobVal > 1.1f)
		{
			SoundManager.instance.PlayBallHighLobLevelMode ();
		}
		else
		{
			SoundManager.instance.PlayBallSoundLevelMode ();
		}
	}



	void CheckCollision(string tag, Vector3 contactPoint)
	{
		LevelPlayerType oppType = LevelManager.Instance.currentLevel.levelSO.opponenetPlayerType;

		if (!LevelManager.Instance.isServiceOver)
		{
			// On bounce 3 of a player serve that lands on the player's half while isTaped is set,
			// oppType is passed; every other third bounce passes the server.
			if (collisionCounter > 2) 
			{
				if(LevelManager.Instance.serviceTurn == LevelPlayerType.PLAYER && tag.Equals(validTags[2]) && GameManager.instance.isTaped)
				{
					LevelManager.RaiseOnServiceOver (oppType);
				}
				else
				{
					LevelManager.RaiseOnServiceOver (LevelManager.Instance.serviceTurn);
				}
			}
			else if (LevelManager.Instance.serviceTurn == oppType && !isValidService (tag)) 
			{
				LevelManager.RaiseOnServiceOver (LevelPlayerType.PLAYER);
			}
			else if (LevelManager.Instance.serviceTurn == LevelPlayerType.PLAYER && !isValidService(tag)) 
			{
				LevelManager.RaiseOnServiceOver (oppType);
			}

		} 
		else 
		{
			// From the second counted bounce of a rally, a hit on any surface outside validTags,
			// or on the half that isValidHit accepts, ends the point at once.
			if (collisionCounter > 1) 
			{
				if(!isValidTag(tag)|| isValidHit(tag))
				{
					if(!LevelManager.Instance.isPlayerTurn)
					{
						LevelManager.RaiseOnServiceOver (LevelPlayerType.PLAYER);
					}
					else
					{
						LevelManager.RaiseOnServiceOver (oppType);
					}
					return;
				}
			}
			
			// A bounce on the half that isValidHit rejects ends the point, with the side passed
			// chosen by isPlayerTurn.
			if (!isValidHit (tag)) 
			{
				if(!LevelManager.Instance.isPlayerTurn)
				{
					LevelManager.RaiseOnServiceOver (oppType);
				}
				else
				{
					LevelManager.RaiseOnServiceOver (LevelPlayerType.PLAYER);
				}
			}
		} 

		// Table hits are reported with tag 1 as BACK and tag 2 as FRONT, whatever rule check ran
		// above.
		if(LevelManager.Instance.isGameRunning && !LevelManager.Instance.isLevelOver)
		{
			if (tag.Equals (validTags [1])) 
			{
				LevelManager.RaiseOnLevelBallHitWithTable (PlayerSide.BACK, contactPoint);
			}
			else if (tag.Equals (validTags [2])) 
			{
				LevelManager.RaiseOnLevelBallHitWithTable (PlayerSide.FRONT, contactPoint);
			}
		}
	}
	
	/// <summary>
	/// For example, a player serve is valid with SidePlayer on bounce 1 and SideAI on bounce 2; an
	/// opponent serve needs the mirror order.
	/// </summary>
	bool isValidService(string tag)
	{
		LevelPlayerType oppType = LevelManager.Instance.currentLevel.levelSO.opponenetPlayerType;

		if (LevelManager.Instance.serviceTurn == oppType) 
		{
			if(collisionCounter == 1 && tag.Equals(validTags[1]))
			{
				return true;
			}

			if(collisionCounter == 2 && tag.Equals(validTags[2]))
			{
				return true;
			}
		}
		else if (LevelManager.Instance.serviceTurn == LevelPlayerType.PLAYER) 
		{
			if(collisionCounter == 1 && tag.Equals(validTags[2]))
			{
				return true;
			}
			
			if(collisionCounter == 2 && tag.Equals(validTags[1]))
			{
				return true;
			}
		}

		return false;
	}
	
	bool isValidTag(string tag)
	{
		for(int i = 0; i < validTags.Length; i++)
		{
			if(validTags[i].Equals(tag))
			{
				return true;
			}
		}
		return false;
	}

	bool isValidHit(string tag)
	{
		if(LevelManager.Instance.isPlayerTurn && tag.Equals(validTags[2]))
		{
			return true;
		}
		else if(!LevelManager.Instance.isPlayerTurn && tag.Equals(validTags[1]))
		{
			return true;
		}
		
		return false;
	}


	void AddSpinForceOnCollision()
	{
		if (LevelManager.Instance.isServiceOver && collisionCounter == 0 && isSpinForceOnCollision) 
		{
			// Pushes the ball with a force of 75 along x, against the sign of its x velocity.
			if(rBody.velocity.normalized.x > 0)
			{
				rBody.AddForce(Vector3.left * 100f * 0.75f);
			}
			else
			{
				rBody.AddForce(Vector3.left * -100f * 0.75f);
			}
		}

		isSpinForceOnCollision = false;
	}

	void AddSpinForce()
	{
		if(isBallSpinning && !rBody.isKinematic)
		{
			Vector3 dir = Vector3.zero;
			// spinDepth 0 gives -3, 6 gives 8.5, and 12 gives 20. Lerp clamps t, so depths above
			// 12 stay at 20.
			float force = Mathf.Lerp(-3, 20, spinDepth/ 12f);
			if(spinSide == SpinSide.LEFT)
			{
				dir = Vector3.left;
			}
			else
			{
				dir = Vector3.right;
			}
			
			// The speed factor is 1.35 at lastShotSpeed 0 and falls to 0.25 at 0.85 or higher, so
			// faster shots curve less.
			rBody.AddForce(dir * force * 0.01f * Mathf.Lerp(1.35f, 0.25f, lastShotSpeed/ 0.85f), ForceMode.Impulse);
			rBody.AddTorque(dir * force * 500000f, ForceMode.Impulse);
		}
	}


	/// <summary>
	/// Helps to stops unintended collision with net after serve.
	/// </summary>
	/// <returns>The act.</returns>
	IEnumerator TempAct()
	{
		trig = true;
		// Keeps the net guard up for nine end-of-frame waits.
		for(int i = 0; i < 9; i++)
		{
			yield return new WaitForEndOfFrame ();
		}
		trig = false;
	}

	public IEnumerator SetBallHitPrediction(Vector3 pos)
	{
		ballHitPrediction.position = pos;

		ballHitPrediction.gameObject.SetActive (true);
		yield return new WaitForSeconds (1f);
		ballHitPrediction.gameObject.SetActive (false);
	}

	IEnumerator DoSpinTheBall()
	{
		isBallSpinning = true;
		
		// With lastShotSpeed 1, the side flips after 0.35 s and the spin ends 0.6 s later, at 0.95
		// s in total.
		yield return new WaitForSeconds(lastShotSpeed * 35/ 100f);
		
		if(spinSide == SpinSide.LEFT)
		{
				spinSide = SpinSide.RIGTH;
		}
		else if(spinSide == SpinSide.RIGTH)
		{
				spinSide = SpinSide.LEFT;
		}

		yield return new WaitForSeconds(lastShotSpeed * 60/ 100f);
		isBallSpinning = false;
	}




	#region Events
	/// <summary>
	/// Before each serve, effects from the last rally are cleared and the trail is hidden.
	/// </summary>
	void LevelManager_onServiceStartedPre()
	{
		DisablePowerShotParticle ();
		DisableSpinShotParticle ();

		trail.enabled = false;
	}
	#endregion
}

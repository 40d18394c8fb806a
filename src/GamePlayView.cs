/*
 * Drives the in-match HUD: player photos, the pause menu, power bar effects, a score panel that
 * slides between two positions, and random text effects after shots. Behaviour branches on
 * GameManager.instance.matchMode: COMPUTER uses default photos, MULTIPLAYER hides pause and zoom
 * and resets scores, CAREER saves tournament data on app pause, and HTOH skips the score panel and
 * shot text. Animations run as coroutines; some scale their timing against Time.timeScale, while
 * others use scaled time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

using TAG.LocalNetwork.Peer2Peer;

public class GamePlayView : MonoBehaviour 
{
    public GameObject pauseMenu;
    public GameObject zoomingMenu;

	public Text            targetCpuLabel;
	public Text            targetUserLabel;

	public Text				cpuLabel;
	public Text				userLabel;
	/// <summary>
	/// Length in seconds of the grow phase of the AnimateScore coroutine; transformTime is the
	/// length of its move phase.
	/// </summary>
	public float			scalTime = 0.5f;
	public float			transformTime = 0.5f;

	/// <summary>
	/// Entry 0 is used for power shots and entries 1 to 49 for other shots, so the list needs at
	/// least 50 entries.
	/// </summary>
	public List<string>		shotIndicationTexts;
	public TextFXDemoManager	effectManager;
	public Transform		spriteEffectBackStrip;
	public Curve			scaleCurve;
	public Curve			transformCurve;
	public AnimationCurve	shotEffectHorizontal;
	public AnimationCurve	shotEffectVertical;
	public List<GameObject>	shotIndicationSprites;

	public Animation		scoreAnimation;

    public RawImage userPhotoTexture, cpuPhotoTexture;
    public Texture defaultTexture;

	public Animation		powerIndicatorAnimation;
	public Animation		shinePowerBarAnimation;
	public Animation		powerBarShineSliderAnimation;
	public ParticleSystem	shinePowerBarParticles;
	public ParticleSystem	powerIndicationParticles;
	public ParticleSystem	powerIndicationStarParticles;
	public ParticleSystem	userSliderThumb;
	public ParticleSystem	aiSliderThumb;
	public ParticleSystem	powerbarSliderNionParticles;

	public PowerShotView powerShotView;

	[Header ("Pause Menu")]
	public RectTransform pauseContent;
	public Animator      pauseAnimator;

	public Button        pauseRetry;
	public Button        pauseLeave;
	
	
	void OnEnable()
	{
		// Against the computer, both photos show the default texture.
		if(GameManager.instance.matchMode == MatchMode.COMPUTER)
		{
			userPhotoTexture.texture = defaultTexture;
			cpuPhotoTexture.texture  = defaultTexture;
		}

        // Restores full scale whenever the default texture is shown.
        if (userPhotoTexture.mainTexture == defaultTexture)
            userPhotoTexture.transform.localScale = Vector3.one;

        if (cpuPhotoTexture.mainTexture == defaultTexture)
            cpuPhotoTexture.transform.localScale = Vector3.one;

        HandlePauseMenu();

        HandleScores();

		if(GameManager.instance.matchMode == MatchMode.MULTIPLAYER)
		{
			NetworkManager.Instance.SendMyFlag(GameManager.instance.currentSelectedProfile.CountryCode);
		}

	}
	
	void OnDisable()
	{
		spriteEffectBackStrip.gameObject.SetActive(false);
	}

	void Update()
	{
		// checking for the menu key
		if (Input.GetKeyDown(KeyCode.Escape))
		{
		    // Escape pauses only while the match is running and the set-finish popup is hidden.
		    if (!GameManager.instance.isGameOver)
		    {
		        if (!GuiManager.instance.setFinishPopup.gameObject.activeSelf)
		        {
		            OnPause();
		        }
		    }
		}
	}

    void OnApplicationPause(bool pauseStatus)
    {
	    // Saves career progress when the app is sent to the background during a career match.
	    if (pauseStatus && !GameManager.instance.isGameOver && GameManager.instance.matchMode == MatchMode.CAREER)
		{
			GuiManager.instance.tournamentGui.UpdateCareerTournamentData();
	    }
	    // Skipped when Time.timeScale is already 0.
	    if (pauseStatus == true && Time.timeScale != 0)
		{
			OnPause();
		}
    }

	public void SetWifiPlayersName(string playerName, string opponentName)
	{
		userLabel.text = playerName;
		cpuLabel.text =	opponentName;
	}

	public void StartPowerIndication()
	{
		shinePowerBarAnimation.Play("powerbarsliderAnimations");
		shinePowerBarParticles.Play();
        
		powerIndicatorAnimation.Play("GamePlayPowerBarAnim");
		powerIndicationParticles.Play();

		powerBarShineSliderAnimation.Play("FullSliderFillAnim");
		powerbarSliderNionParticles.Play();
		powerIndicationStarParticles.Play();

	}

	/// <summary>
	/// Passing false leaves the shine bar and slider effects running, as ForwardScoreAnimation
	/// does.
	/// </summary>
	public void StopPowerIndication(bool isDeactShine)
	{
		powerIndicatorAnimation.Stop("GamePlayPowerBarAnim");
		powerIndicationParticles.Stop();
		powerIndicationStarParticles.Stop();
		
		if(isDeactShine)
		{
			shinePowerBarAnimation.Stop("powerbarsliderAnimations");
			shinePowerBarParticles.Stop();

			powerBarShineSliderAnimation.Stop("FullSliderFillAnim");
			powerbarSliderNionParticles.Stop();
		}


	}

	public void ReverseScoreAnimation()
	{
		if(GameManager.instance.matchMode != MatchMode.HTOH)
		{
			if(!this.scoreAnimation.isPlaying)
			{
				// An x of 0 is the shown position, rounded as ForwardScoreAnimation rounds -275. The
				// clip is played backwards from its end to slide the panel in.
				if(Mathf.RoundToInt(this.scoreAnimation.transform.localPosition.x) == 0)
				{	
					SoundManager.instance.PlayGamePlayScoreSliderIn();
					this.scoreAnimation.GetComponent<Animation>()["GamePlayScore"].speed  = -1;
					this.scoreAnimation.GetComponent<Animation>()["GamePlayScore"].time   = this.scoreAnimation.GetComponent<Animation>()["GamePlayScore"].length;
					this.scoreAnimation.GetComponent<Animation>().Play("GamePlayScore");
				}
			}
		}
	}

	public void ForwardScoreAnimation()
	{
		int scorePanelX = Mathf.RoundToInt(this.scoreAnimation.transform.localPosition.x);

		if(GameManager.instance.matchMode != MatchMode.HTOH)
		{
			if(!this.scoreAnimation.isPlaying)
			{
				// Starts only from the -275 rest position and only when the clip is not playing,
				// so a panel that is moving or already out is left alone.
				if(scorePanelX == -275)
				{	
					StopPowerIndication(false);
					SoundManager.instance.PlayGamePlayScoreSliderOut();
					this.scoreAnimation.GetComponent<Animation>()["GamePlayScore"].speed  = +1;
					this.scoreAnimation.GetComponent<Animation>()["GamePlayScore"].time   = 0;
					this.scoreAnimation.GetComponent<Animation>().Play("GamePlayScore");

					// Both strength sliders refill from 0 up to their current values over half a
					// second.
					StartCoroutine(FillUpSlider(GuiManager.instance.userPowerStrengthProgress, 0.5f));
					StartCoroutine(FillUpSlider(GuiManager.instance.cpuPowerStrengthProgress, 0.5f));

				}
			}
		}
	}

	public void AnimateScore(int score, bool isUserScore = false)
	{

		ForwardScoreAnimation();

	}

	public void AnimateShotIndication(BallHitType type)
	{
		if(GameManager.instance.matchMode == MatchMode.HTOH)
			return;
	
		// Serves, defensive shots and NONE never show a text effect.
		if (type == BallHitType.SERVE || type == BallHitType.DEFENCIVE || type == BallHitType.NONE)
			return;

		int textIndex = 0;
		int effectIndex = 0;

		if (type != BallHitType.POWERSHOT)
		{
			// Random.Range with ints excludes the upper bound, so this picks an index from 1 to
			// 49.
			textIndex = Random.Range(1, 50);

		}

		// Picks from 0 to 6, so effectManager.m_demo_effects needs at least 7 entries.
		effectIndex = Random.Range(0, 7);

		// A power shot keeps textIndex 0 and always shows; other shots show on a coin flip, about
		// half the time.
		if (Random.Range(0, 2) == 0 || textIndex == 0)
		{

			StartCoroutine(ShotIndicationAnim(textIndex, effectIndex));
		}
	}

	public void ShowFullPowerIndicator()
	{
		// With 4 seconds the panel stays out for 4 seconds and the power shot event receives 0.6
		// seconds (4 × 0.15).
		StartCoroutine(AnimateScoreSliderForWhile(4f));
	}

	// -------------------------------------------------------------------------
	// Private Methods
	// -------------------------------------------------------------------------
	private void HandleScores()
	{
		if (GameManager.instance.matchMode == MatchMode.MULTIPLAYER)
		{
			GuiManager.instance.ResetScores();
		}
	}

	private void HandlePauseMenu()
	{
		// Multiplayer matches get no pause or zoom controls.
		if (GameManager.instance.matchMode == MatchMode.MULTIPLAYER)
		{
            pauseMenu.SetActive(false);
		    zoomingMenu.SetActive(false);
		}
		else
		{
            pauseMenu.SetActive(true);
		    zoomingMenu.SetActive(true);
		}
	}

	// -------------------------------------------------------------------------
	// Power Shot Methods
	// -------------------------------------------------------------------------
	IEnumerator AnimateScoreSliderForWhile(float waitTime)
	{
		shinePowerBarAnimation.Play("powerbarsliderAnimations");
		shinePowerBarParticles.Play();
		
		powerBarShineSliderAnimation.Play("FullSliderFillAnim");
		powerbarSliderNionParticles.Play();

		SoundManager.instance.PlayGamePlayScoreSliderOut();
		ForwardScoreAnimation();
		GameManager.RaiseOnPowerShotBarAnimation(waitTime*0.15f);
		yield return new WaitForSeconds(waitTime);
		SoundManager.instance.PlayGamePlayScoreSliderIn();
		ReverseScoreAnimation();
	}

	/// <summary>
	/// Dividing deltaTime by timeScale advances the animation at real-time speed during slow
	/// motion; for example, with a timeScale of 0.5 and a deltaTime of 0.01, i grows by 0.02 ×
	/// rate. At a timeScale of 0 the animation freezes.
	/// </summary>
	IEnumerator AnimateScore(Transform score, Transform targetScore)
	{
		var sclTime		= scalTime;
		var trfmTime	= transformTime;
		
		var label		= score.GetComponent<Text>();
		var i			= 0.0f;
		var rate		= 1 / sclTime;
		
		while(i < 1)
		{
			if(Time.timeScale > 0.0f)
			{
				i			+= rate * (Time.deltaTime / Time.timeScale);
				score.localScale	= Vector3.Lerp(Vector3.one * 0.1f, Vector3.one * 1.5f, scaleCurve.curve.Evaluate(i));
			}
			yield return 0;
		}

		rate			= 1 / trfmTime;

		// WaitForSeconds counts scaled time, so this pause stretches in slow motion.
		yield return new WaitForSeconds(0.25f);

		i				= 0.0f;
		var fromPos		= score.position;

		while(i < 1)
		{
			if(Time.timeScale > 0.0f)
            {
				i						+= rate * (Time.deltaTime / Time.timeScale);
				score.position			= Vector3.Lerp(fromPos, targetScore.position, transformCurve.curve.Evaluate(i));
				score.localScale		= Vector3.Lerp(Vector3.one * 1.5f, Vector3.one * 0.1f, scaleCurve.curve.Evaluate(i));
				// The move phase stops at 45 percent of its parameter, then both labels are hidden
				// and reset to a small scale at their local origin.
				if(i > 0.45f) break;
			}

			yield return 0;
		}
		
		cpuLabel.gameObject.SetActive(false);
		userLabel.gameObject.SetActive(false);
		userLabel.transform.localScale	= Vector3.one * 0.1f;
		userLabel.transform.localPosition= Vector3.zero;
		cpuLabel.transform.localScale	= Vector3.one * 0.1f;
		cpuLabel.transform.localPosition	= Vector3.zero;
	}

    IEnumerator FillUpSlider(Slider slider, float time)
    {
        var rate    = 1 / time;
        var i       = 0.0f;
        // The slider value is animated from 0 back up to the value it had on entry.
        var initVal = slider.value;
		
		// A slider named "AiSlider" plays the AI thumb particles; any other slider plays the user
		// thumb particles.
		if(slider.name.Equals("AiSlider"))
			aiSliderThumb.Play();
		else
			userSliderThumb.Play();
		
        while(i < 1)
        {
            i               += rate * Time.deltaTime;
            slider.value    = Mathf.Lerp(0, initVal, i);
            yield return 0;
        }

        yield return new WaitForSeconds(0.5f);

		if(slider.name.Equals("AiSlider"))
			aiSliderThumb.Stop();
		else
			userSliderThumb.Stop();
    }

	IEnumerator ShotIndicationAnim(int textIndex, int effectIndex)
	{
		// Starts the text one second after the shot.
		yield return new WaitForSeconds(1);

		var demoEffect 			= effectManager.m_demo_effects;
		var eff			= demoEffect[effectIndex].m_textfx_animation;
		eff.enabled 	= true;
		eff.gameObject.SetActive(true);
		eff.SetText(shotIndicationTexts[textIndex].ToUpper());
		eff.ResetAnimation();
		eff.PlayAnimation(0);

		// The backing stripe runs alongside the text, independent of how long the text plays.
		StartCoroutine(ShotIndicationStripeAnim(0.25f, 2.0f));

		// The effect stays enabled until its text animation stops playing.
		while(eff.Playing)
		{
			yield return 0;
		}

		eff.enabled		= false;
		eff.gameObject.SetActive(false);

	}

	IEnumerator ShotIndicationStripeAnim(float time, float waitTime)
	{
		var rate 			= 1 / time;
		var i	 			= 0.0f;
		var thisTrans		= spriteEffectBackStrip;

		thisTrans.gameObject.SetActive(true);

		thisTrans.localScale	= new Vector3(2, 0.05f, 1);
		var thisSprite			= spriteEffectBackStrip.GetComponent<Image>();
		var c					= thisSprite.color;

		// The loop stops at 0.5 but samples the curves at i × 2, covering 0 to 1; with a time of
		// 0.25 (rate 4) this takes 0.125 seconds.
		while(i 			< 0.5f)
		{
			i			+= Time.deltaTime * rate;
			var scl					= Vector3.one;
			scl.x					= Mathf.Lerp(2, 1, shotEffectHorizontal.Evaluate(i * 2));
			scl.y					= Mathf.Lerp(0.05f, 1, shotEffectVertical.Evaluate(i * 2));
			thisTrans.localScale	= scl;

			c.a 					= Mathf.Lerp(0.0f, 1.0f, shotEffectHorizontal.Evaluate(i * 2));
			thisSprite.color		= c;
			yield return 0;
		}

		// Holds the stripe fully shown for waitTime seconds.
		yield return new WaitForSeconds(waitTime);

		i 			 			= 0;

		while(i 			< 1)
		{
			// Runs at twice the rate, so with a rate of 4, i reaches 1 in 0.125 seconds; the
			// curves are swapped and inverted to collapse the stripe.
			i			+= Time.deltaTime * rate * 2.0f;
			var scl					= Vector3.one;
			scl.x					= Mathf.Lerp(2, 1, 1 - shotEffectVertical.Evaluate(i));
			scl.y					= Mathf.Lerp(0.05f, 1, 1 - shotEffectHorizontal.Evaluate(i));
			thisTrans.localScale	= scl;

			c.a 					= Mathf.Lerp(1.0f, 0.0f, shotEffectVertical.Evaluate(i));
			thisSprite.color		= c;
			yield return 0;
		}

		thisTrans.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Buttons handling
	/// </summary>
	public void OnPausePlay()
    {
    }

    public void OnPauseLeave()
    {
    }

	public void OnPause()
    {
	    GuiManager.instance.OnPause();

		// An anchored y of 0 selects "Reverse" and any other value selects "Forward", so repeated
		// calls alternate the panel.
		pauseAnimator.SetTrigger(pauseContent.anchoredPosition.y == 0 ? "Reverse" : "Forward");
	}

	public void PlayReverseAnimation()
	{
		// Plays the same trigger that OnPause uses when the pause content sits at y 0.
		pauseAnimator.SetTrigger("Reverse");
	}
}

/*
 * Plays the game's sound effects and music through three AudioSources set in the inspector;
 * whichever manager wakes last becomes the static instance. Short effects share soundSource
 * through one-shot playback, so each call layers its clip over any clip still playing. The ball
 * spin runs on its own spinSource so it can be started and stopped apart from the effects, and the
 * match music swaps musicSource's clip.
 */
using UnityEngine;

/// <summary>The game's sounds: each call plays its clip on the sound source.</summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Overwritten by every Awake, so the last manager to wake is the one callers reach.
    /// </summary>
    public static SoundManager instance;

    public AudioSource soundSource;
    public AudioSource musicSource;
    public AudioSource spinSource;

    public AudioClip panelSlideIn, panelSlideOut, scoreSliderIn, scoreSliderOut;
    public AudioClip batHitLevel, powerShotHitLevel, motionPowerShotHitLevel, ballSoundLevelMode, ballHighLobLevelMode;
    public AudioClip applause, cheers, gamePlayMusic, specialButtonClick;
    public AudioClip popupOpen, popupClose, buttonClickDuo, loaderSound;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// PlayOneShot leaves soundSource.clip unchanged and does not stop clips already playing, so
    /// rapid hits overlap instead of cutting each other off.
    /// </summary>
    void Play(AudioClip clip)
    {
        soundSource.PlayOneShot(clip);
    }

    public void PlayBatHitSoundLevel()
    {
        Play(batHitLevel);
    }

    public void PlayPowerShotHitLevel()
    {
        Play(powerShotHitLevel);
    }

    public void PlayMotionPowerShotHitLevel()
    {
        Play(motionPowerShotHitLevel);
    }

    public void PlayBallSoundLevelMode()
    {
        Play(ballSoundLevelMode);
    }

    public void PlayBallHighLobLevelMode()
    {
        Play(ballHighLobLevelMode);
    }

    public void PlayApplause()
    {
        Play(applause);
    }

    public void PlayCheers()
    {
        Play(cheers);
    }

    public void PlaySpecialButtonClick()
    {
        Play(specialButtonClick);
    }

    /// <summary>
    /// true plays popupOpen and false plays popupClose.
    /// </summary>
    public void PlayPopupSound(bool isOpening)
    {
        Play(isOpening ? popupOpen : popupClose);
    }

    public void PlayButtonClickDuo()
    {
        Play(buttonClickDuo);
    }

    public void PlayBallSpinSoundLevel()
    {
        // Plays the clip already assigned to spinSource; keeping it on a separate source lets Stop
        // end the spin without touching soundSource.
        spinSource.Play();
    }

    public void StopBallSpinSoundLevel()
    {
        spinSource.Stop();
    }

    public void PlayGamePlayMusic()
    {
        // Assigning the clip and then calling Play restarts the music from its beginning, even if
        // it was already playing.
        musicSource.clip = gamePlayMusic;
        musicSource.Play();
    }

    public void PlayPanelSlideIn()
    {
        Play(panelSlideIn);
    }

    public void PlayPanelSlideOut()
    {
        Play(panelSlideOut);
    }

    public void PlayGamePlayScoreSliderIn()
    {
        Play(scoreSliderIn);
    }

    public void PlayGamePlayScoreSliderOut()
    {
        Play(scoreSliderOut);
    }

    public void PlayLoaderSound()
    {
        Play(loaderSound);
    }
}

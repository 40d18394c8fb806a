/*
 * Shows the player's energy as a fill bar and a number, plus a countdown to the next regeneration
 * step or to the end of an infinite-energy package. OnEnable subscribes OnEnergyUpdate to the
 * static TableTennisCareerData.onEnergyUpdate event and starts the CountDown coroutine. While
 * timeCounter is set, CountDown ticks once per second and calls SetPackageValues or
 * SetGeneralValues, which read timestamps from the shared career data, apply package expiry or
 * regeneration, and save. OnDisable unsubscribes and stops the coroutine, so a hidden view
 * receives no events and makes no energy changes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EnergyView : MonoBehaviour
{
    public Image slider;
    public Image infinityImage;
    public Text labelTotalEnergy;
    public Text timeLabel;
    /// <summary>
    /// Gates the CountDown loop: while false, no timer text is updated and no regeneration is
    /// applied by this view.
    /// </summary>
    public bool timeCounter;
    public bool packageActiveTimeCounter;
    private Coroutine countDownCoroutine;
    private WaitForSeconds waitFor_1_second;

    void Awake()
    {
        // A single cached wait object is reused on every tick instead of allocating a new one each
        // second.
        waitFor_1_second = new WaitForSeconds(1f);
    }

    void OnEnable()
    {
        timeCounter = false;
        timeLabel.gameObject.SetActive(false);
        packageActiveTimeCounter = false;

        TableTennisCareerData.onEnergyUpdate += OnEnergyUpdate;

        if (DataManager.instance.careerData != null)
        {
            // The countdown is needed while a package is running or while energy is below full; at
            // full energy without a package it stays hidden.
            if (DataManager.instance.careerData.UserEnergy.IsPackageActive ||
             DataManager.instance.careerData.UserEnergy.TotalEnergy < 100)
            {
                timeLabel.gameObject.SetActive(true);
                timeCounter = true;
            }

            // Stops any earlier loop so that re-enabling the view never leaves two CountDown
            // coroutines ticking at once.
            if (countDownCoroutine != null)
            {
                StopCoroutine(countDownCoroutine);
            }
            countDownCoroutine = StartCoroutine(CountDown());
        }
        OnEnergyUpdate();
    }

    void OnDisable()
    {
        TableTennisCareerData.onEnergyUpdate -= OnEnergyUpdate;
        if (countDownCoroutine != null)
        {
            StopCoroutine(countDownCoroutine);
        }
    }

    void Update()
    {
        if (DataManager.instance.careerData == null) return;
    }

    public void OnEnergyUpdate()
    {
        if (DataManager.instance.careerData != null)
        {
            // Energy is displayed in tens and the bar as a fraction of 100. For example, 70 shows
            // "7" and animates the fill to 0.7 over 0.25 s.
            labelTotalEnergy.text = (DataManager.instance.careerData.UserEnergy.TotalEnergy / 10) + "";
            StartCoroutine(AnimateSlider(0.25f, Mathf.Lerp(0, 1, DataManager.instance.careerData.UserEnergy.TotalEnergy / 100f)));
        }

        if (DataManager.instance != null && DataManager.instance.careerData != null)
        {
            // An active package always keeps the timer visible. Full energy without a package
            // hides it, and energy below full leaves the state set in OnEnable unchanged.
            if (DataManager.instance.careerData.UserEnergy.IsPackageActive)
            {
                timeCounter = true;
                timeLabel.gameObject.SetActive(true);
            }
            else if (DataManager.instance.careerData.UserEnergy.TotalEnergy == 100)
            {
                timeCounter = false;
                timeLabel.gameObject.SetActive(false);
            }
        }
        else
        {
            timeLabel.gameObject.SetActive(true);
            timeCounter = true;
        }
    }

    void SetPackageValues()
    {
        double totalSeconds = (System.DateTime.UtcNow - DataManager.instance.careerData.UserEnergy.PackageLastActiveTime).TotalSeconds;
        // 86400 s is the 24-hour package length, measured from PackageLastActiveTime.
        if (totalSeconds > 86400)
        {
            DataManager.instance.careerData.UserEnergy.IsPackageActive = false;
            DataManager.instance.careerData.UserEnergy.SingleEnergyMinutes = 60;

            DataManager.instance.WriteCareerData();
        }
        else
        {
            // Example: with 82675 s elapsed, 3725 s remain, giving 1 hour, 62 % 60 = 2 minutes and
            // 5 seconds, shown as "01:02:05".
            int hrs = (int)(86400 - totalSeconds) / 3600;

            int min = (int)(86400 - totalSeconds) / 60;
            min = min % 60;

            int sec = (int)(86400 - totalSeconds) % 60;
            // While the package runs, the number is cleared and the infinity image stands in for
            // it.
            labelTotalEnergy.text = string.Empty;
            infinityImage.gameObject.SetActive(true);
            timeLabel.text = GetFormattedTimeElement(hrs) + ":" + GetFormattedTimeElement(min) + ":" + GetFormattedTimeElement(sec);
            timeLabel.gameObject.SetActive(true);
        }
    }

    void SetGeneralValues()
    {
        double totalSeconds = (System.DateTime.UtcNow - DataManager.instance.careerData.UserEnergy.LastUpdateTime).TotalSeconds;
        int updateTimeInseconds = (DataManager.instance.careerData.UserEnergy.SingleEnergyMinutes) * 60;
        // Example: an interval of 60 minutes is 3600 s. Once more than that has elapsed,
        // LastUpdateTime moves to now and energy rises by 10 × EnergyMultiplier; time beyond the
        // interval is not carried over.
        if (totalSeconds > updateTimeInseconds)
        {
            DataManager.instance.careerData.UserEnergy.LastUpdateTime = System.DateTime.UtcNow;
            DataManager.instance.careerData.UserEnergy.TotalEnergy += 10 * DataManager.instance.careerData.UserEnergy.EnergyMultiplier;

            DataManager.instance.WriteCareerData();
        }
        else
        {
            int hrs = (int)(updateTimeInseconds - totalSeconds) / 3600;

            int min = (int)(updateTimeInseconds - totalSeconds) / 60;
            min = min % 60;

            int sec = (int)(updateTimeInseconds - totalSeconds) % 60;
            labelTotalEnergy.text = (DataManager.instance.careerData.UserEnergy.TotalEnergy / 10) + "";
            infinityImage.gameObject.SetActive(false);
            timeLabel.text = GetFormattedTimeElement(hrs) + ":" + GetFormattedTimeElement(min) + ":" + GetFormattedTimeElement(sec);
            timeLabel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Pads single digits to two characters: 5 becomes "05", and 12 stays "12".
    /// </summary>
    string GetFormattedTimeElement(int element)
    {
        if (element > 9)
        {
            return string.Empty + element;
        }
        return "0" + element;
    }

    IEnumerator AnimateSlider(float time, float toVal)
    {
        float i = 0;
        float rate = 1 / time;
        // The animation starts from the bar's current fill, so a new update continues from
        // wherever the bar is now.
        float fromVal = slider.fillAmount;
        while (i < 1)
        {
            i += rate * Time.deltaTime;
            slider.fillAmount = Mathf.Lerp(fromVal, toVal, i);

            yield return 0;
        }
    }

    IEnumerator CountDown()
    {
        while (true)
        {
            // When timeCounter is false the loop only waits one frame and checks again, so setting
            // the flag resumes ticking on the next frame.
            if (timeCounter)
            {
                if (DataManager.instance.careerData.UserEnergy.IsPackageActive)
                {
                    SetPackageValues();
                }
                else
                {
                    SetGeneralValues();
                }
                yield return waitFor_1_second;
            }
            yield return 0;
        }
    }
}

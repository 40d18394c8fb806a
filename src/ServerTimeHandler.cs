/*
 * Gets the current time from App42's timer service once and turns it into seconds with Facebook's
 * TotalSeconds helper. It then adds one each real-time second, so the value serves as the game's
 * server clock. A failed fetch leaves isDataLoaded false and currentTime unset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ServerTimeHandler : MonoBehaviour
{
    public long currentTime;
    public DateTime currentDateTime;
    public bool isDataLoaded;

    // Start is called before the first frame update
    void Start()
    {
        StartTimer();
    }

    public void StartTimer()
    {
        AppWarpManager.Instance.timerService.GetCurrentTime(new UnityCallBack(OnGetTimeSuccess, OnGetTimeFailed));
    }

    private void OnGetTimeSuccess(object response)
    {
        com.shephertz.app42.paas.sdk.csharp.timer.Timer timeResponse = (com.shephertz.app42.paas.sdk.csharp.timer.Timer)response;
        currentDateTime = timeResponse.GetCurrentTime();
        currentTime = Facebook.Unity.Utilities.TotalSeconds(currentDateTime);
        StartCoroutine(Timer());
        isDataLoaded = true;
    }

    private void OnGetTimeFailed(Exception e)
    {
    }

    IEnumerator Timer()
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(1);
            currentTime += 1;
        }
    }
}

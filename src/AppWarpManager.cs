/*
 * Holds the App42 services and the game's App42 components in one scene object, reached through
 * the static Instance. Awake sets Instance and builds every service after initializing with the
 * keys, so other components can read them from Start on. FetchAndCheckData reports whether player
 * data, server time and level data all loaded within a short wait.
 */
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.gift;
using com.shephertz.app42.paas.sdk.csharp.social;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.upload;
using com.shephertz.app42.paas.sdk.csharp.user;
using com.shephertz.app42.paas.sdk.csharp.timer;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AppWarpManager : MonoBehaviour
{
    public static AppWarpManager Instance;

    public string apiKey;
    public string secretKey;


    public AppWarpGiftManager appWarpGiftManager;
    public AppWarpDatabaseManagerNew appWarpDatabaseManager;
    public AppWarpLevelManager appWarpLevelsManager;

    public ServerTimeHandler serverTime;

    public UserService userService;
    public SocialService socialService;
    public UploadService uploadService;
    public GiftService giftService;
    public StorageService storageService;
    public TimerService timerService;
    
    private void Awake()
    {
        Instance = this;
        Init();
    }

    private void Init()
    {
        App42API.Initialize(apiKey, secretKey);
        userService = App42API.BuildUserService();
        socialService = App42API.BuildSocialService();
        uploadService = App42API.BuildUploadService();
        giftService = App42API.BuildGiftService();
        storageService = App42API.BuildStorageService();
        timerService = App42API.BuildTimerService();
    }

    public void FetchAndCheckData(Action<bool> action)
    {
        StartCoroutine(IsAllDataLoaded(action));
    }

    IEnumerator IsAllDataLoaded(Action<bool> action)
    {
        float waitTime = 3.5f;
        // The flags are checked before the first wait, so data that has already loaded reports
        // true at once. Each pass takes 0.5 seconds off a 3.5-second budget, and after the seventh
        // wait it reports false without checking again.
        while (!appWarpDatabaseManager.isDataLoaded || !serverTime.isDataLoaded || !appWarpLevelsManager.isDataLoaded)
        {
            yield return new WaitForSeconds(0.5f);
            waitTime -= 0.5f;
            if(waitTime <= 0)
            {
                action(false);
                yield break;
            }
        }
        action(true);
    }

}

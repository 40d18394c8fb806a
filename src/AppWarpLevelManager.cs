/*
 * Keeps level settings and daily rewards in step with a JSON file uploaded under a fixed owner
 * name. The file's description serves as its version. When the encrypted local copy is missing or
 * its version differs, the file is downloaded, saved encrypted and parsed; otherwise the local
 * copy is used. The parsed data is then written onto the levels of LevelUnlockManager's regions
 * and into the daily reward view. isDataLoaded turns true once the levels are set, and
 * AppWarpManager waits on it.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AppWarpLevelManager : MonoBehaviour
{
    private AppWarpManager appWarpManager;
    /// <summary>
    /// Base name of both the uploaded file and the local copy under persistentDataPath/DataBase.
    /// </summary>
    public string playerDataFileName;

    public LevelDataStructure levelDataStructure;
    public bool isDataLoaded;
    private string pass = "YOUR_ES2_PASSWORD";
    // Start is called before the first frame update
    void Awake()
    {   
    }

    void Start()
    {
        appWarpManager = AppWarpManager.Instance;
        GetFileInfo();
    }

    private bool IsFileExist()
    {        
        return File.Exists(getRalativePath());
    }

    private void GetFileInfo()
    {
        string userName = "leveldataowner";        
        // Lists the files of this name owned by that user; only the first one in the list is used.
        appWarpManager.uploadService.GetFileByUser(playerDataFileName, userName, new UnityCallBack(OnGetFileInfoSuccess, OnGetFileInfoException));
    }

    private bool CompareFileData(string serverVersion)
    {
       
        string text = string.Empty;
        // Loads the local copy as one encrypted string. The parsed structure stays in
        // levelDataStructure and is what gets applied when the versions match.
        text = ES2.Load<string>((getRalativePath() + "?encrypt=true&password=" + pass)); 

        
        levelDataStructure = JsonConvert.DeserializeObject<LevelDataStructure>(text);
        if (levelDataStructure.version.Equals(serverVersion))
        {            
            return true;
        }            

        return false;
    }

    private string getRalativePath()
    {
        return Application.persistentDataPath + "/DataBase/" + playerDataFileName+ ".json";
    }

    private void OnFileDataRecieved(com.shephertz.app42.paas.sdk.csharp.upload.Upload.File file)
    {
        // The OR stops early, so a missing file is downloaded without reading anything local.
        if (!IsFileExist() || !CompareFileData(file.GetDescription()))
        {
            StartCoroutine(DownloadFile(file.GetUrl()));
        }
        else
        {
            ApplyLevelDataStructure();
        }
    }

    private void ApplyLevelDataStructure()
    {
        SetAllLevelData();
        SetDailyRewardData();
    }

    private void SetAllLevelData()
    {
        if(levelDataStructure.levels == null)
        {
            Debug.LogError("data not found");
            return;
        }
        
        RegionsData regionData = LevelUnlockManager.instance.regionsData;
        int index = 0;

        // index walks the file's levels as one flat list across the regions in order: with regions
        // of 3 and 4 levels, region 1's first level takes entry 3. Scene levels past the file's
        // last entry keep what they had.
        for (int regionIndex=0;regionIndex< regionData.regions.Length; regionIndex++)
        {
            for (int levelIndex = 0; levelIndex < regionData.regions[regionIndex].levels.Length; levelIndex++)
            {
                if (index < levelDataStructure.levels.Length)
                {
                    SetLevelData(regionData.regions[regionIndex].levels[levelIndex], levelDataStructure.levels[index]);
                }                
                index++;
            }
        }
        
        // This is set even when the file holds fewer levels than the scene.
        isDataLoaded = true;
        LevelUnlockManager.instance.OnTicketsRecieved();
    }

    private void SetLevelData(Level level, LevelData levelData)
    {
        level.ticketOnIndex = levelData.ticketOnIndex;

        // Sub-levels pair up by position, so each file entry needs at least as many sub-levels as
        // the scene level has.
        for(int i = 0; i < level.subLevels.Length; i++)
        {
            level.subLevels[i].levelSO.constraints = levelData.subLevel[i].constraints;
            level.subLevels[i].levelSO.targetPoint = levelData.subLevel[i].targetPoint;
            level.subLevels[i].levelSO.time = levelData.subLevel[i].time;
        }
    }

    private void SetDailyRewardData()
    {
        if (levelDataStructure.dailyRewards == null)
        {
            Debug.LogError("data not found");
            return;
        }

        // Rewards go in by position, so the view's list must be at least as long as the file's.
        for (int i = 0; i < levelDataStructure.dailyRewards.Length; i++)
        {
            GuiManager.instance.dailyRewardView.dailyRewards[i].reward = levelDataStructure.dailyRewards[i];
        }
    }
    private void OnGetFileInfoSuccess(object response)
    {
        com.shephertz.app42.paas.sdk.csharp.upload.Upload fileResp = (com.shephertz.app42.paas.sdk.csharp.upload.Upload)response;
        IList<com.shephertz.app42.paas.sdk.csharp.upload.Upload.File> fileList = fileResp.GetFileList();
        // An empty list applies nothing and leaves isDataLoaded false.
        if (fileList.Count > 0)
        {
            OnFileDataRecieved(fileList[0]);            
        }
    }

    private void OnGetFileInfoException(Exception e)
    {
        Debug.LogError("Exception " + e);
    }


    private IEnumerator DownloadFile(string url)
    {
        // WWW downloads the file text, and yielding it resumes once the request ends.
        WWW progressRequest = new WWW(url);
        yield return progressRequest;

        // A failed download saves and applies nothing, as a failed file lookup does.
        if (!string.IsNullOrEmpty(progressRequest.error))
        {
            yield break;
        }

        // The encrypted copy is saved before parsing, so the next start can compare versions
        // without downloading.
        ES2.Save(progressRequest.text, (getRalativePath()+ "?encrypt=true&password=" + pass));
        levelDataStructure = JsonConvert.DeserializeObject<LevelDataStructure>(progressRequest.text);

        ApplyLevelDataStructure();
    }
}

[Serializable]
public class LevelDataStructure
{
    /// <summary>
    /// Compared with the uploaded file's description to decide whether the cached copy is current.
    /// </summary>
    public string version;
    public LevelData[] levels;
    public Reward[] dailyRewards;
    public int energyUpdateTimeInSeconds;    
    public int doubleProfitAdPercentage;
}

[Serializable]
public class LevelData
{
    public int ticketOnIndex;
    public string mode;
    public SubLevelData[] subLevel;
}

[Serializable]
public class SubLevelData
{
    public int targetPoint;
    /// <summary>
    /// Newtonsoft keeps the initial values of fields that the JSON leaves out, so these default to
    /// an empty constraint list and a time of 60.
    /// </summary>
    public List<LevelConstraints> constraints = new List<LevelConstraints>();
    public int time = 60;
}

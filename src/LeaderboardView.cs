/*
 * Builds a friends leaderboard. LoadBorad clears the old rows, shows the view, and merges the
 * friends and the current user into one list ranked by descending score. It then creates one row
 * prefab per entry and starts a download of each photo. LeaderBordValue carries one entry from the
 * ranking step to row creation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public struct LeaderBordValue
{
    public int rank;
    public string score;
    public string name;
    public string photo;
    public bool isMainUser;

    public LeaderBordValue(int rank, string score, string name, string photo, bool isMainUser)
    {
        this.rank = rank;
        this.score = score;
        this.name = name;
        this.photo = photo;
        this.isMainUser = isMainUser;
    }
}

public class LeaderboardView : MonoBehaviour
{

    public GameObject mainUserItem;
    public GameObject otherUserItem;

    public Transform content;
    public UIGrid grid;

	void Start () 
    {
	
	}

    void Update()
    {
        // The Android back button closes the board unless the message popup or the in-app view is
        // open.
        if (Input.GetKeyDown(KeyCode.Escape) && Application.platform == RuntimePlatform.Android)
        {
            if (!GuiManager.instance.popUpMessagePanel.gameObject.activeSelf && !GuiManager.instance.inAppView.gameObject.activeSelf)
                this.gameObject.SetActive(false);
        }
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
    }

    public void LoadBorad(List<FacebookFriend> friends, FacebookUser user)
    {
        TrunckBoard();
        gameObject.SetActive(true);

        List<LeaderBordValue> bordValue = GetSortedList(friends, user);

        foreach (LeaderBordValue item in bordValue)
        {
            CreateItem(item.rank, item.photo, item.name, item.score, item.isMainUser);
        }

        // Asks the grid to lay out the new rows.
        grid.repositionNow = true;
		
	}

    void TrunckBoard()
    {
        // Destroy takes effect at the end of the frame, so childCount stays the same during this
        // loop.
        for (int i = 0; i < content.childCount; i++)
        {
            Destroy(content.GetChild(i).gameObject);
        }
    }

    void CreateItem(int rank, string fbPohtoURL, string name, string score, bool isMainUser = false)
    {
        GameObject go;

        if (isMainUser)
        {
            go = Instantiate(mainUserItem);
        }
        else
        {
            go = Instantiate(otherUserItem); ;
        }

        // Each row is named after its rank.
        go.name = string.Empty + rank;

        // Local position and scale are reset after parenting, so each row starts at the grid's
        // scale before the grid repositions it.
        go.transform.parent = content;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        LeaderBordItem item = go.GetComponent<LeaderBordItem>();

        item.rank.text = string.Empty + rank;
        item.name.text = name;
        item.score.text = score;

        StartCoroutine(LoadFBPhoto(fbPohtoURL, item.photo));
    }

    IEnumerator LoadFBPhoto(string url, UITexture targetTexture)
    {
        // Waits for the download, then gives the texture to the row and disposes of the request.
        WWW request = new WWW(url);

        yield return request;

        targetTexture.mainTexture = request.texture;
        request.Dispose();
        
    }

    List<LeaderBordValue> GetSortedList(List<FacebookFriend> friends, FacebookUser user)
    {
        // A missing or blank user score counts as 0, so it can be parsed.
        if (user.score == null || user.score.Equals(string.Empty) || user.score.Equals(" "))
        {
            user.score = "0";
        }
        List<LeaderBordValue> values = new List<LeaderBordValue>();
        bool isAdded = false;
        int rank = 1;

        // Repeatedly picks the highest remaining friend and removes it, which empties the list
        // passed in. The user is inserted once, just before the first friend with a lower score,
        // so on a tie the friend stays ahead. For example, friends at 50 and 30 with the user at
        // 40 give 50 rank 1, the user rank 2 and 30 rank 3.
        while (friends.Count != 0)
        {
            FacebookFriend maxFriend = friends[0];

            foreach (FacebookFriend item in friends)
            {
                // Scores are parsed as long on every comparison, and a non-numeric score makes
                // long.Parse throw.
                if (long.Parse(item.score) > long.Parse(maxFriend.score))
                {
                    maxFriend = item;
                }
            }

            if (!isAdded && long.Parse(maxFriend.score) < long.Parse(user.score))
            {
                values.Add(new LeaderBordValue(rank++, user.score, user.firstName + " " + user.lastName, user.profilePictureLink, true));
                isAdded = true;
            }
            else
            {
                values.Add(new LeaderBordValue(rank++, maxFriend.score, maxFriend.firstName + " " + maxFriend.lastName, maxFriend.profilePictureLink, false));
                friends.Remove(maxFriend);
            }
            
            
        }

        // If no friend scored lower, or there are no friends at all, the user goes last.
        if (!isAdded)
        {
            values.Add(new LeaderBordValue(rank++, user.score, user.firstName + " " + user.lastName, user.profilePictureLink, true));
        }

        return values;
    }
}

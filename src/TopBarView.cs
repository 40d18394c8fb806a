using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The bar at the top of the menus: the golden-ball counters and the title.</summary>
public class TopBarView : MonoBehaviour
{
    public Text coinsLabelMain;
    public Text coinsLabelScoreDisplay;
    public Text coinsLabelShop;
    public Text careerContentUILabel;
    public Text labelTitle;
    public Animator animator;

    void Awake()
    {
        GameManager.onGBUpdate += OnGBUpdate;
    }

    void OnDestroy()
    {
        GameManager.onGBUpdate -= OnGBUpdate;
    }

    /// <summary>Golden balls added without the total's setter (a starter pack) show at once.</summary>
    void OnGBUpdate()
    {
        // a count still running would end on the old total
        StopAllCoroutines();
        SetCoins(DataManager.instance.tableTennisData.TotalPoints);
    }

    /// <summary>Counts every coin label from one total to the other over the given time.</summary>
    public void AnimateGoldCoins(float duration, long from, long to)
    {
        StopAllCoroutines();
        StartCoroutine(CountCoins(duration, from, to));
    }

    IEnumerator CountCoins(float duration, long from, long to)
    {
        for (float time = 0; time < duration; time += Time.deltaTime)
        {
            SetCoins((long)Mathf.Lerp(from, to, time / duration));
            yield return null;
        }
        SetCoins(to);
    }

    void SetCoins(long value)
    {
        coinsLabelMain.text = string.Empty + value;
        coinsLabelScoreDisplay.text = string.Empty + value;
        coinsLabelShop.text = string.Empty + value;
        careerContentUILabel.text = string.Empty + value;
        GuiManager.instance.gameStateLabel.text = string.Empty + value;
    }

    /// <summary>The bar's shop button: opens the golden-ball store.</summary>
    public void OnShop()
    {
        GuiManager.instance.inAppView.gameObject.SetActive(true);
    }

    /// <summary>The bar's back button.</summary>
    public void OnTopBack()
    {
        GuiManager.RaiseOnTopBack();
    }

    /// <summary>Plays the bar's way out after the given delay.</summary>
    public void ReverseAnimation(float delay = 0)
    {
        StartCoroutine(Reverse(delay));
    }

    IEnumerator Reverse(float delay)
    {
        yield return new WaitForSeconds(delay);
        animator.SetTrigger("Reverse");
    }
}

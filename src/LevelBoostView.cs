/*
 * Lists the boost shop items and styles its title tab as active or inactive when shown or hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelBoostView : MonoBehaviour
{
    public LevelBoostItemView prefab;
    public Transform parent;
   
    public List<LevelBoostItemView> items;

    public Text textTitle;
    public Image textTitleBg;

    public Color activeColor, deactiveColor;

    private bool isSet;

    public void ShowView()
    {
        textTitle.color = Color.white;
        textTitleBg.color = activeColor;
        gameObject.SetActive(true);
        SetView();
    }

    public void HideView()
    {
        textTitle.color = Color.black;
        textTitleBg.color = deactiveColor;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Linear search over the items by boost type; returns null when no item has that type.
    /// </summary>
    public LevelBoostItemView GetBoostItem(BoostType type)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].boostInfo.type == type)
            {
                return items[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Pairs items[i] with boostInfos[i] by index, so items must not outnumber boostInfos and both
    /// must share one order.
    /// </summary>
    internal void SetView()
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].SetView(BoostManager.Instance.boostInfos[i]);
        }
    }

    private void CreateItems()
    {
        for (int i = 0; i < BoostManager.Instance.boostInfos.Count; i++)
        {
            LevelBoostItemView item = Instantiate(prefab, parent);
            items.Add(item);
        }
    }
}

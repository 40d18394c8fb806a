using UnityEngine;

/// <summary>The bat list: one object per bat (with its BatConfig) and the panel showing the chosen bat.</summary>
public class BatSelectionView : MonoBehaviour
{
    public GameObject[] bats;
    public GameObject batViewPanel;
    /// <summary>Opened from the match's end popup.</summary>
    public bool isFromGamePlay;

    /// <summary>The bat panel shows the chosen bat (the saved SelectedBatID) only.</summary>
    public void ShowSlectedBat()
    {
        Renderer[] batRenderers = batViewPanel.GetComponent<RacketStickerView>().batRenderers;
        for (int i = 0; i < batRenderers.Length; i++)
        {
            batRenderers[i].gameObject.SetActive(i == DataManager.instance.tableTennisData.SelectedBatID);
        }
    }
}

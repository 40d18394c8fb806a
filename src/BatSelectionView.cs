using UnityEngine;

/// <summary>The bat list: one object per bat (with its BatConfig) and the panel showing the chosen bat.</summary>
public class BatSelectionView : Tag.TT.UI.BaseView
{
    public GameObject[] bats;
    public GameObject batViewPanel;
    public UpgradeView upgradeView;
    /// <summary>Opened from the match's end popup.</summary>
    public bool isFromGamePlay;

    void OnEnable()
    {
        GuiManager.onTopBack += OnTopBack;
    }

    void OnDisable()
    {
        GuiManager.onTopBack -= OnTopBack;
    }

    void Update()
    {
        // a popup over the list takes the back key first
        if (Input.GetKeyDown(KeyCode.Escape) && !GameManager.instance.IsAnyPopupActive())
        {
            OnTopBack();
        }
    }

    /// <summary>Back: to the end popup when opened from it, else to the selection panel.</summary>
    public void OnTopBack()
    {
        if (isFromGamePlay)
        {
            isFromGamePlay = false;
            gameObject.SetActive(false);
            GuiManager.instance.gameStatePopup.AnimateForwardAlpha();
        }
        else
        {
            GuiManager.instance.StartFadeInOutAlpha(0.6f, new GameObject[] { GuiManager.instance.selectionPanel.gameObject },
                new GameObject[] { gameObject }, new GameObject[0]);
        }
    }

    /// <summary>The bat panel shows the chosen bat (the saved SelectedBatID) only.</summary>
    public void ShowSlectedBat()
    {
        Renderer[] batRenderers = batViewPanel.GetComponent<RacketStickerView>().batRenderers;
        for (int i = 0; i < batRenderers.Length; i++)
        {
            batRenderers[i].gameObject.SetActive(i == DataManager.instance.tableTennisData.SelectedBatID);
        }
    }

    /// <summary>The chosen bat (the saved SelectedBatID) is unlocked and saved.</summary>
    public void UnlockItem()
    {
        TableTennisData data = DataManager.instance.tableTennisData;
        data.BatUpgrades[data.SelectedBatID].IsUnlock = true;
        DataManager.instance.WriteData();
    }
}

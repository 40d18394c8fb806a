/*
 * Closes a dialog after any of its choices: yes loads a tournament and no creates a new one. On
 * Android, the Escape key (the back button) also closes it, but only while the pop-up message
 * panel and the in-app view are both hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageView : MonoBehaviour
{
    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape) && Application.platform == RuntimePlatform.Android && !GuiManager.instance.popUpMessagePanel.gameObject.activeSelf && !GuiManager.instance.inAppView.gameObject.activeSelf)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void OnYes()
    {
        GuiManager.instance.tournamentGui.LoadTournament();
        gameObject.SetActive(false);
    }
    public void OnNo()
    {
        GuiManager.instance.tournamentGui.CreateNewTournament();
        gameObject.SetActive(false);
    }
    public void OnClose()
    {
        gameObject.SetActive(false);
    }
}

using UnityEngine;

/// <summary>The selection panel of the menus, from which the bat and room screens open.</summary>
public class SelectionView : MonoBehaviour
{
    public Animator animator;

    /// <summary>Shakes the panel, as a closing screen lands on it.</summary>
    public void Shaking()
    {
        animator.SetTrigger("Shake");
    }

    /// <summary>The bats button: the bat list comes in over the top bar as the panel goes.</summary>
    public void OnBatSelections()
    {
        GuiManager.instance.StartFadeInOutAlpha(0.6f, new GameObject[] { GuiManager.instance.batSelectionListPanel.gameObject },
            new GameObject[] { gameObject }, new GameObject[] { GuiManager.instance.topBarView.gameObject });
    }
}

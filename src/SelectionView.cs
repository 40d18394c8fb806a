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
}

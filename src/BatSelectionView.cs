using UnityEngine;

/// <summary>The bat list: one object per bat (with its BatConfig) and the panel showing the chosen bat.</summary>
public class BatSelectionView : MonoBehaviour
{
    public GameObject[] bats;
    public GameObject batViewPanel;
}

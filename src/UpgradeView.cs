using UnityEngine;

/// <summary>The bat list's upgrade panel.</summary>
public class UpgradeView : MonoBehaviour
{
    public void OnUpgradeClose()
    {
        gameObject.SetActive(false);
    }
}

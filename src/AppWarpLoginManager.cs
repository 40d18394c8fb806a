using UnityEngine;

/// <summary>
/// Calls LoginOnFacebook once at start.
/// </summary>
public class AppWarpLoginManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        LoginOnFacebook();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LoginOnFacebook()
    {
    }
}

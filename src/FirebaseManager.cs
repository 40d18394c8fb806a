/*
 * Publishes the component through a static field and keeps three path constants under Promotion.
 */
using JsonFx.Json;
using UnityEngine;

public class FirebaseManager : MonoBehaviour
{
    public static FirebaseManager Instance;

    private const string PATH_PROMOTION_API = "Promotion/API_VERSION";
    private const string PATH_PROMOTION_DATA = "Promotion/Data";
    private const string PATH_PROMOTION_IMAGE = "Promotion/";

    private void Awake()
    {
        // Each later Awake replaces this reference.
        Instance = this;
    }

    private void Update()
    {
        
    }
}

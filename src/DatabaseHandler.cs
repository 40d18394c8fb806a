/*
 * Publishes the latest awakened instance as Instance; AddEnergy changes serverPlayerData locally,
 * which must be assigned beforehand.
 */
using UnityEngine;

public class DatabaseHandler : MonoBehaviour
{
    public static DatabaseHandler Instance;
    public ServerPlayerData serverPlayerData;
    bool IsFbConnected = false;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    public void AddEnergy(int energyCount)
    {
        serverPlayerData.energy += energyCount;
    }
}

/*
 * Serializable trio of bat stats; the constructor overwrites the default of 60 each field starts
 * with.
 */
using UnityEngine;
[System.Serializable]
public class LevelBatConfig
{
    public int speed = 60;
    public int spin = 60;
    public int control = 60;

    public LevelBatConfig(int speed, int spin, int control)
    {
        this.speed = speed;
        this.spin = spin;
        this.control = control;
    }
}

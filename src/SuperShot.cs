/*
 * Meter filling toward a target: Init empties it, CanPerform holds only when full, and
 * ResetIfActive empties it only once isActive was set.
 */
using UnityEngine;

[System.Serializable]
public class SuperShot
{
    public bool isActive;
    public int current;
    public int target;

    public SuperShot()
    {

    }

    public void Init(int target)
    {
        this.target = target;
        this.current = 0;
        isActive = false;
    }

    public void ResetIfActive()
    {
        if(isActive == true)
        {
            current = 0;
            isActive = false;
        }
    }

    public void Fill(int val)
    {
        // Negative values drain it; current 8, target 10 and Fill(5) give 10.
        current = Mathf.Clamp(current + val, 0, target);
    }

    public bool CanPerform()
    {
        return (current == target);
    }

    public float GetNormalizeProgress()
    {
        return ((float)current / (float)target);
    }
}

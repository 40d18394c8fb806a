/*
 * Computes a launch velocity that reaches a target after a whole number of fixed physics steps,
 * and shows a hit particle at the ball when effects are on.
 */
using UnityEngine;

public class BaseLevelPlayer : MonoBehaviour
{
    public LevelPlayerType type;

    public GameObject ballHitParticle;

    public virtual void StartService()
    {
    }

    /// <summary>
    /// Solves end = start + n·v·dt + n(n+1)/2·g·dt² for v, with n = lob × ceil(time/dt); e.g. time
    /// 0.5, dt 0.02 and lob 1 give n = 25.
    /// </summary>
    protected Vector3 GetVelocity(Vector3 startingPosition, Vector3 targetPosition, float lob, float time)
    {
        float timeStep = Time.fixedDeltaTime;

        float steps = Mathf.Ceil(time / timeStep);

        float lobSteps = lob * steps;

        Vector3 gravityPerStep = timeStep * timeStep * Physics.gravity;

        Vector3 end = targetPosition;
        Vector3 start = startingPosition;

        Vector3 result = ((start + (((lobSteps * lobSteps) + lobSteps) * gravityPerStep) / 2f) - end) * -1f / lobSteps / timeStep;
        result = CorrectPhysicsVelocity(result);
        return result;
    }

    private Vector3 CorrectPhysicsVelocity(Vector3 velocity)
    {
        // Truncates each component toward zero at five decimals, so 1.2345678 becomes 1.23456.
        int value = (int)(velocity.x * 100000.0f);
        velocity.x = ((float)value) / 100000f;
        value = (int)(velocity.y * 100000.0f);
        velocity.y = ((float)value) / 100000f;
        value = (int)(velocity.z * 100000.0f);
        velocity.z = ((float)value) / 100000f;
        return velocity;
    }

    protected void CommonTaskAfterHit()
    {
        if(GameManager.instance.isSpecialEffectsOn)
        {
            ballHitParticle.transform.position = LevelBall.Instance.transform.position;
            ballHitParticle.SetActive(true);
        }
    }
}

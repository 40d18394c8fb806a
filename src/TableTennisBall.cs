using UnityEngine;

/// <summary>
/// The match's ball. Its contacts with the table halves, the net and anything else are counted on
/// ScoreControler and ruled as the level's ball rules them: a bounce on the wrong half, a second
/// bounce or a ball off the table ends the point.
/// </summary>
public class TableTennisBall : MonoBehaviour
{
    public static TableTennisBall instance;

    public Transform net;
    public TrailRenderer trail;
    public GameObject powerShotParticle;

    /// <summary>0 is the net, 1 the AI's half, 2 the player's half, as the level's ball has them.</summary>
    private string[] validTags = new string[] { "Net", "SideAI", "SidePlayer" };

    void Awake()
    {
        instance = this;
    }

    internal Transform GetTransform()
    {
        return transform;
    }

    public void DisablePowerShotParticle()
    {
        if (GameManager.instance.isSpecialEffectsOn)
            powerShotParticle.SetActive(false);
    }

    /// <summary>During service a net touch counts once the ball has bounced, for the let below.</summary>
    void OnTriggerEnter(Collider other)
    {
        if (!GameManager.instance.isServiceOver && other.transform.CompareTag(validTags[0]) && ScoreControler.instance.collisionCounter > 0)
            ScoreControler.instance.isTriggerNet = true;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (!GameManager.instance.isGameRunning || !ScoreControler.instance.canDetectCollision || GameManager.instance.isGameOver)
            return;

        string tag = collision.transform.tag;
        int counter = ++ScoreControler.instance.collisionCounter;

        // A serve that touched the net and then lands on the receiver's half is a let: served again, no point.
        if (!GameManager.instance.isServiceOver && ScoreControler.instance.isTriggerNet && counter == 2 && tag.Equals(HalfOf(Receiver())))
        {
            GameManager.instance.isGameRunning = false;
            GuiManager.instance.ShowFaultInstruction("LET");
            ScoreControler.instance.StartService(2f);
            return;
        }

        CheckCollision(tag, counter);
    }

    /// <summary>The side whose turn it is receives; the other side hit the ball last.</summary>
    HitTurn Receiver()
    {
        return GameManager.instance.isPlayerTurn ? HitTurn.PLAYER : HitTurn.AI;
    }

    string HalfOf(HitTurn side)
    {
        return side == HitTurn.PLAYER ? validTags[2] : validTags[1];
    }

    void CheckCollision(string tag, int counter)
    {
        HitTurn receiver = Receiver();
        HitTurn hitter = receiver == HitTurn.PLAYER ? HitTurn.AI : HitTurn.PLAYER;

        if (!GameManager.instance.isServiceOver)
        {
            // A serve bounces on the server's half, then on the receiver's; a third contact is the server's point.
            if (counter > 2)
            {
                ScoreControler.instance.UpdatePoints(hitter);
            }
            else if (!tag.Equals(HalfOf(counter == 1 ? hitter : receiver)))
            {
                ScoreControler.instance.UpdatePoints(receiver);
                if (!GameManager.instance.isGameOver)
                    GuiManager.instance.ShowFaultInstruction("Fault, Don't hit the ball directly");
            }
        }
        else if (counter > 1 && (System.Array.IndexOf(validTags, tag) < 0 || tag.Equals(HalfOf(receiver))))
        {
            // A second bounce, or a ball off the table after the bounce, is the hitter's point.
            ScoreControler.instance.UpdatePoints(hitter);
        }
        else if (!tag.Equals(HalfOf(receiver)))
        {
            ScoreControler.instance.UpdatePoints(receiver);
        }
    }
}

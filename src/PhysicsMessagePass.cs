/*
 * Forwards each physics step in which a collider stays in this trigger to levelReturnBoard, tagged
 * with this board part's type.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PhysicsMessagePass : MonoBehaviour
{
    public BoardType type;
    public LevelReturnBoard levelReturnBoard;

    private void OnTriggerStay(Collider col)
    {
        levelReturnBoard.OnTriggerStayCustom(col, type);
    }
}

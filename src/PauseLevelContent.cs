/*
 * Forwards the end of the pause animation to the gameplay level view.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class PauseLevelContent : MonoBehaviour
{
    public void OnAnimationOver()
    {
        GuiManager.instance.gamePlayLevelView.OnPauseAnimationOver();
    }
}

// Stand-in for Spine's Unity runtime (Spine.Unity.SkeletonAnimation): holds the animation it is
// told to play; nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public string AnimationName;
    }
}

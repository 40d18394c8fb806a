using UnityEngine;

namespace Tag.TT.UI
{
    /// <summary>A screen: showing it shows its object, hiding it hides the object.</summary>
    public class BaseView : MonoBehaviour
    {
        public virtual void ShowView()
        {
            gameObject.SetActive(true);
        }

        public virtual void HideView()
        {
            gameObject.SetActive(false);
        }
    }
}

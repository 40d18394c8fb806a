/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class NewBehaviourScript : MonoBehaviour
{   
}

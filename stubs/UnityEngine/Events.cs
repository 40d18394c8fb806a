// Stand-in for UnityEngine.Events: src names the namespace in using directives only, so it holds
// just UnityAction.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

// Stand-in for the Unity engine (UnityEngine.UI): the namespace two files import; nothing of it is used.
namespace UnityEngine.UI
{
    public static class LayoutRebuilder
    {
    }
}

// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI. Nothing is drawn; a button is pressed
// when the host names its caption (s_pressed), and the first Button drawn with that caption takes it.
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
    }

    public static class GUI
    {
        // Set by the host: the caption of the button the player presses.
        public static string s_pressed;

        public static bool Button(Rect position, string text)
        {
            if (text == null || text != s_pressed)
            {
                return false;
            }
            s_pressed = null;
            return true;
        }

        public static void Label(Rect position, string text) { }
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static void Label(string text, params GUILayoutOption[] options) { }
    }
}

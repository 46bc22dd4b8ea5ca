// Stand-in for the Unity engine, not the engine itself: scene loading and the UI texts, with only
// the members that the scripts in src/ call.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame the host's builder for scene index makes the new scene.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}

namespace TMPro
{
    // GameRule names this namespace and uses nothing of it; a namespace exists only with a type in it.
    internal static class Namespace
    {
    }
}

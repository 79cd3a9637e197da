// Part of the plain stand-in for the Unity engine: what the scripts call of SceneManagement and UI.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
        // Takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.nextScene = sceneBuildIndex;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

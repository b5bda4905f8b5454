// Stand-in for the Unity engine's UI and scene loading
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static Scene active;
        /// <summary>
        /// Switches at once, unlike Unity, which loads next frame.
        /// </summary>
        public static void LoadScene(string name) => active.name = name;
        public static Scene GetActiveScene() => active;
    }
}

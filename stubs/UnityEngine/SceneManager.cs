// Stand-in for Unity's scene loading: a scene is built by the builder the host registered under
// its name (Player.RegisterScene); loading one destroys what DontDestroyOnLoad does not keep.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Called during a frame, the load happens at the frame's end, as in Unity.</summary>
        public static void LoadScene(string sceneName)
        {
            if (Player.inFrame)
            {
                Player.pendingScene = sceneName;
            }
            else
            {
                Player.Load(sceneName);
            }
        }
    }
}

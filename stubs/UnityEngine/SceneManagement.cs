// Stands in for the Unity engine: scenes, registered by the host per build index and switched at
// the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public class AsyncOperation : YieldInstruction { }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Host.RequestScene(sceneBuildIndex); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Host.RequestScene(sceneBuildIndex);
            return new AsyncOperation();
        }

        public static Scene GetActiveScene() { return new Scene { buildIndex = Host.activeScene }; }
    }
}

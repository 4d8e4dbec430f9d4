// Stands in for the Unity engine: scenes, registered by the host per build index and switched at
// the end of the frame.
namespace UnityEngine.SceneManagement
{
    public class AsyncOperation : YieldInstruction { }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Host.RequestScene(sceneBuildIndex); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Host.RequestScene(sceneBuildIndex);
            return new AsyncOperation();
        }
    }
}

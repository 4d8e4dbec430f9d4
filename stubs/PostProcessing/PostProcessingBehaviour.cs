// Stands in for the post-processing stack, a renderer effect: the profile's switches, nothing drawn.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }

    public class PostProcessingProfile : ScriptableObject
    {
        public ChromaticAberrationModel chromaticAberration = new ChromaticAberrationModel();
    }

    [System.Serializable]
    public class ChromaticAberrationModel
    {
        public bool enabled;
    }

    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) { Object.DestroyImmediate(obj); }
    }
}

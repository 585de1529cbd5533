// Stand-in for the one post-processing helper MaterialFactory calls: GraphicsUtils.Destroy, which
// destroys an engine object (in play mode, at the end of the frame).
namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            Object.Destroy(obj);
        }
    }
}

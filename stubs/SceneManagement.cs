// Stand-ins for UnityEngine.SceneManagement: scenes are the host's, registered by build index and
// name with the code that builds their objects (see Host). LoadScene takes effect at the end of
// the frame; objects marked DontDestroyOnLoad survive it.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string m_Name;
        readonly int m_BuildIndex;

        internal Scene(string name, int buildIndex)
        {
            m_Name = name;
            m_BuildIndex = buildIndex;
        }

        public string name { get { return m_Name; } }

        public int buildIndex { get { return m_BuildIndex; } }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }

        public static void LoadSceneAsync(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }

        public static Scene GetActiveScene() { return Engine.ActiveScene(); }
    }

    public static class SceneUtility
    {
        public static string GetScenePathByBuildIndex(int buildIndex)
        {
            Engine.SceneEntry entry;
            return Engine.s_Scenes.TryGetValue(buildIndex, out entry) ? "Assets/Scenes/" + entry.name + ".unity" : "";
        }
    }
}

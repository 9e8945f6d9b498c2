// Stand-in for the Unity engine: scenes by build index. The host registers how each scene is
// built, as the engine's scene files would hold it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }

        public GameObject[] GetRootGameObjects()
        {
            return Engine.objects.Where(o => o.transform.parent == null).ToArray();
        }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        private static int active = -1;
        private static int pending = -1;

        public static void RegisterScene(int buildIndex, Action build) => builders[buildIndex] = build;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        /// <summary>
        /// Takes effect at the start of the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        internal static void BuildPendingScene()
        {
            if (pending < 0)
            {
                return;
            }
            while (Engine.objects.Count > 0)
            {
                Engine.DestroyNow(Engine.objects[0]);
            }
            active = pending;
            pending = -1;
            builders[active]();
        }
    }
}

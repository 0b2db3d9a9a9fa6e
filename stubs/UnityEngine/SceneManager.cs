// Plain stand-in for the Unity engine: scenes by build index, built by the builders that the host gives.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    internal class Scene
    {
        public int BuildIndex;
        public readonly List<GameObject> Roots = new List<GameObject>();
    }

    public static class SceneManager
    {
        public static Action[] Builders = new Action[0];
        internal static readonly List<Scene> OpenScenes = new List<Scene>();
        internal static Scene BuildingScene;
        internal static Scene Current => BuildingScene ?? (OpenScenes.Count > 0 ? OpenScenes[OpenScenes.Count - 1] : null);

        public static void LoadScene(int parSceneBuildIndex) => LoadSceneAsync(parSceneBuildIndex, LoadSceneMode.Single);

        /// <summary>
        /// Unlike Unity, which finishes loading in a later frame, this stub builds the scene and
        /// awakens its roots before returning, even when called through LoadScene.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int parSceneBuildIndex, LoadSceneMode parMode)
        {
            if (parMode == LoadSceneMode.Single)
                foreach (Scene openScene in OpenScenes.ToArray())
                    Unload(openScene);
            Scene scene = new Scene { BuildIndex = parSceneBuildIndex };
            OpenScenes.Add(scene);
            BuildingScene = scene;
            Builders[parSceneBuildIndex]();
            BuildingScene = null;
            foreach (GameObject root in scene.Roots.ToArray())
                root.Awaken();
            return new AsyncOperation();
        }

        public static AsyncOperation UnloadSceneAsync(int parSceneBuildIndex)
        {
            foreach (Scene scene in OpenScenes.ToArray())
                if (scene.BuildIndex == parSceneBuildIndex)
                    Unload(scene);
            return new AsyncOperation();
        }

        private static void Unload(Scene parScene)
        {
            OpenScenes.Remove(parScene);
            foreach (GameObject root in parScene.Roots)
                root.MarkDestroyed();
        }
    }
}

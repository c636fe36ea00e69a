using System.Collections.Generic;
using TAssetBundle;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// What each scene that the code loads holds: its root objects and the program's components on
    /// them, with the values the scene would have given their fields.
    /// </summary>
    public static class Scenes
    {
        public const string FirstScene = "0.AssetLoader";
        private const string Bundled = "Assets/_AssetBundle/";

        public static void Register()
        {
            StandIn.RegisterPrefab(Bundled + "Prefabs/FastLineRenderer.prefab", () => new GameObject("FastLineRenderer"));
            StandIn.RegisterPrefab(Bundled + "Prefabs/BallShadow.prefab", () => new GameObject("BallShadow"));
            StandIn.RegisterPrefab("Assets/Prefabs/AssetBundleInfo.prefab", AssetBundleInfoPrefab);
            StandIn.RegisterScene(FirstScene, AssetLoaderScene);
        }

        private static SceneAssetRef SceneRef(string name)
        {
            return new SceneAssetRef(Bundled + "Scenes/" + name + ".unity");
        }

        private static GameObject AssetBundleInfoPrefab()
        {
            var go = new GameObject("AssetBundleInfo");
            var info = go.AddComponent<AssetBundleInfo>();
            info.listAssetRef = new List<AssetRef> { new AssetRef(Bundled + "Prefabs/BallShadow.prefab") };
            info.listMatRef = new List<AssetRef>();
            info.pfFastLineRenderer = new AssetRef(Bundled + "Prefabs/FastLineRenderer.prefab");
            info.listScene = new List<SceneAssetRef> { SceneRef("1.ChooseMode"), SceneRef("3.GUI") };
            return go;
        }

        private static void AssetLoaderScene()
        {
            var loader = new GameObject("AssetLoader").AddComponent<UIFirstSceneAssetLoader>();
            loader.sceneChooseMode = SceneRef("1.ChooseMode");
            StandIn.TryGetPrefab("Assets/Prefabs/AssetBundleInfo.prefab", out loader.assetBundleInfo);
        }
    }
}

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
            StandIn.RegisterPrefab(Bundled + "Prefabs/Ball.prefab", BallPrefab);
            StandIn.RegisterPrefab(Bundled + "Prefabs/BallShadow.prefab", () => new GameObject("BallShadow"));
            StandIn.RegisterPrefab(Bundled + "Prefabs/GreenGrid.prefab", GreenGridPrefab);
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
            info.listAssetRef = new List<AssetRef>
            {
                new AssetRef(Bundled + "Prefabs/Ball.prefab"),
                new AssetRef(Bundled + "Prefabs/BallShadow.prefab"),
                new AssetRef(Bundled + "Prefabs/GreenGrid.prefab"),
            };
            info.listMatRef = new List<AssetRef>();
            info.pfFastLineRenderer = new AssetRef(Bundled + "Prefabs/FastLineRenderer.prefab");
            info.listScene = new List<SceneAssetRef> { SceneRef("1.ChooseMode"), SceneRef("3.GUI") };
            return go;
        }

        // A golf ball (radius 21.35 mm: the engine's unit sphere scaled) on the Ball layer.
        private static GameObject BallPrefab()
        {
            var go = new GameObject("Ball") { layer = LayerMask.NameToLayer("Ball") };
            go.transform.localScale = Vector3.one * 0.0427f;
            go.AddComponent<Rigidbody>();
            go.AddComponent<SphereCollider>();
            go.AddComponent<MeshRenderer>();
            go.AddComponent<Ball>().ballShadowPrefabName = "BallShadow";
            return go;
        }

        private static GameObject GreenGridPrefab()
        {
            var go = new GameObject("GreenGrid");
            go.AddComponent<MeshRenderer>();
            go.AddComponent<GridController>();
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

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
            StandIn.RegisterPrefab(Bundled + "Prefabs/Tee.prefab", () => new GameObject("Tee").AddComponent<TeeController>().gameObject);
            StandIn.RegisterPrefab(Bundled + "Prefabs/NewFlag.prefab", () => new GameObject("NewFlag").AddComponent<FlagController>().gameObject);
            StandIn.RegisterPrefab(Bundled + "Prefabs/GimmeCircle.prefab", () => new GameObject("GimmeCircle").AddComponent<ConcedeLineController>().gameObject);
            StandIn.RegisterPrefab(Bundled + "Prefabs/ChangeScreen.prefab", ChangeScreenPrefab);
            StandIn.RegisterPrefab("Assets/Prefabs/AssetBundleInfo.prefab", AssetBundleInfoPrefab);
            StandIn.RegisterPrefab("Assets/Prefabs/ProjectUI.prefab", ProjectUIPrefab);
            StandIn.RegisterScene(FirstScene, AssetLoaderScene);
            ChooseModeScene.Register();
            StandIn.RegisterScene("2.Strokes", StrokesScene);
            StandIn.RegisterScene("DrivingrangeNew", DrivingRangeScene);
            GameSelectScenes.Register();
            CourseScenes.Register();
            KioskScenes.Register();
        }

        // A serialized field as the scene file sets it (most are private).
        internal static void Set(object target, string field, object value)
        {
            for (System.Type t = target.GetType(); t != null; t = t.BaseType)
            {
                System.Reflection.FieldInfo f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
            }
            throw new System.MissingFieldException(target.GetType().Name, field);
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
                new AssetRef(Bundled + "Prefabs/Tee.prefab"),
                new AssetRef(Bundled + "Prefabs/NewFlag.prefab"),
                new AssetRef(Bundled + "Prefabs/GimmeCircle.prefab"),
                new AssetRef(Bundled + "Prefabs/ChangeScreen.prefab"),
                new AssetRef(Bundled + "Prefabs/Ball_TeeShot.prefab"),
                new AssetRef(Bundled + "Prefabs/TopViewCamera.prefab"),
            };
            info.listMatRef = new List<AssetRef>();
            info.pfFastLineRenderer = new AssetRef(Bundled + "Prefabs/FastLineRenderer.prefab");
            info.listScene = new List<SceneAssetRef> { SceneRef("1.ChooseMode"), SceneRef("3.GUI"), SceneRef("DrivingrangeNew"), SceneRef("Wingedfoot") };
            return go;
        }

        // A golf ball (radius 21.35 mm: the engine's unit sphere scaled) on the Ball layer.
        internal static GameObject BallPrefab()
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

        // The fade between views: a raw image over the screen.
        private static GameObject ChangeScreenPrefab()
        {
            var go = new GameObject("ChangeScreen");
            go.AddComponent<UnityEngine.UI.RawImage>();
            go.AddComponent<ChangeScreenController>();
            return go;
        }

        // The projector screen: its in-game part holds the shot HUD and the driving range minimap.
        private static GameObject ProjectUIPrefab()
        {
            var go = new GameObject("ProjectUI");
            var ui = go.AddComponent<ProjectUI>();
            ui.goInGame = new GameObject("InGame");
            ui.goInGame.transform.SetParent(go.transform);
            var hud = ui.goInGame.transform;
            var shotInfo = new GameObject("ShotInfo");
            shotInfo.SetActive(false);
            shotInfo.transform.SetParent(hud);
            var info = shotInfo.AddComponent<UiShotInfo>();
            // The target-length labels sit in boxes of their own, which the code shows and hides.
            info.lblGreenAttackTargetLangeth = LabelInBox(shotInfo.transform, "TargetLength");
            info.lblGreenAttackTargetLangeth2 = LabelInBox(shotInfo.transform, "TargetLength2");
            shotInfo.SetActive(true);
            new GameObject("ShotRange").AddComponent<UiShotRange>().transform.SetParent(hud);
            new GameObject("ShotCarryRange").AddComponent<UiShotCarryRange>().transform.SetParent(hud);
            new GameObject("ShotRemainRange").AddComponent<UiShotRemainRange>().transform.SetParent(hud);
            var miniMap = new GameObject("MiniMap");
            miniMap.AddComponent<Canvas>();
            miniMap.AddComponent<DrivingRangeMiniMap>().transform.SetParent(hud);
            // The minimap's tee marker, 140 px from the left and 60 px up on the 1920 x 1080 screen, as the UI camera sees it.
            var strokeUi = new GameObject("StrokeUiObject");
            strokeUi.SetActive(false);
            strokeUi.transform.SetParent(hud);
            var teeMark = new GameObject("MiniMapTeePosition").transform;
            teeMark.SetParent(strokeUi.transform);
            teeMark.position = new Vector3((140f / 1920f * 2f - 1f) * 16f / 9f, 60f / 1080f * 2f - 1f, 1f);
            strokeUi.AddComponent<StrokeUiObject>().TeePositionNGUI = teeMark;
            strokeUi.SetActive(true);
            return go;
        }

        private static UILabel LabelInBox(Transform parent, string name)
        {
            var box = new GameObject(name);
            box.transform.SetParent(parent);
            var label = new GameObject("Label").AddComponent<UILabel>();
            label.transform.SetParent(box.transform);
            return label;
        }

        // The game scene: the scene loader, the fade screen, the game camera and the in-game HUD.
        private static void StrokesScene()
        {
            new GameObject("SceneLoader").AddComponent<SceneLoader>();
            new GameObject("SceneBlinder").AddComponent<SceneBlinder>();
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().gameObject.AddComponent<CameraController>();
            var gui = new GameObject("GUIManager");
            gui.SetActive(false);
            foreach (var ui in new[] { typeof(UI_Ball_Point), typeof(UI_DrivingRange_Time), typeof(UI_Common_OneBtnPopup) })
            {
                var screen = new GameObject(ui.Name);
                screen.SetActive(false);
                screen.transform.SetParent(gui.transform);
                screen.AddComponent(ui);
            }
            // The one-button notice's OK, which closes it.
            Transform notice = gui.transform.Find(nameof(UI_Common_OneBtnPopup));
            GameSelectScenes.Button(notice, "OkBtn", notice.GetComponent<UI_Common_OneBtnPopup>(), "OnClickOKBtn");
            CourseScenes.Screens(gui.transform);
            GameSelectScenes.RoundHud(gui.transform);
            SideJobScenes.Strokes(gui.transform);
            gui.AddComponent<GUIManager>();
            // NGUI's camera: orthographic, the screen's height two units.
            var uiCamera = new GameObject("UICamera").AddComponent<Camera>();
            uiCamera.orthographic = true;
            uiCamera.orthographicSize = 1f;
            uiCamera.transform.SetParent(gui.transform);
            gui.GetComponent<GUIManager>()._uiCamera = uiCamera;
            StandIn.TryGetPrefab("Assets/Prefabs/ProjectUI.prefab", out gui.GetComponent<GUIManager>()._ProjectUI);
            gui.SetActive(true);
            // The scene a game starts from holds the result screen; the game scene adds its own only where there is none.
            if (!UiResult.i)
                new GameObject("UiResult").AddComponent<UiResult>();
            // The kiosk's first scene holds its own sleep prompt.
            if (!UiSensorSleep.i)
                new GameObject("UiSensorSleep").AddComponent<UiSensorSleep>();
            new GameObject("ScreenLog").AddComponent<ScreenLog>();
        }

        // The driving range map: a flat fairway 320 m long from behind the tee, the tees, the cup and the area of
        // its one hole, the sun, and the range's scene settings.
        private static void DrivingRangeScene()
        {
            var data = new TerrainData { heightmapResolution = 33, size = new Vector3(320f, 10f, 320f) };
            data.SetHeights(0, 0, new float[33, 33]);
            data.terrainLayers = new[] { new TerrainLayer { diffuseTexture = new Texture2D(1, 1) { name = "FWY_grass" } } };
            var terrain = new GameObject("Terrain");
            terrain.transform.position = new Vector3(-160f, 0f, -20f);
            terrain.AddComponent<Terrain>().terrainData = data;
            terrain.AddComponent<TerrainCollider>();

            var hole = new GameObject("hole_1").transform;
            hole.SetParent(new GameObject("marks").transform);
            foreach (string tee in new[] { "white", "red", "blue", "black", "green" })
                new GameObject(tee).transform.SetParent(hole);
            var cup = new GameObject("hole_cup").transform;
            cup.SetParent(hole);
            cup.position = new Vector3(0f, 0f, 250f);
            // The contests' marks of the hole's cup and tee.
            var mark = new GameObject("Hole").transform;
            mark.SetParent(new GameObject("Holes").transform);
            mark.position = cup.position;
            new GameObject("StartPosition");
            // The hole's area (in bounds) under the range's middle 100 m, as a course map has it for a round played here.
            var area = new GameObject("Inbound_1") { layer = LayerMask.NameToLayer("Inbound") };
            area.transform.position = new Vector3(0f, -2f, 140f);
            area.AddComponent<BoxCollider>().size = new Vector3(100f, 0.2f, 320f);

            new GameObject("Directional Light").AddComponent<Light>();
            new GameObject("DrivingRangeController").AddComponent<DrivingRangeController>();
            CourseScenes.PracticeTargets();
        }
    }
}

using System.Reflection;
using UnityEngine;
using static Player.Scenes;

namespace Player
{
    /// <summary>
    /// The course scenes the modes load besides the driving range, the practice targets the practice
    /// modes look up on the range map, the GUI's course, short-game and contest screens, and the
    /// prefabs and resources only those modes ask for.
    /// </summary>
    public static class CourseScenes
    {
        private const string Bundled = "Assets/_AssetBundle/";
        // Wingedfoot's pars (its course file), and each par's length from the white tee to the cup in metres.
        private const string WingedfootPars = "443454344435445353";
        private static readonly float[] LengthByPar = { 0f, 0f, 0f, 150f, 340f, 470f };
        private const float HoleSpacing = 120f;

        public static void Register()
        {
            // The tee-shot practice's ball: the golf ball under its own name.
            StandIn.RegisterPrefab(Bundled + "Prefabs/Ball_TeeShot.prefab", () =>
            {
                GameObject go = Scenes.BallPrefab();
                go.name = "Ball_TeeShot";
                return go;
            });
            StandIn.RegisterScene("Wingedfoot", WingedfootScene);
            // The players' pins that the short games' close-up of the cup shows (art: blank).
            for (int n = 1; n <= 6; n++)
            {
                string pin = n + "P_Pin";
                StandIn.RegisterResource("Games/Rounding/Prefabs/" + pin, () => new GameObject(pin));
            }
            StandIn.RegisterPrefab(Bundled + "Prefabs/TopViewCamera.prefab", () =>
            {
                var camera = new GameObject("TopViewCamera").AddComponent<Camera>();
                camera.orthographic = true;
                return camera.gameObject;
            });
        }

        // The course minimaps, the short games' screens and the hole-end scorecard of the GUI manager (closed), with the
        // markers and rows for each of the six players and the scorecard's 18 holes; the near-pin scorecard's close button.
        internal static void Screens(Transform gui)
        {
            foreach (var type in new[] { typeof(UI_Minimap), typeof(UI_Minimap_ShortGame) })
                Rows<UISprite>(Screen(gui, type), "playerPointList");
            Rows<UI_ShortGame_PlayerInfo_Item>(Screen(gui, typeof(UI_ShortGame_PlayerInfo)), "playerUI");
            Rows<UIWidget>(Screen(gui, typeof(UI_ShortGame_Start)), "playerColorWidget");
            // The remaining distance grows as the ball nears the cup along a straight curve.
            Set(Screen(gui, typeof(UI_ShortGame_Remain_Distance)), "rateCurve",
                new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)));
            foreach (var type in new[] { typeof(UI_HoleDistanceHeight), typeof(UI_ShortGame_Fly_Distance),
                typeof(UI_Stroke_Result_Score), typeof(UI_Shot_Result) })
                Screen(gui, type);
            Rows<Item_PlayerInfo>(Screen(gui, typeof(UI_NearPin_PlayerInfo)), "playerUI", 6, typeof(Item_PlayerInfo_NearPin));
            Rows<UIWidget>(Screen(gui, typeof(UI_NearPin_Start)), "playerColorWidget");
            Component nearPinCard = Screen(gui, typeof(UI_ScoreCard_NearPin));
            Rows<UILabel>(nearPinCard, "holeList", 18);
            Child(nearPinCard, "CloseBtn", Vector3.zero).gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate((MonoBehaviour)nearPinCard, "CloseUI"));
            var cards = Rows<ScoreCardItem>(nearPinCard, "itemList", 6, typeof(Item_ScoreCard_NearPin));
            for (int n = 0; n < cards.Count; n++)
            {
                Set(cards[n], "playerIdx", n + 1);
                // Each hole's distance and best mark.
                System.Type hole = typeof(Item_ScoreCard_NearPin).GetNestedType("Hole", BindingFlags.NonPublic);
                var holes = (System.Collections.IList)System.Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(hole));
                for (int h = 1; h <= 18; h++)
                {
                    object entry = System.Activator.CreateInstance(hole, true);
                    hole.GetField("distance").SetValue(entry, Child(cards[n], "distance" + h, Vector3.zero).gameObject.AddComponent<UILabel>());
                    hole.GetField("bestIcon").SetValue(entry, Child(cards[n], "best" + h, Vector3.zero).gameObject);
                    holes.Add(entry);
                }
                Set(cards[n], "holeList", holes);
            }
            Component card = Screen(gui, typeof(UI_Game_ScoreCard18_View_VC));
            Rows<UILabel>(card, "holeCountLabel", 18);
            Rows<UILabel>(card, "parCountLabel", 18);
            foreach (var player in Rows<UI_ScorePlayer_Item>(card, "playerList"))
                Rows<UI_ScoreHole_Item>(player, "holeList", 18);
        }

        private static Component Screen(Transform gui, System.Type type)
        {
            var screen = new GameObject(type.Name);
            screen.SetActive(false);
            screen.transform.SetParent(gui);
            return screen.AddComponent(type);
        }

        private static System.Collections.Generic.List<T> Rows<T>(Component screen, string field, int count = 6, System.Type row = null) where T : Component
        {
            var rows = new System.Collections.Generic.List<T>();
            for (int n = 1; n <= count; n++)
                rows.Add((T)Child(screen, field + n, Vector3.zero).gameObject.AddComponent(row ?? typeof(T)));
            Set(screen, field, rows);
            return rows;
        }

        // A serialized field the scene gives its value.

        // A course of 18 holes side by side, each played up the z axis from its tees (x = (n - 1) * 120) to its cup:
        // rough all over, a 40 m fairway, a green of radius 15 m round the cup and the tee ground, on ground rising
        // gently toward the greens; each hole's tees, landing point (ip_0) and cup under marks/hole_n, and its area
        // (an Inbound object named for it). Holes/Hole and StartPosition mark hole 1's cup and tee for the contests; the
        // range's settings for the range played on the course.
        private static void WingedfootScene()
        {
            int holes = WingedfootPars.Length;
            var origin = new Vector3(-HoleSpacing / 2f, 0f, -40f);
            var data = new TerrainData { heightmapResolution = 33, size = new Vector3(holes * HoleSpacing, 20f, 560f) };
            var heights = new float[33, 33];
            for (int z = 0; z < 33; z++)
                for (int x = 0; x < 33; x++)
                    heights[z, x] = 0.1f * z / 32f;
            data.SetHeights(0, 0, heights);
            data.terrainLayers = new[] { Layer("RGH_rough"), Layer("FWY_fairway"), Layer("GRN_green"), Layer("TBA_tee") };
            data.alphamapResolution = 512;
            var splat = new float[512, 512, 4];
            for (int z = 0; z < 512; z++)
            {
                for (int x = 0; x < 512; x++)
                {
                    float wx = origin.x + (x + 0.5f) / 512f * data.size.x, wz = origin.z + (z + 0.5f) / 512f * data.size.z;
                    int hole = Mathf.Clamp(Mathf.RoundToInt(wx / HoleSpacing), 0, holes - 1);
                    float dx = wx - hole * HoleSpacing, length = LengthByPar[WingedfootPars[hole] - '0'];
                    int kind = 0;
                    if (Mathf.Abs(dx) <= 6f && wz >= -15f && wz <= 20f) kind = 3;
                    else if (new Vector2(dx, wz - length).magnitude <= 15f) kind = 2;
                    else if (Mathf.Abs(dx) <= 20f && wz > 20f && wz < length) kind = 1;
                    splat[z, x, kind] = 1f;
                }
            }
            data.SetAlphamaps(0, 0, splat);
            var terrain = new GameObject("Terrain");
            terrain.transform.position = origin;
            terrain.AddComponent<Terrain>().terrainData = data;
            terrain.AddComponent<TerrainCollider>();

            var marks = new GameObject("marks").transform;
            for (int n = 1; n <= holes; n++)
            {
                float x = (n - 1) * HoleSpacing, length = LengthByPar[WingedfootPars[n - 1] - '0'];
                var hole = new GameObject("hole_" + n).transform;
                hole.SetParent(marks);
                string[] tees = { "black", "blue", "white", "red", "green" };
                for (int t = 0; t < tees.Length; t++)
                    Mark(hole, tees[t], new Vector3(x, 0f, (t - 2) * 5f));
                if (length > 200f)
                    Mark(hole, "ip_0", new Vector3(x, 0f, length - 110f));
                Mark(hole, "hole_cup", new Vector3(x, 0f, length));
                // The cup the ball drops into: the engine's capsule scaled to a 108 mm cup, 103 mm deep, its rim level with the green.
                var cup = new GameObject("Holecup") { layer = LayerMask.NameToLayer("Holecup") };
                cup.transform.localScale = Vector3.one * 0.108f;
                cup.transform.position = hole.Find("hole_cup").position + Vector3.down * 0.0486f;
                cup.transform.SetParent(hole);
                cup.AddComponent<CapsuleCollider>();
                cup.AddComponent<HolecupController>();
                var area = new GameObject("Inbound_" + n) { layer = LayerMask.NameToLayer("Inbound") };
                area.transform.position = new Vector3(x, -2f, length / 2f);
                area.AddComponent<BoxCollider>().size = new Vector3(HoleSpacing - 20f, 0.2f, length + 60f);
            }
            Mark(new GameObject("Holes").transform, "Hole", GameObject.Find("marks/hole_1/hole_cup").transform.position);
            Mark(null, "StartPosition", GameObject.Find("marks/hole_1/white").transform.position);
            new GameObject("Directional Light").AddComponent<Light>();
            new GameObject("DrivingRangeController").AddComponent<DrivingRangeController>();
        }

        // What the practice modes look up on the range map (each switches itself off in the other modes): the green
        // attack's tee markers every 10 m / 10 yd toward its cups 220 m (the 10 m target: 30 m) up the range, and the
        // field training's nine target cups 250 m out with its markers toward them, both made as the editor made them, and
        // the putting practice's green.
        internal static void PracticeTargets()
        {
            GameObject cup = GameObject.Find("marks/hole_1/hole_cup");
            var greenAttack = Inactive("RangeShotTeeManager").AddComponent<RangeShotTeeManager>();
            greenAttack.org_hole_cup = cup;
            greenAttack.rangeshot_hole_cup = Child(greenAttack, "rangeshot_hole_cup", new Vector3(0f, 0f, 220f)).gameObject;
            greenAttack.rangeshot_hole_cup_0 = Child(greenAttack, "rangeshot_hole_cup_0", new Vector3(0f, 0f, 30f)).gameObject;
            greenAttack.rootMeter = Child(greenAttack, "meter", Vector3.zero);
            greenAttack.rootYard = Child(greenAttack, "yard", Vector3.zero);
            greenAttack.CreateChildDummy();
            greenAttack.gameObject.SetActive(true);

            var field = Inactive("FieldTrainingManager").AddComponent<FieldTrainingManager>();
            field.org_hole_cup = cup;
            field.teeShotDummy = GameObject.Find("marks/hole_1/white");
            field.rootMeter = Child(field, "meter", Vector3.zero);
            field.rootYard = Child(field, "yard", Vector3.zero);
            field.hole_list = new System.Collections.Generic.List<GameObject>();
            for (int n = 0; n < 9; n++)
                field.hole_list.Add(Child(field, "hole_cup_" + n, new Vector3((n - 4) * 15f, 0f, 250f)).gameObject);
            field.CreateChildDummy();
            field.gameObject.SetActive(true);

            // The putting green off the range's left (30 m by 50 m, its surface 1 cm up), with its cup and the spots every
            // metre / yard from the cup toward the root 20 m in front of it.
            var green = new GameObject("GRN_PuttingGreen");
            green.transform.position = new Vector3(-100f, 0f, 55f);
            green.AddComponent<BoxCollider>().size = new Vector3(30f, 0.02f, 50f);
            // The green is a piece of the range's hole area too, so a putt that stops on it is in bounds.
            var greenArea = new GameObject("Inbound_1") { layer = LayerMask.NameToLayer("Inbound") };
            greenArea.transform.position = new Vector3(-100f, -2f, 55f);
            greenArea.AddComponent<BoxCollider>().size = new Vector3(30f, 0.2f, 50f);
            var putting = Inactive("GreenPuttingDummyManager").AddComponent<GreenPuttingDummyManager>();
            var root = Child(putting, "GreenPuttingDummyRoot", new Vector3(-100f, 0f, 40f)).gameObject.AddComponent<GreenPuttingDummyRoot>();
            root.org_hole_cup = Child(putting, "hole_cup", new Vector3(-100f, 0.01f, 60f)).gameObject;
            root.rootMeter = Child(root, "meter", Vector3.zero);
            root.rootYard = Child(root, "yard", Vector3.zero);
            root.CreateChildDummy();
            putting.rootGreenPuttingDummy.Add(root);
            putting.gameObject.SetActive(true);
        }

        private static GameObject Inactive(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        private static Transform Child(Component parent, string name, Vector3 position)
        {
            var child = new GameObject(name).transform;
            child.SetParent(parent.transform);
            child.position = position;
            return child;
        }

        private static TerrainLayer Layer(string texture)
        {
            return new TerrainLayer { diffuseTexture = new Texture2D(1, 1) { name = texture } };
        }

        // A mark on the ground (which rises 2 m over the course's 560 m from z -40).
        private static void Mark(Transform parent, string name, Vector3 position)
        {
            var mark = new GameObject(name).transform;
            mark.SetParent(parent);
            mark.position = new Vector3(position.x, 2f * (position.z + 40f) / 560f, position.z);
        }
    }
}

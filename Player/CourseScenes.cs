using UnityEngine;

namespace Player
{
    /// <summary>
    /// The course scenes the modes load besides the driving range, the practice targets the practice
    /// modes look up on the range map, and the prefabs only those modes ask for.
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
        }

        // A course of 18 holes side by side, each played up the z axis from its tees (x = (n - 1) * 120) to its cup:
        // rough all over, a 40 m fairway, a green of radius 15 m round the cup and the tee ground, on ground rising
        // gently toward the greens; each hole's tees, landing point (ip_0) and cup under marks/hole_n, and its area
        // (an Inbound object named for it). Holes/Hole and StartPosition mark hole 1's cup and tee for the contests.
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
                var area = new GameObject("Inbound_" + n) { layer = LayerMask.NameToLayer("Inbound") };
                area.transform.position = new Vector3(x, -2f, length / 2f);
                area.AddComponent<BoxCollider>().size = new Vector3(HoleSpacing - 20f, 0.2f, length + 60f);
            }
            Mark(new GameObject("Holes").transform, "Hole", GameObject.Find("marks/hole_1/hole_cup").transform.position);
            Mark(null, "StartPosition", GameObject.Find("marks/hole_1/white").transform.position);
            new GameObject("Directional Light").AddComponent<Light>();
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

// Stand-in for the Unity engine's terrain (Terrain, TerrainData, TerrainLayer): a height function and splat maps, no rendering.
using System;
using System.Linq;

namespace UnityEngine
{
    public sealed class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; }

        // The enabled terrains on active objects, in the order they were made.
        public static Terrain[] activeTerrains => FindObjectsOfType<Terrain>().Where(t => t.enabled).ToArray();
    }

    public sealed class TerrainLayer : Object
    {
        public Texture2D diffuseTexture { get; set; }
    }

    // Heights are kept normalised (0..1 of size.y) as heights[z, x]; alpha maps as [z, x, layer].
    public sealed class TerrainData : Object
    {
        private float[,] heights = new float[33, 33];
        private float[,,] alphamaps = new float[16, 16, 0];
        private TerrainLayer[] layers = new TerrainLayer[0];

        public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);

        // A new resolution clears the heights (size is kept).
        public int heightmapResolution
        {
            get { return heights.GetLength(0); }
            set { int n = Mathf.Clamp(value, 2, 4097); heights = new float[n, n]; }
        }

        // A new resolution or a new set of layers paints the whole terrain with the first layer.
        public int alphamapResolution
        {
            get { return alphamaps.GetLength(0); }
            set { ResetAlphamaps(Mathf.Clamp(value, 1, 4096), layers.Length); }
        }

        public int alphamapWidth => alphamaps.GetLength(1);
        public int alphamapHeight => alphamaps.GetLength(0);
        public int alphamapLayers => alphamaps.GetLength(2);

        public TerrainLayer[] terrainLayers
        {
            get { return (TerrainLayer[])layers.Clone(); }
            set { layers = (TerrainLayer[])(value ?? new TerrainLayer[0]).Clone(); ResetAlphamaps(alphamapResolution, layers.Length); }
        }

        private void ResetAlphamaps(int resolution, int count)
        {
            alphamaps = new float[resolution, resolution, count];
            for (int z = 0; count > 0 && z < resolution; z++)
            {
                for (int x = 0; x < resolution; x++)
                {
                    alphamaps[z, x, 0] = 1f;
                }
            }
        }

        // heights[y, x] (normalised) go to the samples from (xBase, yBase) on.
        public void SetHeights(int xBase, int yBase, float[,] heights)
        {
            int h = heights.GetLength(0), w = heights.GetLength(1), n = heightmapResolution;
            if (xBase < 0 || yBase < 0 || xBase + w > n || yBase + h > n)
            {
                throw new ArgumentException("X or Y base out of bounds. Setting up to " + (xBase + w) + "x" + (yBase + h) + " while map size is " + n + "x" + n);
            }
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    this.heights[yBase + y, xBase + x] = Mathf.Clamp01(heights[y, x]);
                }
            }
        }

        // The height in world units above the terrain's position at normalised coordinates (clamped to 0..1), bilinear between samples.
        public float GetInterpolatedHeight(float x, float y)
        {
            int n = heightmapResolution;
            float gx = Mathf.Clamp01(x) * (n - 1), gz = Mathf.Clamp01(y) * (n - 1);
            int ix = Math.Min((int)gx, n - 2), iz = Math.Min((int)gz, n - 2);
            float fx = gx - ix, fz = gz - iz;
            float low = heights[iz, ix] + (heights[iz, ix + 1] - heights[iz, ix]) * fx;
            float high = heights[iz + 1, ix] + (heights[iz + 1, ix + 1] - heights[iz + 1, ix]) * fx;
            return (low + (high - low) * fz) * size.y;
        }

        // The surface normal from the height slope over one sample to each side.
        internal Vector3 InterpolatedNormal(float x, float y)
        {
            float step = 1f / (heightmapResolution - 1);
            float x0 = Mathf.Clamp01(x - step), x1 = Mathf.Clamp01(x + step), y0 = Mathf.Clamp01(y - step), y1 = Mathf.Clamp01(y + step);
            float dx = (GetInterpolatedHeight(x1, y) - GetInterpolatedHeight(x0, y)) / ((x1 - x0) * size.x);
            float dz = (GetInterpolatedHeight(x, y1) - GetInterpolatedHeight(x, y0)) / ((y1 - y0) * size.z);
            return new Vector3(-dx, 1f, -dz).normalized;
        }

        // The weights of every layer in the w x h block from (x, y); the block must lie in the map.
        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            if (x < 0 || y < 0 || width < 0 || height < 0 || x + width > alphamapWidth || y + height > alphamapHeight)
            {
                throw new ArgumentException("Invalid argument for GetAlphaMaps");
            }
            float[,,] block = new float[height, width, alphamapLayers];
            for (int z = 0; z < height; z++)
            {
                for (int i = 0; i < width; i++)
                {
                    for (int l = 0; l < alphamapLayers; l++)
                    {
                        block[z, i, l] = alphamaps[y + z, x + i, l];
                    }
                }
            }
            return block;
        }

        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            int h = map.GetLength(0), w = map.GetLength(1);
            if (map.GetLength(2) != alphamapLayers || x < 0 || y < 0 || x + w > alphamapWidth || y + h > alphamapHeight)
            {
                throw new ArgumentException("Invalid argument for SetAlphamaps");
            }
            for (int z = 0; z < h; z++)
            {
                for (int i = 0; i < w; i++)
                {
                    for (int l = 0; l < alphamapLayers; l++)
                    {
                        alphamaps[y + z, x + i, l] = map[z, i, l];
                    }
                }
            }
        }
    }
}

// Stand-in for the TAssetBundle asset's helpers (Util, Logger).
using System;
using System.Text;

namespace TAssetBundle
{
    public static class Util
    {
        /// <summary>
        /// The 32-bit xxHash of the text's UTF-8 bytes (seed 0), as eight lower-case hex digits.
        /// </summary>
        public static string XxHash32_x8(string text)
        {
            const uint P1 = 2654435761U, P2 = 2246822519U, P3 = 3266489917U, P4 = 668265263U, P5 = 374761393U;
            byte[] data = Encoding.UTF8.GetBytes(text ?? string.Empty);
            int i = 0;
            uint h;
            if (data.Length >= 16)
            {
                uint v1 = unchecked(P1 + P2), v2 = P2, v3 = 0, v4 = unchecked(0 - P1);
                for (; i <= data.Length - 16; i += 16)
                {
                    v1 = Round(v1, BitConverter.ToUInt32(data, i));
                    v2 = Round(v2, BitConverter.ToUInt32(data, i + 4));
                    v3 = Round(v3, BitConverter.ToUInt32(data, i + 8));
                    v4 = Round(v4, BitConverter.ToUInt32(data, i + 12));
                }
                h = Rotl(v1, 1) + Rotl(v2, 7) + Rotl(v3, 12) + Rotl(v4, 18);
            }
            else
            {
                h = P5;
            }
            unchecked
            {
                h += (uint)data.Length;
                for (; i <= data.Length - 4; i += 4)
                    h = Rotl(h + BitConverter.ToUInt32(data, i) * P3, 17) * P4;
                for (; i < data.Length; i++)
                    h = Rotl(h + data[i] * P5, 11) * P1;
                h ^= h >> 15;
                h *= P2;
                h ^= h >> 13;
                h *= P3;
                h ^= h >> 16;
            }
            return h.ToString("x8");
        }

        private static uint Round(uint acc, uint lane)
        {
            unchecked { return Rotl(acc + lane * 2246822519U, 13) * 2654435761U; }
        }

        private static uint Rotl(uint x, int r)
        {
            return (x << r) | (x >> (32 - r));
        }

        /// <summary>
        /// The bundle's file name, with its hash appended as "_hash" when asked.
        /// </summary>
        public static string GetAssetBundleName(string assetBundleName, string hashString, bool appendHash)
        {
            return appendHash && !string.IsNullOrEmpty(hashString) ? assetBundleName + "_" + hashString : assetBundleName;
        }

        public static string NormalizePath(string path)
        {
            return path?.Replace("\\", "/");
        }
    }

    public static class Logger
    {
        public static void Log(string message)
        {
            UnityEngine.Debug.Log("[TAssetBundle] " + message);
        }

        public static void Warning(string message)
        {
            UnityEngine.Debug.LogWarning("[TAssetBundle] " + message);
        }

        public static void Error(string message)
        {
            UnityEngine.Debug.LogError("[TAssetBundle] " + message);
        }
    }
}

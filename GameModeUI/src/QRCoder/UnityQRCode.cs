/*
 * Renders a QRCoder module matrix into a Unity Texture2D, drawing each module as a square block of
 * dark or light pixels. Colors come as Unity Colors or as hex strings that HexToColor parses; the
 * int-only overload uses black on white.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace QRCoder
{
    public class UnityQRCode : AbstractQRCode<Texture2D>
    {
        public UnityQRCode(QRCodeData data) : base(data)
        {
        }

        public override Texture2D GetGraphic(int pixelsPerModule)
        {
            return this.GetGraphic(pixelsPerModule, Color.black, Color.white);
        }

        // 색상을 Hex코드로 입력받기 
        public Texture2D GetGraphic(int pixelsPerModule, string darkColorHtmlHex, string lightColorHtmlHex)
        {
            return this.GetGraphic(pixelsPerModule, HexToColor(darkColorHtmlHex), HexToColor(lightColorHtmlHex));
        }

        public static Color HexToColor(string hexColor)
        {
            // Accepts RRGGBB or RRGGBBAA after stripping "0x" and "#", so "#FF8000" gives (255,
            // 128, 0, 255); fewer than six digits makes Substring throw, and any length other than
            // 8 keeps alpha at 255.
            hexColor = hexColor.Replace("0x", "").Replace("#", "").Trim();
            byte a = 255;  //투명도 0 - 255
            byte r = byte.Parse(hexColor.Substring(0, 2), NumberStyles.HexNumber); // 헥스 앞자리 두개만큼
            byte g = byte.Parse(hexColor.Substring(2, 2), NumberStyles.HexNumber);
            byte b = byte.Parse(hexColor.Substring(4, 2), NumberStyles.HexNumber);

            if (hexColor.Length == 8)
            {
                a = byte.Parse(hexColor.Substring(6, 2), NumberStyles.HexNumber);
            }

            return new Color32(r, g, b, a);
        }

        public Texture2D GetGraphic(int pixelsPerModule, Color darkColor, Color lightColor)
        {
            // The texture side is modules times pixelsPerModule, e.g. a 25-module matrix at 4
            // pixels gives 100 x 100.
            int size = QrCodeData.ModuleMatrix.Count * pixelsPerModule;
            Texture2D tex = new Texture2D(size, size, TextureFormat.ARGB32, false);
            Color[] pixels;
            Color[] blackPixels, whitePixels;

            blackPixels = this.GetBrush(pixelsPerModule, pixelsPerModule, darkColor);
            whitePixels = this.GetBrush(pixelsPerModule, pixelsPerModule, lightColor);

            for (int x = 0; x < size; x += pixelsPerModule)
            {
                for (int y = 0; y < size; y += pixelsPerModule)
                {
                    // (v + p) / p - 1 equals v / p, so x and y map to the module column and row;
                    // Unity counts texture rows from the bottom, so matrix row 0 lands at the
                    // bottom edge.
                    pixels = QrCodeData.ModuleMatrix[(y + pixelsPerModule) / pixelsPerModule - 1][(x + pixelsPerModule) / pixelsPerModule - 1] ? blackPixels : whitePixels;
                    tex.SetPixels(x, y, pixelsPerModule, pixelsPerModule, pixels);
                }
            }
            // Apply uploads the SetPixels changes to the GPU; without it the texture would render
            // unchanged.
            tex.Apply();

            return tex;
        }

        internal Color[] GetBrush(int sizeX, int sizeY, Color defaultColor)
        {
            // SetPixels needs exactly width times height colors, so each brush is a solid block of
            // sizeX * sizeY entries, built once and reused for every module.
            int pCount = sizeX * sizeY;
            List<Color> brush = new List<Color>(pCount);
            for (int i = 0; i < pCount; i++)
                brush.Add(defaultColor);

            return brush.ToArray();
        }
    }
}

// Stand-in for the QR-code encoder asset's controller: Encode makes the code's texture with the
// served QRCoder package and hands it to onQREncodeFinished at the next frame.
using System;
using QRCoder;
using UnityEngine;

public class QRCodeEncodeController : MonoBehaviour
{
    private Texture2D pending;

    // Pixels per module of the texture (the host may change it).
    public int pixelsPerModule = 4;

    public event Action<Texture2D> onQREncodeFinished;

    // 0 when the code is made; -128 for empty contents.
    public int Encode(string contents)
    {
        if (string.IsNullOrEmpty(contents))
        {
            return -128;
        }
        QRCodeData data = new QRCodeGenerator().CreateQrCode(contents, QRCodeGenerator.ECCLevel.M);
        int modules = data.ModuleMatrix.Count;
        int size = modules * pixelsPerModule;
        Texture2D tex = new Texture2D(size, size, TextureFormat.RGBA32, false);
        Color[] pixels = new Color[size * size];
        for (int y = 0; y < size; y++)
        {
            for (int x = 0; x < size; x++)
            {
                // Texture rows go upward, the matrix's rows downward.
                bool dark = data.ModuleMatrix[modules - 1 - y / pixelsPerModule][x / pixelsPerModule];
                pixels[y * size + x] = dark ? Color.black : Color.white;
            }
        }
        tex.SetPixels(pixels);
        tex.Apply();
        pending = tex;
        return 0;
    }

    private void Update()
    {
        if (pending != null)
        {
            Texture2D tex = pending;
            pending = null;
            onQREncodeFinished?.Invoke(tex);
        }
    }
}

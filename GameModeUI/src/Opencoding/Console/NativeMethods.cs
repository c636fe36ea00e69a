using System;
using Opencoding.Shared.Utils;
using UnityEngine;

namespace Opencoding.Console
{
    internal static class NativeMethods
    {
        /// <summary>
        /// On standalone platforms email support is not avaiable by default. If you have added email support by implementing your own
        /// <see cref="Email"/> then you should also implement this method.
        /// </summary>
        public static void SendEmail(Email email)
        {
            // Always throws on this platform, so callers have to avoid emailing or catch the
            // exception.
            throw new InvalidOperationException(
                "Emailing is not supported on this platform. Please contact support@opencoding.net and I'll do my best to support it!");
        }

        /// <summary>
        /// Copies the text to the clipboard using Unity's TextEditor.
        /// </summary>
        public static void CopyTextToClipboard(string text)
        {
            // A temporary TextEditor is used because its Copy writes the current selection to the
            // system clipboard. SelectAll must come first or the selection is empty.
            TextEditor textEditor = new TextEditor();
            textEditor.text = text;
            textEditor.SelectAll();
            textEditor.Copy();
        }

        /// <summary>
        /// Some platforms scale the UI display to match different pixel densities. Generally you don't need to worry about this
        /// as the Unity UIScaler takes it into account when drawing GUI so you don't have to scale GUI by this factor.
        /// <br/>
        /// If on the other hand you are trying to look up a feature that is not part of GUI (touch input for example) in order to
        /// match those positions against GUI drawn components you may need to use this scale factor. For example if you are using
        /// <see cref="Input.GetTouch"/> method to get touch information it returns the real display coordinates instead whereas
        /// GUI draws on a transformed resolution.
        /// <br/>
        /// Defaults to 1.
        /// </summary>
        public static float GetNativeScreenScaleFactor()
        {
            // Fixed at 1 here, so touch coordinates and GUI coordinates are treated as the same
            // scale.
            return 1f;
        }
    }
}

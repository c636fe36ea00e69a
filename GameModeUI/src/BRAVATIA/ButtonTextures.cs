/*
 * Holds the three textures a button shows per state and lets callers fetch one by ButtonState;
 * [Serializable] lets Unity show the fields in the inspector.
 */
using System;
using UnityEngine;

namespace BRAVATIA
{
    /// <summary>
    /// 2019-12-10 Button의 상태별 이미지 
    /// </summary>
    [Serializable]
    public class ButtonTextures
    {
        public Texture normal;
        public Texture hover;
        public Texture armed;

        /// <summary>
        /// Any state other than normal, hover or armed yields null, so callers must handle a
        /// missing texture.
        /// </summary>
        public Texture this[ButtonState state]
        {
            get
            {
                switch (state)
                {
                    case ButtonState.normal:
                        return this.normal;
                    case ButtonState.hover:
                        return this.hover;
                    case ButtonState.armed:
                        return this.armed;
                    default:
                        return null;
                }
            }
        }
    }
}

/*
 * Holds an inspector-set Image, Texture2D and DrawLine, plus a null Vector2 list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TopTraceView : MonoBehaviour
{
    public Image m_guitexTopTraceView = null;
    public Texture2D m_texImg = null;
    public DrawLine m_DrawLine = null;

    List<Vector2> m_ListPos = null;
}

/*
 * Draws up to three sets of screen points (blue, red, yellow) as Vectrosity point lines on the
 * Canvas of the same object, reached through the static i. MakePoint first clears the previous
 * call's lines with RemoveAll, then builds one line per non-empty list and draws it at once. The
 * canvas is only read in Start, so points should be made after Start has run.
 */
using Vectrosity;
using System.Collections.Generic;
using UnityEngine;
using BRAVATIA;

public class VectorCanvasKiosk : MonoBehaviour
{
    /// <summary>
    /// Set to the last instance that ran Awake; the object survives scene loads through
    /// DontDestroyOnLoad.
    /// </summary>
    public static VectorCanvasKiosk i = null;

    public GameObject Loading;

    public Texture imgRed = null;
    public Texture imgBlue = null;
    public Texture imgYellow = null;

    /// <summary>
    /// Each field stays null while its colour has no points, which lets RemoveAll skip it.
    /// </summary>
    VectorLine lineBluePoint = null; //blue
    VectorLine lineRedPoint = null; //red
    VectorLine lineYellowPoint = null; //lgnt yellow

    Canvas canvas = null;

    void Awake()
    {
        i = this;
        DontDestroyOnLoad(gameObject);
    }

    private void OnDestroy()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        canvas = GetComponent<Canvas>();
    }

    public void RemoveAll()
    {
        if (lineRedPoint != null)
        {
            VectorLine.Destroy(ref lineRedPoint);
            // Cleared so a later RemoveAll or MakePoint sees no line for this colour.
            lineRedPoint = null;
        }

        if (lineBluePoint != null)
        {
            VectorLine.Destroy(ref lineBluePoint);
            lineBluePoint = null;
        }

        if (lineYellowPoint != null)
        {
            VectorLine.Destroy(ref lineYellowPoint);
            lineYellowPoint = null;
        }
    }

    public void MakePoint(List<Vector2> blue, List<Vector2> red, List<Vector2> yellow)
    {
        RemoveAll();

        // A null or empty list leaves this colour's field null, so no line is made for it.
        if (null != blue && 0 < blue.Count)
        {
            // Width 10 sets the size of each point, the same for all three colours.
            lineBluePoint = new VectorLine("blue_Point", blue, imgBlue, 10.0f, LineType.Points);
            lineBluePoint.SetCanvas(canvas);
            lineBluePoint.Draw();
        }

        if (null != red && 0 < red.Count)
        {
            lineRedPoint = new VectorLine("red_Point", red, imgRed, 10.0f, LineType.Points);
            lineRedPoint.SetCanvas(canvas);
            lineRedPoint.Draw();
        }

        if (null != yellow && 0 < yellow.Count)
        {
            lineYellowPoint = new VectorLine("yellow_Point", yellow, imgYellow, 10.0f, LineType.Points);
            lineYellowPoint.SetCanvas(canvas);
            lineYellowPoint.Draw();
        }
    }

}

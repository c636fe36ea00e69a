/*
 * Keeps up to five recent ball trajectories and redraws them as variable-width lines through a
 * FastLineRenderer. A MakeBallLine_DR event passes a point list to AddLine_DR. Its coroutine
 * rotates the points, gives each one a width and stores it in two parallel lists, dropping the
 * oldest entry when full. It then starts mtMakeFullLine_DR, which rebuilds every stored line,
 * newest in the first colour set and the rest in the second. BeginLoadingScene or ClearAll empties
 * the lists and the renderer, and GoodShot only resets the renderer.
 */
using MEC;
using UnityEngine;
using BRAVATIA.Event;
using DigitalRuby.FastLineRenderer;
using System.Collections.Generic;


public class BallLineManager : MonoBehaviour
{
    /// <summary>
    /// Points at the instance that last ran Awake.
    /// </summary>
    public static BallLineManager i = null;

    public FastLineRenderer LineRenderer;

    /// <summary>
    /// Caps both how many trajectories are stored and how many mtMakeFullLine_DR draws.
    /// </summary>
    int drLineMax = 5;
    /// <summary>
    /// Parallel to drLineRadius: entry k of each describes the same shot, and drLineRadius[k][j] is
    /// the width at point drLineV3[k][j].
    /// </summary>
    List<List<Vector3>> drLineV3 = new List<List<Vector3>>();
    List<List<float>> drLineRadius = new List<List<float>>();

    /// <summary>
    /// Colour of the newest trajectory.
    /// </summary>
    byte r1 = 215;
    byte g1 = 5;
    byte b1 = 5;
    byte a1 = 255;

    /// <summary>
    /// Colour of every older trajectory.
    /// </summary>
    byte r2 = 240;
    byte g2 = 240;
    byte b2 = 240;
    byte a2 = 140;


    /// <summary>
    /// Width grows from startW by endW / maxLength per unit of the point's z, and every point from
    /// the first z past maxLength onward gets endW.
    /// </summary>
    float startW = 0.041f;
    float endW = 0.4f;
    float maxLength = 100f;

    private void Awake()
    {
        i = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // Each handler is removed and then registered again.
        EventManager.Remove(EventEnum.BeginLoadingScene, Event_BeginLoadingScene);
        EventManager.Register(EventEnum.BeginLoadingScene, Event_BeginLoadingScene);

        EventManager.Remove(EventEnum.MakeBallLine_DR, Event_MakeBallLine_DR);
        EventManager.Register(EventEnum.MakeBallLine_DR, Event_MakeBallLine_DR);

        EventManager.Remove(EventEnum.GoodShot, Event_GoodShot);
        EventManager.Register(EventEnum.GoodShot, Event_GoodShot);
    }

    public void ClearAll()
    {
        // Same clearing as Event_BeginLoadingScene, callable directly.
        HWSensor.TrajPoints.Clear();
        for (int i = 0; i < drLineV3.Count; i++)
        {
            for (int j = 0; j < drLineV3[i].Count; j++)
            {
                drLineV3[i].Clear();
                drLineRadius[i].Clear();
            }
        }
        drLineV3.Clear();
        drLineRadius.Clear();

        LineRenderer.Reset();
        LineRenderer.Apply();
    }

    void Event_BeginLoadingScene(params object[] args)
    {
        HWSensor.TrajPoints.Clear();
        for (int i = 0; i < drLineV3.Count; i++)
        {
            for (int j = 0; j < drLineV3[i].Count; j++)
            {
                drLineV3[i].Clear();
                drLineRadius[i].Clear();
            }
        }
        drLineV3.Clear();
        drLineRadius.Clear();

        LineRenderer.Reset();
        LineRenderer.Apply();
    }

    void Event_GoodShot(params object[] args)
    {
        // Stored lines are kept, so the next AddLine_DR redraws them all.
        LineRenderer.Reset();
    }

    void Event_MakeBallLine_DR(params object[] args)
    {
        // args[0] must be a List<Vector3>, or the cast throws.
        List<Vector3> _V3 = (List<Vector3>)args[0];
        AddLine_DR(_V3);
    }
    IEnumerator<float> mtMakeFullLine_DR()
    {
        LineRenderer.Reset();

        // One properties object per drawn line, at most drLineMax.
        int arraySize = drLineV3.Count;
        if (arraySize > drLineMax)
        {
            arraySize = drLineMax;
        }

        FastLineRendererProperties[] listProps = new FastLineRendererProperties[arraySize];
        for (int x = 0; x < arraySize; x++)
        {
            listProps[x] = new FastLineRendererProperties();
        }

        yield return Threading.SwitchToExternalThread(System.Threading.ThreadPriority.Normal);

        int iStart = drLineV3.Count - drLineMax;
        if (iStart < 0)
            iStart = 0;

        int index = 0;
        for (int i = iStart; i < drLineV3.Count; i++)
        {
            FastLineRendererProperties props = listProps[index];
            List<Vector3> linePoints = new List<Vector3>();
            List<float> drLine_width = new List<float>();
            linePoints = drLineV3[i];
            drLine_width = drLineRadius[i];

            // set glow intensity to 0, we only want to show the core of the line
            props.GlowIntensityMultiplier = 0f;
            // set radius so that it's a thin line
            props.Radius = startW;
            // the latest line gets the highlight color, older lines a faded one

            if (i == drLineV3.Count - 1)
            {
                props.Color = new Color32(r1, g1, b1, a1);
            }
            else
            {
                props.Color = new Color32(r2, g2, b2, a2);
            }


            props.LineJoin = FastLineRendererLineJoin.AttachToPrevious;
            // Each stored line needs at least two points, since indexes 0 and 1 are read
            // unconditionally.
            props.Start = linePoints[0];
            props.End = linePoints[1];
            LineRenderer.StartLine(props);

            // Middle points are appended with their own width; the first two use startW and the
            // last is handled by EndLine.
            for (int j = 2; j < linePoints.Count - 1; j++)
            {
                props.Radius = drLine_width[j];
                props.Start = linePoints[j];
                LineRenderer.AppendLine(props);
            }

            props.Radius = drLine_width[linePoints.Count - 1];
            props.Start = linePoints[linePoints.Count - 1];
            LineRenderer.EndLine(props);
            index++;
        }

        yield return 0f;
        LineRenderer.Apply();
    }
    bool MakeFullLine_DR()
    {
        Timing.RunCoroutine(mtMakeFullLine_DR());
        return true;
    }

    IEnumerator<float> mtAddLine_DR(List<Vector3> _V3)
    {
        yield return Threading.SwitchToExternalThread(System.Threading.ThreadPriority.Normal);

        // With the defaults, move_w is 0.4 / 100 = 0.004, so a point at z = 50 gets 0.041 + 0.2 =
        // 0.241.
        float move_w = endW / maxLength;

        List<Vector3> linePoints = new List<Vector3>();
        List<float> drLine_width = new List<float>();

        Quaternion qUp = Ball.shotReviseRotation;
        // The first two points always get startW, whatever their z.
        drLine_width.Add(startW);
        drLine_width.Add(startW);

        // Points are rotated by Ball.shotReviseRotation, but widths use the unrotated z.
        linePoints.Add(qUp * _V3[0]);
        linePoints.Add(qUp * _V3[1]);
        int nMaxIndex = 0;
        for (int i = 2; i < _V3.Count; i++)
        {
            // At the first point past maxLength the loop stops, and that point and all after it
            // get endW below.
            if (_V3[i].z > maxLength)
            {
                nMaxIndex = i;
                break;
            }
            drLine_width.Add(startW + move_w * _V3[i].z);

            linePoints.Add(qUp * _V3[i]);
        }

        if (nMaxIndex != 0)
        {
            if (nMaxIndex < _V3.Count)
            {
                for (int i = nMaxIndex; i < _V3.Count; i++)
                {
                    drLine_width.Add(endW);
                    linePoints.Add(qUp * _V3[i]);
                }
            }
        }

        // erase previous line
        if (drLineV3.Count >= drLineMax)
        {
            // Drops the oldest trajectory so the stored count stays at drLineMax.
            drLineV3[0].Clear();
            drLineRadius[0].Clear();
            drLineV3.RemoveAt(0);
            drLineRadius.RemoveAt(0);
        }

        // The vertical scale is applied after the widths, so widths are unaffected.
        if (Define.bIsPromode)
        {
            for (int i = 0; i < linePoints.Count; i++)
            {
                Vector3 vLinePoint = linePoints[i];
                vLinePoint.y *= Define.fPromodeAddY;
                linePoints[i] = vLinePoint;
            }
        }

        drLineV3.Add(linePoints);
        drLineRadius.Add(drLine_width);

        yield return 0f;
        // Redraws all stored lines, including the one just added.
        Timing.RunCoroutine(this.mtMakeFullLine_DR());
    }
    public bool AddLine_DR(List<Vector3> _V3)
    {
        Timing.RunCoroutine(mtAddLine_DR(_V3));
        return true;
    }


    void LogChangeColor()
    {
        // Writes the current colours and drLineMax to ScreenLog.
        ScreenLog.i.Log4("Color("+ r1.ToString()+ ", " + g1.ToString() + ", " + b1.ToString() + ", " + a1.ToString() + ") Color(" + r2.ToString() + ", " + g2.ToString() + ", " + b2.ToString() + ", " + a2.ToString() + ") : " + drLineMax);
    }
    void LogLineWidth()
    {
        // Writes the width settings to ScreenLog.
        ScreenLog.i.Log5("startW " + startW.ToString() + ", endW " + endW.ToString() + ", maxL" + maxLength.ToString());
    }

}

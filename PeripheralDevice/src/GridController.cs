/*
 * Builds a colored wire grid draped over terrain between a start and an end point, and draws it as
 * immediate-mode GL lines on each render. SetPoint (also reached through Show) lays out a lattice
 * of points one unit apart and snaps them to terrain height through Ball.Instance. It then colors
 * each point by its height relative to a reference point via DecideColor and stores the segments
 * in m_LineList. OnRenderObject draws those segments with the renderer's shared material, whose
 * _AniSpeed value Update advances every frame at a speed adjustable from the keyboard.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridController : MonoBehaviour
{
    public int layermask;

    /// <summary>
    /// nHeight = ceil(distance) + nPlusHeight, so the lattice has nHeight + 1 rows of points.
    /// </summary>
    public int		nPlusHeight			= 6;

    /// <summary>
    /// Points per row; with the default 6 the columns sit from -2.5 to +2.5 units sideways of the
    /// center line.
    /// </summary>
    public int nWidthNum = 6;

    public float m_fAccumTime;

    Vector3 vStartPos;
    Vector3 vEndPos;
    Vector3 vHolePos;
    bool bGreen;

    bool bIsShow = false;
    int speed = 4;

    /// <summary>
    /// One drawable segment with a color at each end; fHeightGap is the rise from the left end to
    /// the right end and becomes the second texture coordinate when drawn.
    /// </summary>
    class LINE
    {
        public Vector3 vLeftPos;
        public Vector3 vRightPos;

        public Color LeftColor;
        public Color RightColor;

        public float fHeightGap;

        public LINE()
        {
            vLeftPos = new Vector3();
            vRightPos = new Vector3();

            LeftColor = new Color();
            RightColor = new Color();

            fHeightGap = 0;
        }
    }

    List<LINE>		m_LineList;

    Renderer mRenderer = null;

    void Awake()
    {
        mRenderer = gameObject.GetComponent<Renderer>();
    }

    public bool IsShow()
    {
        return bIsShow;
    }

    /// <summary>
    /// Re-shows using the points from the last SetPoint call; before any such call they are all
    /// zero vectors.
    /// </summary>
    public void Show()
    {
        Show(vStartPos, vEndPos, vHolePos, bGreen);
    }

    public void Show(Vector3 vStartPos, Vector3 vEndPos, Vector3 vHolePos, bool bGreen = false)
    {
        bIsShow = true;
        this.gameObject.SetActive(true);
        SetPoint(vStartPos, vEndPos, vHolePos, bGreen);
    }

    public void Hide()
    {
        bIsShow = false;
        this.gameObject.SetActive(false);
    }

    public void SetPoint(Vector3 vStartPos, Vector3 vEndPos, Vector3 vHolePos, bool bGreen)
    {
        this.vStartPos = vStartPos;
        this.vEndPos = vEndPos;
        this.vHolePos = vHolePos;
        this.bGreen = bGreen;

        if (m_LineList != null)
        {
            m_LineList.Clear();
        }

        m_fAccumTime = 0.0f;

        layermask = 1 << LayerMask.NameToLayer("Default");

        // Direction runs from end back toward start. Example: start (0,0,0) and end (0,0,10) give
        // a magnitude of 10, nHeight 16 with the default nPlusHeight, and a direction of (0,0,-1).
        Vector3 vDirVector = -(vEndPos - vStartPos);
        int nHeight = (int)Mathf.Ceil(vDirVector.magnitude) + nPlusHeight;
        vDirVector.Normalize();

        Vector3 vRightVector = Vector3.Cross(vDirVector, Vector3.up);
        vRightVector.Normalize();

        // Points are stored row by row at index h * nWidthNum + w. Example: nHeight 16 and width 6
        // give 17 * 6 = 102 points.
        int nArrayCnt = (nHeight + 1) * nWidthNum;
        Vector3[] points = new Vector3[nArrayCnt];
        Vector2[] uvs = new Vector2[nArrayCnt];
        Color[] colors = new Color[nArrayCnt];
        // Row h starts at points[0] - h * direction, so with the default nPlusHeight row 0 lies at
        // least half a unit beyond the start and the last row lies 5.5 units beyond the end,
        // centered sideways.
        points[0] = vEndPos + ((vDirVector * 0.5f)) - (((nWidthNum - 1) / 2.0f) * vRightVector) + (nHeight * vDirVector) + (vDirVector * -6.0f);
        float fTotalHeight = vEndPos.y - vStartPos.y;
        Vector3 vBasePos;
        // The reference height is the start point when bGreen is set, and otherwise vHolePos
        // raised by 0.2; both add the same 0.015 lift used for snapped points.
        if (bGreen)
        {
            vBasePos = vStartPos;
            vBasePos.y = vStartPos.y + 0.015f;
        }
        else
        {
            vBasePos = vHolePos;
            vBasePos.y = vHolePos.y + 0.2f + 0.015f;
        }

        // Each row is filled left to right one sideways unit at a time, and the first point of the
        // next row is placed one unit along -direction. A new point takes the terrain height plus
        // 0.015 when the lookup succeeds, and otherwise keeps the y carried from its neighbour;
        // points[0] is the one point never snapped.
        for (int h = 0; h < nHeight + 1; h++)
        {
            for (int w = 0; w < nWidthNum - 1; w++)
            {
                points[h * nWidthNum + (w + 1)] = points[h * nWidthNum + w] + (vRightVector);

                Vector3 vTempPos = points[h * nWidthNum + (w + 1)];
                Vector3 vTemp = Vector3.zero;
                if (Ball.Instance.TryGetPositionOnTerrain(vTempPos, ref vTemp))
                {
                    points[h * nWidthNum + (w + 1)].y = vTemp.y + 0.015f;
                }
            }

            if (h < nHeight)
            {
                points[(h + 1) * nWidthNum] = points[h * nWidthNum] - vDirVector;
                Vector3 vTempPos = points[(h + 1) * nWidthNum];
                Vector3 vTemp = Vector3.zero;
                if (Ball.Instance.TryGetPositionOnTerrain(vTempPos, ref vTemp))
                {
                    points[(h + 1) * nWidthNum].y = vTemp.y + 0.015f;
                }
            }
        }

        m_LineList = new List<LINE>();
        LINE line;
        // Horizontal segments: nWidthNum - 1 per row between neighbouring columns, each end
        // colored by its height above the reference.
        for (int h = 0; h < nHeight + 1; h++)
        {
            for (int w = 1; w < nWidthNum; w++)
            {
                line = new LINE();
                line.vLeftPos = points[h * nWidthNum + (w - 1)];
                line.vRightPos = points[h * nWidthNum + (w + 0)];
                line.fHeightGap = line.vRightPos.y - line.vLeftPos.y;

                Vector3 vPos = line.vLeftPos;
                line.LeftColor = DecideColor(vPos, vBasePos, line.fHeightGap);
                colors[h * nWidthNum + (w - 1)] = line.LeftColor;

                vPos = line.vRightPos;
                line.RightColor = DecideColor(vPos, vBasePos, line.fHeightGap);
                colors[h * nWidthNum + (w + 0)] = line.RightColor;

                float pos = (float)h / (float)(nHeight - 1);
                uvs[h * nWidthNum + (w - 1)] = new Vector2(line.fHeightGap, pos);
                uvs[h * nWidthNum + (w + 0)] = new Vector2(line.fHeightGap, pos);

                m_LineList.Add(line);
            }
        }

        // Vertical segments, one per column between consecutive rows; with nHeight 16 and width 6
        // this adds 96 to the 85 horizontal ones.
        for (int h = 0; h < nHeight; h++)
        {
            for (int w = 0; w < nWidthNum; w++)
            {
                line = new LINE();
                line.vLeftPos = points[h * nWidthNum + (w + 0)];
                line.vRightPos = points[(h + 1) * nWidthNum + (w + 0)];
                line.fHeightGap = line.vRightPos.y - line.vLeftPos.y;

                Vector3 vPos = line.vLeftPos;
                line.LeftColor = DecideColor(vPos, vBasePos, fTotalHeight);
                colors[h * nWidthNum + w] = line.LeftColor;

                vPos = line.vRightPos;
                line.RightColor = DecideColor(vPos, vBasePos, fTotalHeight);
                colors[(h + 1) * nWidthNum + w] = line.RightColor;

                float pos = (float)w / (float)(nWidthNum - 1);
                uvs[h * nWidthNum + w] = new Vector2(pos, line.fHeightGap);
                uvs[(h + 1) * nWidthNum + w] = new Vector2(pos, line.fHeightGap);

                m_LineList.Add(line);
            }
        }
    }

    /// <summary>
    /// Maps a point's height above vPos2 to a color band: above 0.9 is white; 0.3 to 0.9 is red,
    /// with green falling from 0.5 to 0; -0.3 to 0.3 is green, with red rising from 0 to 0.5; -0.9
    /// to -0.3 is blue, with green rising from 0 to 0.5; below -0.9 is black. Example: a height of
    /// 0 gives pos = 0.9 / 0.0070588235 ≈ 127.5 and r = (127.5 - 85) * 1.5 = 63.75, so the color is
    /// (0.25, 1, 0).
    /// </summary>
    private Color DecideColor(Vector3 vPos1, Vector3 vPos2, float fHeightGap)
    {
        float r, g, b, pos;
        float fHeight = vPos1.y - vPos2.y;
        float fGapHeight = 0.0070588235f;

        if (fHeight > 0.3f)
        {
            if (fHeight > 0.9f)
            {
                r = 255.0f;
                g = 255.0f;
                b = 255.0f;
            }
            else
            {
                pos = (fHeight + 0.9f) / fGapHeight;
                r = 255.0f;
                g = (255.0f - pos) * 3.0f / 2.0f;
                b = 0.0f;
            }
        }
        else if (fHeight > -0.3f)
        {
            pos = (fHeight + 0.9f) / fGapHeight;
            b = 0.0f;
            g = 255.0f;
            r = (pos - 85.0f) * 3.0f / 2.0f;
        }
        else
        {
            if (fHeight < -0.9f)
            {
                r = 0.0f;
                g = 0.0f;
                b = 0.0f;
            }
            else
            {
                pos = (fHeight + 0.9f) / fGapHeight;
                r = 0.0f;
                g = pos * 3.0f / 2.0f;
                b = 255.0f;
            }
        }
        // Channels are computed on a 0 to 255 scale and brought into Unity's 0 to 1 range here.
        r = r / 255.0f;
        g = g / 255.0f;
        b = b / 255.0f;
        return new Color(r, g, b, 1.0f);
    }

    /// <summary>
    /// Must run after a material pass is set, as OnRenderObject does, and after SetPoint has built
    /// m_LineList. Every segment is emitted twice, the second copy shifted 0.008 in x and y, so
    /// each line appears as a doubled stroke.
    /// </summary>
    private void RenderLineGraph()
    {
        GL.Begin(GL.LINES);
        LINE line;

        for (int i = 0; i < m_LineList.Count; i++)
        {
            line = m_LineList[i];

            GL.Color(line.LeftColor);
            GL.TexCoord2(0.0f, line.fHeightGap);

            GL.Vertex(line.vLeftPos);

            GL.Color(line.RightColor);
            GL.TexCoord2(1.0f, line.fHeightGap);

            GL.Vertex(line.vRightPos);
        }

        Vector3 vTempPos = Vector3.zero;

        for (int i = 0; i < m_LineList.Count; i++)
        {
            line = m_LineList[i];

            GL.Color(line.LeftColor);
            GL.TexCoord2(0.0f, line.fHeightGap);

            vTempPos = line.vLeftPos;
            vTempPos.x += 0.008f;
            vTempPos.y += 0.008f;

            GL.Vertex(vTempPos);

            GL.Color(line.RightColor);
            GL.TexCoord2(1.0f, line.fHeightGap);

            vTempPos = line.vRightPos;
            vTempPos.x += 0.008f;
            vTempPos.y += 0.008f;

            GL.Vertex(vTempPos);
        }

        GL.End();
    }

    void Start()
    {
        layermask = 1 << LayerMask.NameToLayer("Default");
    }

    void Update()
    {

        // Input.inputString holds the characters typed this frame, so a case matches only when
        // exactly that one key was typed; O raises the speed, and L lowers it to no less than 1.
        switch (Input.inputString)
        {
            case "O":
            case "o":
                {
                    speed += 1;
                    Debug.LogWarning("### Grid Speed : " + speed);
                }
                break;

            case "L":
            case "l":
                {
                    speed -= 1;

                    if (speed < 1)
                    {
                        speed = 1;
                    }

                    Debug.LogWarning("### Grid Speed : " + speed);
                }
                break;
        }

        // Example: at speed 4 and 60 frames per second, the clock advances by about 0.067 each
        // frame.
        m_fAccumTime += (Time.deltaTime * speed);

        // sharedMaterial is the material asset itself, so every renderer using it sees the same
        // _AniSpeed value.
        mRenderer.sharedMaterial.SetFloat("_AniSpeed", m_fAccumTime);

    }

    void OnRenderObject()
    {
        mRenderer.sharedMaterial.SetPass(0);
        RenderLineGraph();
    }

    void OnDestory()
    {
        if (m_LineList != null)
        {
            m_LineList.Clear();
        }
    }
}

/*
 * Keeps one line-rendered ball trajectory per integer index and draws ball paths in a colour
 * chosen per index. Each trajectory is created the first time its index is shown and is reused
 * after that. ShowTrajactory also records its index, so the parameterless Hide affects whichever
 * trajectory was shown most recently. Colours are looked up in trajColor at draw time and fall
 * back to yellow for indices with no entry. The nested BallTrajectory thins and subdivides the
 * given points before passing them to its LineRenderer.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 공의 궤적 그리기
/// </summary>
public class BallTrajectoryController : Singleton<BallTrajectoryController>
{
    /// <summary>
    /// Trajectories keyed by a caller-chosen index; entries are never removed, so each index keeps
    /// its GameObject once it has been created.
    /// </summary>
    Dictionary<int, BallTrajectory> ballTraj;
    /// <summary>
    /// Starts at 0, so Hide() before any ShowTrajactory call targets index 0.
    /// </summary>
    int lastSelectedIndex = 0;
    Dictionary<int, Color> trajColor;

    /// <summary>
    /// Both dictionaries stay null until Init runs, so no other method here can be used before it.
    /// </summary>
    protected override void Init()
    {
        ballTraj = new Dictionary<int, BallTrajectory>();
        trajColor = new Dictionary<int, Color>();
    }

    protected override void Destructor()
    {
    }

    /// <summary>
    /// The colour is read at each draw, so a SetColor call changes a visible line only on its next
    /// ShowTrajactory.
    /// </summary>
    public void ShowTrajactory(int idx, List<Vector3> posList)
    {
        lastSelectedIndex = idx;
        if (false == ballTraj.ContainsKey(idx))
        {
            ballTraj.Add(idx, new BallTrajectory());
        }
        ballTraj[idx].Draw(posList, GetColor(idx));
    }

    public void ShowTrajactor(List<Vector3> posList)
    {
        ShowTrajactory(0, posList);
    }

    /// <summary>
    /// An index that was never shown is ignored rather than treated as an error.
    /// </summary>
    public void Hide(int idx)
    {
        if (false == ballTraj.ContainsKey(idx))
        {
            return;
        }
        ballTraj[idx].Hide();
    }

    public void Hide()
    {
        Hide(lastSelectedIndex);
    }
    Color GetColor(int idx)
    {
        if (trajColor.ContainsKey(idx))
        {
            return trajColor[idx];
        }

        return Color.yellow;
    }

    /// <summary>
    /// index별 색상 설정
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="color"></param>
    public void SetColor(int idx, Color color)
    {
        if (false == trajColor.ContainsKey(idx))
        {
            trajColor.Add(idx, color);
        }
        else
        {
            trajColor[idx] = color;
        }
    }

    /// <summary>
    /// Clearing first means indices missing from colorData lose their colour and fall back to
    /// yellow.
    /// </summary>
    public void SetColor(Dictionary<int, Color> colorData)
    {
        trajColor.Clear();
        foreach (KeyValuePair<int, Color> colors in colorData)
        {
            trajColor.Add(colors.Key, colors.Value);
        }
    }
    /// <summary>
    /// List position becomes the index: [red, blue] gives index 0 red and index 1 blue, and any
    /// other index draws yellow.
    /// </summary>
    public void SetColor(List<Color> colorData)
    {
        trajColor.Clear();
        for (int i = 0, cnt = colorData.Count; i < cnt; ++i)
        {
            trajColor.Add(i, colorData[i]);
        }
    }
    /// <summary>
    /// Owns a GameObject with a LineRenderer, and posList holds the points actually drawn after
    /// filtering.
    /// </summary>
    class BallTrajectory {
        GameObject body;
        LineRenderer line;

        List<Vector3> posList;

        // 한 포인트와 다른 포인트간의 최소 거리
        const float lineMinDistance = .1f;
        // 한 포인트와 다른 포인트간의 최대 거리
        const float lineMaxDistance = 1f;
        // 궤적 선 두께
        const float lineWidth = .15f;

        public BallTrajectory()
        {
            body = new GameObject( "BallTrajectroy" );
            body.layer = LayerMask.NameToLayer( "Trigger" );

            posList = new List<Vector3>();

            line = body.AddComponent<LineRenderer>();
            // The material is copied per trajectory, so the tint set in Draw affects only this
            // line.
            line.material = new Material( Resources.Load( "Games/Common/Materials/BallTrajectory" ) as Material );
            line.SetWidth( lineWidth, lineWidth );
            line.SetColors( Color.white, Color.white );
            line.receiveShadows = false;
            line.motionVectors = false;
            line.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

            // Starts inactive; only a Draw with at least two points activates it, and
            // DontDestroyOnLoad keeps it across scene loads.
            body.SetActive( false );
            Object.DontDestroyOnLoad( body );
        }

        /// <summary>
        /// 궤적 선 그리기
        /// </summary>
        /// <param name="positions">궤적 포인트 목록</param>
        /// <param name="color">궤적 색상</param>
        public void Draw(List<Vector3> positions, Color color)
        {
            // With zero or one point the line is hidden, but posList keeps its previous contents.
            if(positions.Count <= 1)
            {
                line.gameObject.SetActive( false );
                return;
            }

            posList.Clear();

            // Example along x: 0, 0.05, 0.5, 2.0. Point 0.05 is under 0.1 from 0 and is skipped;
            // 0.5 is kept; 2.0 is 1.5 away, so midpoint 1.25 is inserted first. The drawn list is
            // 0, 0.5, 1.25, 2.0.
            Vector3 prev = positions[0];
            posList.Add( prev );

            int max = positions.Count;
            for (int i = 1; i < max; ++i)
            {
                Vector3 diff = positions[i] - prev;
                float distance = diff.magnitude;

                // The final point is always kept, even when it is closer than the minimum
                // distance.
                bool last = i >= max - 1;
                if (distance < lineMinDistance && !last) continue;

                // Only one midpoint is added, so a gap over twice the maximum still leaves
                // segments longer than lineMaxDistance.
                if(distance > lineMaxDistance)
                {
                    posList.Add( (diff * 0.5f) + prev );
                }

                posList.Add( positions[i] );
                prev = positions[i];
            }

            line.SetVertexCount( posList.Count );
            line.SetPositions( posList.ToArray() );
            line.gameObject.SetActive( true );

            // The colour goes to the material's _TintColor property, separate from the vertex
            // colours that ChangeColor sets.
            line.material.SetColor( "_TintColor", color );
        }

        public void Hide()
        {
            line.gameObject.SetActive( false );
        }

        public void ChangeColor(Color color)
        {
            line.SetColors( color, color );
        }

        /// <summary>
        /// Stays true after Hide, because Hide does not clear posList.
        /// </summary>
        public bool IsSettedLine()
        {
            return posList.Count > 0;
        }

        /// <summary>
        /// Returns the internal list, so a later Draw changes what the caller holds.
        /// </summary>
        public List<Vector3> GetPositions()
        {
            return posList;
        }


        void MakeLine()
        {
            line = body.AddComponent<LineRenderer>();
            line.material = new Material( Resources.Load( "Games/Common/Materials/BallTrajectory" ) as Material );
            line.SetWidth( lineWidth, lineWidth );
            line.SetColors( Color.white, Color.white );
            line.receiveShadows = false;
            line.motionVectors = false;
            line.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }
    }
    }

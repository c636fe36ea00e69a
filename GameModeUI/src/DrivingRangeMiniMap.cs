/*
 * Draws a driving-range shot on a minimap: a trail line for the current shot and up to 20 landing
 * markers, placed relative to the tee's screen position. The lifecycle is ShotBegin, then
 * throttled ShotMove calls, then ShotEnd, which converts each world position into minimap
 * coordinates. Raw world positions are stored so that ReMake can destroy the lines and replay them
 * after a unit change or when secret mode is turned off. Scene loads, logout and stroke-scene
 * setup clear the stored data and reset the screen origin and scale that every conversion uses.
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using TAssetBundle;
using UnityEngine;
using Vectrosity;
using BRAVATIA.Event;

public class DrivingRangeMiniMap : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other code reaches the single persistent instance through this.
    /// </summary>
    public static DrivingRangeMiniMap i;
    private Camera nguiScreenCamera;
    private UITexture textureMiniMap;
    private Transform TeePositionNGUI;
    private Transform TeePositionNGUISide;

    public Texture textureLine, textureLine2, texturePoint;
    /// <summary>
    /// Screen-space tee position, set in Event_EndLoadingSceneStroke; every plotted point is an
    /// offset from here.
    /// </summary>
    Vector2 offsetVS;
    Vector3 ballDir;
    Vector3 ballInitPos;

    Vector2 offsetVS2;        
    Vector3 ballInitPos2; 

    /// <summary>
    /// ShotMove adds at most one trail point per 0.15 seconds of real time, unless it is replaying.
    /// </summary>
    float addLinePointTime = 0.15f;
    float nextAddPointTime = -999;

    /// <summary>
    /// Caps stored landing positions and, through AddEndPoint, the markers drawn (19 older plus 1
    /// recent).
    /// </summary>
    int lineMaxCount = 20;

    /// <summary>
    /// World positions of the current shot's trail; cleared by each new non-replay ShotBegin.
    /// </summary>
    List<Vector3> dataLineVector3 = new List<Vector3>();
    /// <summary>
    /// World positions of past landings, kept across shots for ReMake.
    /// </summary>
    List<Vector3> dataEndPointVector3 = new List<Vector3>();
    public float ratio = 1.0f;
    public float fRatioTopLR;
    public float fRatioTopDistance;
    public float fRatioSideH;
    public float fRatioSideDistance;

    /// <summary>
    /// line is the trail, lineEndPoint the older yellow landings, lineEndPointResent the single red
    /// latest landing.
    /// </summary>
    VectorLine line, lineEndPoint, lineEndPointResent, lineSide;

    public enum BallState
    {
        None = 0,
        ShotBegin,
        ShotMove,
        ShotEnd,
    }
    BallState stateBall = BallState.None;

    int meter_yard;
    /// <summary>
    /// Set when the unit changes mid-flight, so the rebuild waits for ShotEnd.
    /// </summary>
    bool changeMeterYard = false;


    List<Vector3> dataLineVector3_2 = new List<Vector3>();

    List<VectorLine> lPromodeLine = new List<VectorLine>();
    List<VectorLine> lPromodeLineSide = new List<VectorLine>();

    public List<Vector3> lPosBall = new List<Vector3>();
    public Vector2 vTopMinPos = Vector2.zero;
    public Vector2 vTopMaxPos = Vector2.zero;
    public Vector2 vSideMinPos = Vector2.zero;
    public Vector2 vSideMaxPos = Vector2.zero;
    public GameObject objTopView;
    public GameObject objSideView;
    public RectTransform rctTopView;
    public RectTransform rctSideView;
    public RectTransform rctSideUpView;

    void Awake()
    {
        GameObject.DontDestroyOnLoad(this.gameObject);
        i = this;

        // Each handler is removed before it is registered, so a repeated Awake does not leave it
        // registered twice.
        EventManager.Remove(EventEnum.BeginLogOut, Event_BeginLogOut);
        EventManager.Register(EventEnum.BeginLogOut, Event_BeginLogOut);

        EventManager.Remove(EventEnum.MeterYardChange, Event_MeterYardChange);
        EventManager.Register(EventEnum.MeterYardChange, Event_MeterYardChange);

        EventManager.Remove(EventEnum.BeginLoadingScene, Event_BeginLoadingScene);
        EventManager.Register(EventEnum.BeginLoadingScene, Event_BeginLoadingScene);

        EventManager.Remove(EventEnum.EndLoadingSceneStroke, Event_EndLoadingSceneStroke);
        EventManager.Register(EventEnum.EndLoadingSceneStroke, Event_EndLoadingSceneStroke);

        EventManager.Remove(EventEnum.ChangeSecretMode, Event_ChangeSecretMode);
        EventManager.Register(EventEnum.ChangeSecretMode, Event_ChangeSecretMode);

        rctSideUpView.gameObject.SetActive(false);
    }

    void Start()
    {
    }

    void Update()
    {

    }


    /// <summary>
    /// Frees every drawn line but keeps the stored world positions, so ReMake can redraw them
    /// later.
    /// </summary>
    public void DestroyVectorLine()
    {
        if (line != null)
        {
            VectorLine.Destroy(ref line);
            line = null;
        }
        if (lineEndPoint != null)
        {
            VectorLine.Destroy(ref lineEndPoint);
            lineEndPoint = null;
        }
        if (lineEndPointResent != null)
        {
            VectorLine.Destroy(ref lineEndPointResent);
            lineEndPointResent = null;
        }
        if (lineSide != null)
        {
            VectorLine.Destroy(ref lineSide);
            lineSide = null;
        }

        VectorLine.Destroy(lPromodeLine);
        lPromodeLine.Clear();

        VectorLine.Destroy(lPromodeLineSide);
        lPromodeLineSide.Clear();

        rctSideUpView.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        DestroyVectorLine();


        EventManager.Remove(EventEnum.BeginLogOut, Event_BeginLogOut);
        EventManager.Remove(EventEnum.MeterYardChange, Event_MeterYardChange);
        EventManager.Remove(EventEnum.BeginLoadingScene, Event_BeginLoadingScene);
        EventManager.Remove(EventEnum.EndLoadingSceneStroke, Event_EndLoadingSceneStroke);
        EventManager.Remove(EventEnum.ChangeSecretMode, Event_ChangeSecretMode);
    }

    public void Event_BeginLogOut(object[] args)
    {
        dataLineVector3.Clear();
        dataEndPointVector3.Clear();
        DestroyVectorLine();
    }

    public void Event_BeginLoadingScene(object[] args)
    {
        dataLineVector3.Clear();
        dataEndPointVector3.Clear();
        DestroyVectorLine();
    }

    /// <summary>
    /// Secret mode hides the drawing but keeps the data; leaving it redraws through ReMake.
    /// </summary>
    public void Event_ChangeSecretMode(object[] args)
    {
        if (VSE_Setting.i.GetSecretMode())
        {
            DestroyVectorLine();     
            return;
        }
        ReMake();

        return;
    }

    /// <summary>
    /// Runs when a stroke scene finishes loading, and must run before any shot so that offsetVS and
    /// ratio are valid.
    /// </summary>
    public void Event_EndLoadingSceneStroke(object[] args)
    {
        dataLineVector3.Clear();
        dataEndPointVector3.Clear();
        DestroyVectorLine();

        lineMaxCount = 20;

        gameObject.GetComponent<Canvas>().sortingOrder = 0;

        nguiScreenCamera = GUIManager.Instance._uiCamera;


        TeePositionNGUI = StrokeUiObject.i.TeePositionNGUI;
        textureMiniMap = StrokeUiObject.i.textureMiniMap;


        // If the tee is missing, offsetVS and ratio keep their previous values.
        if (null == TeePositionNGUI) { Debug.LogError("Error.. null...  GameObject.Find('MiniMapTeePosition')... "); return; }
               
        Vector3 v = nguiScreenCamera.WorldToScreenPoint(TeePositionNGUI.position);

        offsetVS.x = v.x;
        offsetVS.y = v.y;

        // Scale from converted distance to minimap pixels, e.g. offset 1 and a 700-pixel texture
        // give ratio 2.
        ratio = ProjectUI.projectMinimapOffsetH * textureMiniMap.height / 350f;


        Debug.LogWarning("VsePro Off");
        Debug.LogWarning("VsePro ProjectUI offsetVS = " + offsetVS);
        Debug.LogWarning("VsePro ProjectUI.projectMinimapOffsetH = " + ProjectUI.projectMinimapOffsetH);
    }

    /// <summary>
    /// Rebuilding while the ball is in flight would drop the live trail, so it is deferred until
    /// ShotEnd.
    /// </summary>
    public void Event_MeterYardChange(object[] args)
    {
        if (VSE_Setting.i.GetSecretMode()) return;

        if (stateBall == BallState.ShotBegin || stateBall == BallState.ShotMove)
        {
            changeMeterYard = true;
            return;
        }
        ReMake();
    }

    public void ShotBegin(Vector3 posBall, bool reMake = false)
    {

        stateBall = BallState.ShotBegin;
        // The unit is captured per shot; ReMake calls this again, so a replay picks up the new
        // unit.
        meter_yard = UtilUnit.Meter_Yard;

        if (Ball.Instance != null) ballDir = Ball.Instance.Direction;
        ballInitPos = posBall;

        if (line == null)
        {
            line = new VectorLine("shot_line", new List<Vector2>(), textureLine, 4.0f, LineType.Continuous, Joins.None);
            line.SetCanvas(this.gameObject);
        }
        // The trail always starts at the tee's screen point.
        line.points2.Clear();
        line.points2.Add(offsetVS);
        line.Draw();

        nextAddPointTime = Time.realtimeSinceStartup + addLinePointTime;

        bBound = false;

        // A replay must keep the stored trail it is about to iterate.
        if (!reMake)
        {
            dataLineVector3.Clear();
        }
    }

    bool bIsBound;
    bool bBound;
    public void ShotMove(Vector3 posBall, bool reMake = false)
    {
        if (line == null) return;
        Debug.Log("Robin Line ShotMove posBall = " + posBall);
        stateBall = BallState.ShotMove;

        // Replays skip the throttle so every stored point is redrawn.
        if (!reMake && Time.realtimeSinceStartup < nextAddPointTime) return;
        // World x outside ±120 is ignored and the throttle timer is not reset.
        if (posBall.x < -120 || posBall.x > 120) return;

        // Displacement from the start position; e.g. offsetVS (100, 50), converted (10, 20), ratio
        // 2 gives (120, 90), which is inside the x range 55–220 and is drawn.
        Vector3 temp = ballInitPos - posBall;


        nextAddPointTime = Time.realtimeSinceStartup + addLinePointTime;
        Vector2 v = UtilUnit.GetVector2(new Vector2(temp.x, temp.z), meter_yard);


        v *= ratio;
        v = v + offsetVS;
        Debug.Log("Robin LineTEST ShotMove v2 = " + v);
        if (v.x > 220) return; //  MiniMap 박스 안에 가둬둠,
        if (v.x < 55) return; //   MiniMap 박스 안에 가둬둠,

        // Points are drawn and stored only in driving-range mode.
        if (RoundInfo.Instance.GameMode == Define.GameMode.DRIVINGRANGE) {
                line.points2.Add(v);      
                line.Draw();
                if (!reMake)
                {
                    dataLineVector3.Add(posBall);
                }
        }        
    }

    /// <summary>
    /// Takes a point already in minimap coordinates; points outside the x range add no marker and
    /// do not demote the current red one.
    /// </summary>
    private void AddEndPoint(Vector2 posBall)
    {
        if (posBall.x > 220) return; //  MiniMap 박스 안에 가둬둠,
        if (posBall.x < 55) return; //   MiniMap 박스 안에 가둬둠,

        if (lineEndPoint == null)
        {
            lineEndPoint = new VectorLine("End_Point", new List<Vector2>(), texturePoint, 6.0f, LineType.Points);
            lineEndPoint.color = new Color32(255, 246, 0, 255);
            lineEndPoint.SetCanvas(this.gameObject);
        }

        if (lineEndPointResent == null)
        {
            lineEndPointResent = new VectorLine("End_Point_Resent", new List<Vector2>(), texturePoint, 6.0f, LineType.Points);
            lineEndPointResent.color = new Color32(255, 0, 0, 255);
            lineEndPointResent.SetCanvas(this.gameObject);
        }

        // The previous latest landing moves from the red line to the end of the yellow history.
        if (lineEndPointResent.points2.Count > 0)
        {
            lineEndPoint.points2.Insert(lineEndPoint.points2.Count, lineEndPointResent.points2[0]);
            lineEndPointResent.points2.RemoveAt(0);
        }

        // Trimming after the move keeps at most 19 yellow points; e.g. 19 become 20, then the
        // oldest is removed.
        if (lineEndPoint.points2.Count >= lineMaxCount) lineEndPoint.points2.RemoveAt(0);

        lineEndPointResent.points2.Add(posBall);

        lineEndPoint.Draw();
        lineEndPoint.Draw();
        lineEndPointResent.Draw();
        lineEndPointResent.Draw();
    }

    /// <summary>
    /// The state becomes ShotEnd even when the landing is rejected for its x value, so later unit
    /// changes rebuild at once.
    /// </summary>
    public void ShotEnd(Vector3 posBall, bool reMake = false)
    {
        if (line == null) return;
        stateBall = BallState.ShotEnd;

        if (posBall.x < -120 || posBall.x > 120) return;

        Vector3 temp = ballInitPos - posBall;

        Vector2 v = UtilUnit.GetVector2(new Vector2(temp.x, temp.z), meter_yard);

        v *= ratio;
        v = v + offsetVS;

        AddEndPoint(v);
        // The stored list is trimmed with the same cap as the drawn markers, so a replay
        // reproduces the same set.
        if (!reMake)
        {
            dataEndPointVector3.Add(posBall);
            if (dataEndPointVector3.Count > lineMaxCount) dataEndPointVector3.RemoveAt(0);
        }

        // The flag is cleared before ReMake, so the ShotEnd calls in the replay do not trigger
        // another rebuild.
        if (changeMeterYard)
        {
            changeMeterYard = false;
            ReMake();
        }

    }
    /// <summary>
    /// With no trail stored, nothing is rebuilt, even when landings exist.
    /// </summary>
    public void ReMake()
    {
        if (dataLineVector3.Count == 0) return;
        DestroyVectorLine();

        // All stored landings are replotted relative to the last shot's start position.
        ShotBegin(ballInitPos, true);

        for (int i = 0; i < dataLineVector3.Count; i++)
        {
            ShotMove(dataLineVector3[i], true);
        }

        for (int i = 0; i < dataEndPointVector3.Count; i++)
        {
            ShotEnd(dataEndPointVector3[i], true);
        }
    }


    /// <summary>
    /// Only marks that a bounce happened during the current shot; ShotBegin resets the mark.
    /// </summary>
    public void ShotBound(Vector3 posBound)
    {
        if (!bBound)
        {
            bBound = true;
        }
    }

    /// <summary>
    /// Hands out the internal lists themselves, so a caller's edits change what ReMake replays.
    /// </summary>
    public void SetListVector(ref List<Vector3> list_line, ref List<Vector3> list_point)
    {
        list_line = dataLineVector3;
        list_point = dataEndPointVector3;
    }
}

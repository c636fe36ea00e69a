/*
 * Turns pointer input into Vectrosity lines on screen and, in Free mode, reshapes each finished
 * stroke into a straight segment, a bent two-segment line, a circle or a polygon. Update sends
 * each frame to the mouse handler or the touch handler. Both handlers follow the same flow: a
 * press creates a line through CreateLine, each move past the pixel threshold extends, snaps,
 * redraws or shifts a line according to curDrawMode, and a release in Free mode runs the shape
 * correction. A closed stroke with several corners goes to the gesture recognizer on a worker
 * thread in EndDragCoroutine, and the result picks DrawPolygon or DrawCircle. listVecLine and
 * idxUndo together hold the stroke history that the menu buttons undo, redo and clear.
 */
using System.Collections;
using System.Collections.Generic;
using Vectrosity;
using UnityEngine;

namespace GestureRecognizer
{
    public class DrawingTouch : MonoBehaviour
    {
        /// <summary>
        /// Set to the instance whose Start ran last, so other code can reach the drawing component
        /// through the class; it stays null until some Start has run.
        /// </summary>
        public static DrawingTouch i;

        public Texture2D lineTex;
        /// <summary>
        /// Cap on the points of the current line: when a move brings the count to this value,
        /// canDraw turns off and the rest of that stroke, including the release correction, is
        /// ignored until the next press.
        /// </summary>
        public int maxPoints = 5000;
        /// <summary>
        /// When set, Start registers a round end cap and CreateLine uses capLineTex and
        /// capLineWidth instead of lineTex and lineWidth.
        /// </summary>
        public bool useEndCap;
        /// <summary>
        /// 그리기 선의 굵기
        /// </summary>
        public float lineWidth = 5f;
        /// <summary>
        /// Minimum move in pixels before a pointer step is accepted. Start squares it into
        /// sqrMinPixelMove so it can be compared with sqrMagnitude without a square root, and that
        /// square, times four, is also the closing distance for closed strokes.
        /// </summary>
        public int minPixelMove = 5;
        /// <summary>
        /// Line texture used in place of lineTex when useEndCap is on; capTex is the cap image
        /// registered with it in Start.
        /// </summary>
        public Texture2D capLineTex;
        public Texture2D capTex;
        /// <summary>
        /// 그리기 선
        /// </summary>
        VectorLine line;
        /// <summary>
        /// 이전 위치 정보
        /// </summary>
        Vector2 previousPosition;
        /// <summary>
        /// 터치이동 offset의 양
        /// </summary>
        int sqrMinPixelMove;
        /// <summary>
        /// 그리기이 활성화 유무
        /// </summary>
        bool canDraw;
        /// <summary>
        /// touch/mouse 이벤트별 그린 선 리스트
        /// </summary>
        List<VectorLine> listVecLine;
        /// <summary>
        /// 그리기 선의 굵기
        /// </summary>
        public float capLineWidth = 10f;
        /// <summary>
        /// Texture for lines made while curDrawMode is Remove; those lines also get a fixed blue
        /// instead of colorDefault.
        /// </summary>
        public Texture2D removerTex;
        /// <summary>
        /// Color given to each new non-remover line. The color buttons change only its RGB, so
        /// lines drawn earlier keep their color and only later lines take the new one.
        /// </summary>
        Color32 colorDefault = new Color32(255, 255, 255, 255);
        /// <summary>
        /// Number of lines in listVecLine that are currently shown. Lines at or past this index
        /// have been undone (alpha 0); redo moves the count back up, and the next CreateLine
        /// destroys them.
        /// </summary>
        int idxUndo;
        Vector2 vecFirstPoint;      // 맨처음 터치의 정보
        /// <summary>
        /// Reference direction for Line mode only; the release correction declares its own local
        /// with the same name.
        /// </summary>
        int prevAngle = -1;             // 이전 그리기 선에 대한 각도
        /// <summary>
        /// Stays -1 when a Move-mode press hits no line, and a drag with -1 does nothing.
        /// </summary>
        int idxVecLine = -1;            // 현재 선택된 돗선의 idx
        /// <summary>
        /// Must be assigned before a closed stroke reaches EndDragCoroutine, which calls it from a
        /// worker thread.
        /// </summary>
        public Recognizer recognizer;
        /// <summary>미리 그리기에 대한 정보</summary>
        GestureData data = new GestureData();

        /// <summary>
        /// Lowest recognizer score that counts as a match; e.g. a score of 0.75 with the default
        /// 0.8 is reported as no match.
        /// </summary>
        [Range(0, 1)]
        public float scoreToAccept = 0.8f; 
        /// <summary>
        /// Handle of the running recognition coroutine, kept so a new closed stroke can stop the
        /// previous run before it starts another.
        /// </summary>
        Coroutine _CorEndDragRoutine;

        Touch touch;
        /// <summary>
        /// Passed to SetMask on every new line, so every line is clipped to this object.
        /// </summary>
        public GameObject mask;
        /// <summary>
        /// Screen-space y limit set once in Start. Screen y grows upward, so presses in the top 300
        /// pixels turn canDraw off instead of starting a line.
        /// </summary>
        private int drawingHeight;

        /// <summary>
        /// Chooses how presses and moves are handled; the menu handler only switches between Free
        /// and UNCORRECTION.
        /// </summary>
        DrawMode curDrawMode = DrawMode.Free;

        /// <summary>
        /// True while touch is driving the drawing; while it is set, Update skips the mouse
        /// handler.
        /// </summary>
        bool bISTouch;
        /// <summary>
        /// True while the mouse is driving the drawing; while it is set, Update skips the touch
        /// handler. It falls back to false on any frame without a large enough move.
        /// </summary>
        bool bIsMouse;

        /// <summary>
        /// Free, UNCORRECTION and Remove all record raw strokes, and only Free reshapes them on
        /// release. Line snaps the stroke to straight segments, Circle redraws a circle across the
        /// drag, and Move shifts an existing line.
        /// </summary>
        enum DrawMode
        {
            Free,
            Line,
            Circle,
            Move,
            Remove,
            UNCORRECTION,
        }

        /// <summary>
        /// Axis-aligned box in screen coordinates with y growing upward, so top holds the larger y
        /// and bottom the smaller.
        /// </summary>
        struct RectVL
        {
            public float left;
            public float top;
            public float right;
            public float bottom;

            public RectVL(float Left, float Top, float Right, float Bottom)
            {
                left = Left;
                top = Top;
                right = Right;
                bottom = Bottom;
            }

            /// <summary>
            /// Inclusive test, so points exactly on an edge count as inside; e.g. the box
            /// (0,10,10,0) accepts (10,5) and rejects (10.1,5).
            /// </summary>
            public bool isIn(Vector2 point)
            {
                if (point.x < left || point.x > right)
                {
                    return false;
                }
                else if (point.y < bottom || point.y > top)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Corner candidate for DrawPolygon: index points into line.points2, dist is the distance
        /// to the box centre used for sorting, and drawOrder is the quadrant-change step at which
        /// the point was seen.
        /// </summary>
        struct DistanceInfo
        {
            public float dist;
            public int index;
            public int drawOrder;

            public DistanceInfo(int index, float dist, int drawOrder)
            {
                this.index = index;
                this.dist = dist;
                this.drawOrder = drawOrder;
            }
        }

        /// <summary>
        /// 만들어진 모든 그린 선 지우기
        /// </summary>
        public void RemoveAll()
        {
            // Destroys each stored line through Vectrosity, then empties the list.
            VectorLine.Destroy(listVecLine);
            listVecLine.Clear();
        }

        /// <summary>
        /// Drawn lines are destroyed together with the component.
        /// </summary>
        public void OnDestroy()
        {
            RemoveAll();
        }


        void Start()
        {
            // Must run before any input handling: the handlers use the list, the squared threshold
            // and the height limit set here.
            i = this;

            // e.g. minPixelMove 5 gives 25, which is later compared with squared pixel distances.
            sqrMinPixelMove = minPixelMove * minPixelMove;
            listVecLine = new List<VectorLine>();

            if (useEndCap)
            {
                // Registers the cap under the name that CreateLine later assigns to each line's
                // endCap.
                VectorLine.SetEndCap("RoundCap", EndCap.Mirror, capLineTex, capTex);
            }

            // Computed only once, so a later change of screen size does not move the limit.
            drawingHeight = Screen.height - 300;
        }

        /// <summary>
        /// 새로운 그리기선 만들기
        /// </summary>
        void CreateLine()
        {
            // Texture and width come from the cap settings or the plain line settings, depending
            // on useEndCap.
            float endCap_LineWidth;
            Texture2D endup_texture;

            // end cap
            if (useEndCap)
            {
                endup_texture = capLineTex;
                endCap_LineWidth = capLineWidth;
            }
            else
            {
                endup_texture = lineTex;
                endCap_LineWidth = lineWidth;
            }

            // 라인 생성
            if (curDrawMode == DrawMode.Remove)
            {
                // In Remove mode the stroke uses the remover texture and a fixed blue, ignoring
                // the chosen color.
                line = new VectorLine("Remover", new List<Vector2>(), removerTex, endCap_LineWidth, LineType.Continuous, Joins.Weld);
                line.color = new Color32(53, 84, 172, 255);
            }
            else
            {
                line = new VectorLine("DrawnLine", new List<Vector2>(), endup_texture, endCap_LineWidth, LineType.Continuous, Joins.Weld);
                line.color = colorDefault;
            }

            // 라인 끝 최적화 여부
            line.endPointsUpdate = 2;
            // The cap name must match the one registered in Start.
            if (useEndCap)
            {
                line.endCap = "RoundCap";
            }

            // Starting a new line throws away redo history: every line past idxUndo, which undo
            // had only made transparent, is destroyed from the end. e.g. 5 lines with idxUndo 3
            // lose the last 2 before the new line is added.
            if (listVecLine.Count > idxUndo)
            {
                int delCnt = listVecLine.Count - idxUndo;
                for (int i = 0; i < delCnt; i++)
                {
                    VectorLine tmpLine = listVecLine[listVecLine.Count - 1];
                    VectorLine.Destroy(ref tmpLine);
                    listVecLine.RemoveAt(listVecLine.Count - 1);
                }
            }

            // Every line, remover lines included, is clipped to the same mask.
            line.SetMask(mask);

            // 라인 리스트에 생성된 라인 추가하기
            listVecLine.Add(line);
            // The new line is shown, so the shown count becomes the full list length.
            idxUndo = listVecLine.Count;
        }

        /// <summary>
        /// X축 기준으로 체크했을때의 각도 구하기
        /// </summary>
        /// <param name="start">이전 점</param>
        /// <param name="end">현재 점</param>
        /// <returns></returns>
        float GetAngle(Vector2 start, Vector2 end)
        {
            // Direction of the step from start to end in degrees from the positive x axis, between
            // -180 and 180 as Atan2 gives; e.g. (0,0) to (0,5) gives 90 and (0,0) to (-5,0) gives
            // 180.
            Vector2 dv = end - start;
            float radian = Mathf.Atan2(dv.y, dv.x);
            float angle = radian * Mathf.Rad2Deg;       // radian to angle
            return angle;
        }


        /// <summary>
        /// 마우스 이벤트 처리
        /// </summary>
        void TouchMouse()
        {
            // The z of the mouse position is dropped when it becomes a Vector2.
            Vector2 thisPoint = GetMousePos();
            // On press, decide whether drawing may start, then either pick a line to move or begin
            // a new stroke.
            if (Input.GetMouseButtonDown(0))
            {
                bIsMouse = true;

                // y축 x 위치 체크
                if (thisPoint.y > drawingHeight)
                {
                    // A press above drawingHeight disarms the whole drag, so the later move and
                    // release branches do nothing.
                    canDraw = false;
                    return;
                }

                // Kept as one end of the diameter in Circle mode.
                vecFirstPoint = thisPoint;
                // 이동
                if (curDrawMode == DrawMode.Move)
                {
                    // Reset first, so a miss or an empty list leaves no line selected.
                    idxVecLine = -1;

                    // 터치한 벡터선 찾기
                    if (listVecLine.Count > 0)
                    {
                        // Hit test on shown lines only, newest first; see GetIdxSelList.
                        idxVecLine = GetIdxSelList(thisPoint);
                        previousPosition = thisPoint;
                    }

                    // Move mode never creates a line on press.
                    return;
                }

                // 새로운 그리기 선 만들기
                CreateLine();
                // 라인 그리기
                line.Draw();
                // The press point becomes the first vertex and the reference for the next move
                // threshold.
                previousPosition = thisPoint;
                line.points2.Add(thisPoint);

                // The gesture record holds only the current stroke: it is reset to one empty
                // GestureLine that starts with the press point.
                data.lines.Clear();
                data.lines.Add(new GestureLine());
                data.LastLine.points.Add(thisPoint);        // 그린 점 추가해주기

                // Arms the move and release branches for this stroke.
                canDraw = true;
            }
            else if (Input.GetMouseButton(0))
            {
                // A held button counts as a move only when the pointer is more than minPixelMove
                // from the last accepted point and drawing is armed. e.g. with minPixelMove 5, a
                // 4-pixel step gives 16, not above 25, so it is ignored and later steps are still
                // measured from the old point.
                if ((thisPoint - previousPosition).sqrMagnitude > sqrMinPixelMove && canDraw)  // 터치 무브 offset
                {
                    bIsMouse = true;

                    // 이동
                    if (curDrawMode == DrawMode.Move)
                    {
                        // The press hit no line, so the drag is ignored.
                        if (idxVecLine == -1)
                        {
                            return;
                        }

                        // Offset since the last accepted position; adding it to every point shifts
                        // the whole line without changing its shape.
                        Vector2 vecOffset = (thisPoint - previousPosition);      // offset position
                        Debug.Log("vecOffset: " + vecOffset.ToString() + ", newPoint: " + thisPoint.ToString() + ", previousPosition: " + previousPosition.ToString()
                            + ", cnt: " + listVecLine[idxVecLine].points2.Count.ToString());

                        // The points are copied out, the list is cleared, and they are added back
                        // shifted, with a redraw after each one.
                        List<Vector2> tmpList = new List<Vector2>();

                        for (int i = 0; i < listVecLine[idxVecLine].points2.Count; i++)
                        {
                            tmpList.Add(listVecLine[idxVecLine].points2[i]);
                        }

                        listVecLine[idxVecLine].points2.Clear();

                        for (int i = 0; i < tmpList.Count; i++)
                        {
                            tmpList[i] += vecOffset;
                            listVecLine[idxVecLine].points2.Add(tmpList[i]);

                            listVecLine[idxVecLine].Draw();
                        }

                        previousPosition = thisPoint;
                        return;
                    }

                    // 선 그리기
                    if (curDrawMode == DrawMode.Line)
                    {
                        Vector2 dx = thisPoint;
                        Vector2 p1 = previousPosition;

                        // 각도 계산
                        int curAngle = (int)GetAngle(p1, dx);

                        // Line mode keeps straight segments. The first move always appends a point
                        // and sets the reference direction. After that, a turn of more than 80
                        // degrees adds a new vertex, and a smaller one slides the last vertex to
                        // the pointer.
                        if (line.points2.Count < 2)
                        {
                            Debug.Log("init prevAngle: " + curAngle.ToString());
                            prevAngle = curAngle;
                            line.points2.Add(thisPoint);
                        }
                        else
                        {
                            // e.g. a previous step at 10 degrees and a current step at 100 give
                            // 90, above 80, so a new vertex is added; 10 then 30 gives 20, so the
                            // end point just moves.
                            int offsetAngle = Mathf.Abs(curAngle - prevAngle);

                            Debug.Log("offsetAngle: " + offsetAngle.ToString() + ", absAngle: " + curAngle.ToString() + ", prevAngle: " + prevAngle.ToString());

                            prevAngle = curAngle;
                            if (offsetAngle > 80)
                            {
                                line.points2.Add(thisPoint);
                            }
                            else
                            {
                                line.points2[line.points2.Count - 1] = thisPoint;
                            }
                        }
                    }
                    // 원 그리기
                    else if (curDrawMode == DrawMode.Circle)
                    {
                        // Circle mode rebuilds the whole line on each move, taking the press point
                        // and the pointer as opposite ends of a diameter.
                        float dist = Vector2.Distance(vecFirstPoint, thisPoint);
                        Debug.Log("vecFirstPoint: " + vecFirstPoint.ToString() + ", newPoint: " + thisPoint.ToString());

                        Vector2 center = Vector2.Lerp(vecFirstPoint, thisPoint, 0.5f);
                        Debug.Log("vecCenter: " + center.ToString());
                        // The cast applies before the division, so the distance is truncated and
                        // then halved by integer division; e.g. 101.7 becomes 101 and the radius
                        // 50.
                        int radius = (int)dist / 2;
                        Debug.Log("radius: " + radius.ToString());

                        line.points2.Clear();

                        // Adds 73 points from 0 to 360 degrees in 5-degree steps, the last equal
                        // to the first so the outline closes. With sine for x and cosine for y,
                        // the circle starts at its top and runs clockwise on screen.
                        for (int i = 0; i <= 360; i += 5)
                        {
                            float theta = Mathf.Deg2Rad * i;
                            Vector2 pt = new Vector2(Mathf.Sin(theta), Mathf.Cos(theta));
                            pt.Normalize();
                            pt *= radius;

                            Vector2 movePosition = center + pt;

                            line.points2.Add(movePosition);
                            line.Draw();
                        }
                    }
                    else
                    {
                        // Free, UNCORRECTION and Remove append the raw point, and it also goes
                        // into the gesture record used for recognition.
                        line.points2.Add(thisPoint);
                        data.LastLine.points.Add(thisPoint);        // 그란 점 추가해주기
                    }

                    int pointCnt = line.points2.Count;

                    // 그려주기
                    line.Draw();

                    // e.g. with maxPoints 5000, the move that adds the 5000th point disarms
                    // drawing.
                    if (pointCnt >= maxPoints)
                    {
                        canDraw = false;
                    }

                    previousPosition = thisPoint;
                }
                else
                {
                    // A held button that has not moved far enough gives up the mouse claim, so
                    // Update can run the touch handler in this same frame.
                    bIsMouse = false;
                }
            }
            else
            {
                // With no button held, including the release frame, the mouse path stops blocking
                // touch.
                bIsMouse = false;
            }

            // mouse 뗏을 시에
            if (curDrawMode == DrawMode.Free && Input.GetMouseButtonUp(0) && canDraw)
            {
                // Runs only on the release frame of an armed Free-mode stroke; canDraw is cleared
                // first so the correction cannot run twice.
                canDraw = false;
                // At least 1, since the press added a point.
                int v = line.points2.Count;

                // 선택제거를 누른 경우 선이 없는 형태로 처리됨
                if (v == 1 && listVecLine.Count > 0)
                {
                    // A press with no accepted move leaves one point, so the line is dropped and
                    // the shown count is synced to the list.
                    VectorLine.Destroy(ref line);
                    listVecLine.RemoveAt(listVecLine.Count - 1);
                    idxUndo = listVecLine.Count;
                    return;
                }

                // Straight distance between the two ends of the stroke, compared below with the
                // traced length and with the closing distance.
                float endDist = Vector2.Distance(line.points2[0], line.points2[v - 1]);

                // 모양 교정해주기
                if (line.GetLength() * 0.4f < endDist)
                {
                    // Open stroke: when the ends are more than 40% of the drawn length apart, it
                    // is reduced to its two ends and at most one corner. e.g. length 300 with ends
                    // 200 apart qualifies, since 120 < 200.
                    bool isFind = false;
                    Vector2 vMid = Vector2.zero;

                    int prevAngle = 0;
                    int curAngle = 0;
                    int angle = 0;
                    int max_angle = 0;
                    // Walks the segments from the end back to the start; the last segment only
                    // sets the reference direction, and each earlier one is compared with it.
                    for (int i = line.points2.Count - 1; i > 0; i--)
                    {
                        Vector2 cur = line.points2[i];
                        Vector2 prev = line.points2[i - 1];

                        //스냅처리
                        int absAngle = (int)GetAngle(prev, cur);
                        if (i == line.points2.Count - 1)
                        {
                            //첫시작일경우는 기준각을 구한다.
                            prevAngle = absAngle;
                        }
                        else
                        {
                            // Turn between this segment and the reference, folded below into 0 to
                            // 180; e.g. -170 and 170 differ by 340, which folds to 20.
                            curAngle = Mathd.Abs(absAngle - prevAngle);
                            // A difference of exactly 180, a full reversal, does not replace the
                            // reference direction.
                            if (curAngle != 180)
                            {
                                prevAngle = absAngle;
                            }

                            angle = curAngle;
                            if (curAngle > 180)
                            {
                                angle = 360 - curAngle;
                            }

                            // 각도가 크면 모양 교정
                            if ((angle > 20) && angle != 180 && max_angle < angle)
                            {
                                // The sharpest turn above 20 degrees wins, and prev is the vertex
                                // shared by the two segments. e.g. an L drawn right then up has
                                // one 90-degree turn, and its corner becomes vMid.
                                vMid = prev;
                                isFind = true;
                                max_angle = angle;
                            }
                        }
                    }

                    // The line is rebuilt as start, optional corner, end.
                    Vector2 p1 = line.points2[0];
                    Vector2 p2 = line.points2[v - 1];

                    line.points2.Clear();
                    line.points2.Add(p1);
                    if (isFind)
                    {
                        line.points2.Add(vMid);
                    }
                    line.points2.Add(p2);

                    line.Draw();
                }
                else if (v > 10 && endDist < sqrMinPixelMove * 4)       // 어떤 경우 그리기인지 확인 중
                {
                    // Closed stroke: more than 10 points and ends closer than four times the
                    // squared threshold (100 pixels with minPixelMove 5). Counting corners tells
                    // polygons apart from circles.
                    int sum = 0;

                    int curAngle = 0;
                    int prevAngle1 = 0;
                    int offsetAngle = 0;
                    int angle = 0;
                    int prevAngle2 = 0;
                    int curSumAngle;
                    // Forward pass over the segments; the first one sets the reference direction.
                    for (int i = 1; i < line.points2.Count; i++)
                    {
                        Vector2 cur = line.points2[i];
                        Vector2 prev = line.points2[i - 1];

                        //스냅처리
                        int absAngle = (int)GetAngle(prev, cur);
                        if (i == 1)
                        {
                            //첫시작일경우는 기준각을 구한다.
                            prevAngle1 = absAngle;
                        }
                        else
                        {
                            // Folded the same way as in the open-stroke pass.
                            offsetAngle = Mathd.Abs(absAngle - prevAngle1);
                            if (offsetAngle != 180)
                            {
                                prevAngle1 = absAngle;
                            }
                            curAngle = offsetAngle;
                            if (offsetAngle > 180)
                            {
                                curAngle = 360 - offsetAngle;
                            }
                            // A turn is added only to the one small turn carried from the step
                            // before. e.g. two 40-degree steps give 80, above 67, and count one
                            // corner, while a smooth curve of 5-degree steps carries one step at a
                            // time and never counts a corner.
                            curSumAngle = curAngle + prevAngle2;
                            if (curSumAngle == 180)
                            {
                                prevAngle2 = 0;
                            }
                            else if (curSumAngle > 67)
                            {
                                // Corner found: it is counted and the carry is cleared.
                                prevAngle2 = 0;
                                sum++;
                            }
                            else
                            {
                                // Small turn: kept to pair with the next one.
                                prevAngle2 = curAngle;
                            }
                        }
                    }

                    Debug.Log("edgeCnt: " + sum.ToString());
                    //꼭지점이 3개이상(엄밀히는 더블에이치 모양에서 2개가 나올수도 있다.) 나왔을때만.
                    if (sum > 1)
                    {
                        // An earlier recognition that is still running is stopped, so only the
                        // newest stroke's result is applied.
                        if (_CorEndDragRoutine != null)
                        {
                            StopCoroutine(_CorEndDragRoutine);
                            _CorEndDragRoutine = null;
                        }
                        // Two or more corners: the stroke goes to the recognizer together with its
                        // last point.
                        _CorEndDragRoutine = StartCoroutine(EndDragCoroutine(line.points2[v - 1]));
                    }
                    else
                    {
                        // Zero or one corner: the closed stroke is redrawn as a circle that fits
                        // its bounding box.
                        DrawCircle();
                    }
                }
            }
        }

        /// <summary>
        /// 모바일 터치 이벤트 처리
        /// </summary>
        void TouchScreen()
        {
            // Only the first touch is read; any other fingers are ignored.
            if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);

                Vector2 thisPoint = touch.position;

                TouchPhase touchState = touch.phase;
                // The phases map onto the mouse branches: Began acts as a press and Moved as a
                // held drag.
                if (touchState == TouchPhase.Began)
                {
                    bISTouch = true;

                    // y축 x 위치 체크
                    if (thisPoint.y > drawingHeight)
                    {
                        // As with the mouse, a press above drawingHeight disarms the whole drag.
                        canDraw = false;
                        return;
                    }

                    vecFirstPoint = thisPoint;
                    // 이동
                    if (curDrawMode == DrawMode.Move)
                    {
                        // Same line picking as in the mouse handler.
                        idxVecLine = -1;

                        // 터치한 벡터선 찾기
                        if (listVecLine.Count > 0)
                        {
                            idxVecLine = GetIdxSelList(thisPoint);
                            previousPosition = thisPoint;
                        }

                        return;
                    }

                    // 새로운 그리기 선 만들기
                    CreateLine();
                    // 라인 그리기
                    line.Draw();
                    // Same stroke start as the mouse path: first vertex, move reference and a
                    // reset gesture record.
                    previousPosition = thisPoint;
                    line.points2.Add(thisPoint);

                    data.lines.Clear();
                    data.lines.Add(new GestureLine());
                    data.LastLine.points.Add(thisPoint);        // 그린 점 추가해주기

                    canDraw = true;
                }
                else if (touchState == TouchPhase.Moved)
                {
                    // Same threshold test as the mouse path, measured from touch.position.
                    if ((touch.position - previousPosition).sqrMagnitude > sqrMinPixelMove && canDraw)  // 터치 무브 offset
                    {
                        bISTouch = true;

                        // 이동
                        if (curDrawMode == DrawMode.Move)
                        {
                            // No line was hit on Began, so the drag is ignored.
                            if (idxVecLine == -1)
                            {
                                return;
                            }

                            // The selected line is shifted by the finger's offset, as in the mouse
                            // Move branch.
                            Vector2 vecOffset = (thisPoint - previousPosition);      // offset position
                            Debug.Log("vecOffset: " + vecOffset.ToString() + ", newPoint: " + thisPoint.ToString() + ", previousPosition: " + previousPosition.ToString()
                                + ", cnt: " + listVecLine[idxVecLine].points2.Count.ToString());

                            List<Vector2> tmpList = new List<Vector2>();

                            for (int i = 0; i < listVecLine[idxVecLine].points2.Count; i++)
                            {
                                tmpList.Add(listVecLine[idxVecLine].points2[i]);
                            }

                            listVecLine[idxVecLine].points2.Clear();

                            for (int i = 0; i < tmpList.Count; i++)
                            {
                                tmpList[i] += vecOffset;
                                listVecLine[idxVecLine].points2.Add(tmpList[i]);

                                listVecLine[idxVecLine].Draw();
                            }

                            previousPosition = thisPoint;
                            return;
                        }

                        // 선 그리기
                        if (curDrawMode == DrawMode.Line)
                        {
                            Vector2 dx = thisPoint;
                            Vector2 p1 = previousPosition;

                            // 각도 계산
                            int curAngle = (int)GetAngle(p1, dx); 

                            // Same snapping as Line mode with the mouse: more than 80 degrees of
                            // turn adds a vertex, otherwise the end slides.
                            if (line.points2.Count < 2)
                            {
                                Debug.Log("init prevAngle: " + curAngle.ToString());
                                prevAngle = curAngle;
                                line.points2.Add(thisPoint);
                            }
                            else
                            {
                                int offsetAngle = Mathf.Abs(curAngle - prevAngle);

                                Debug.Log("offsetAngle: " + offsetAngle.ToString() + ", absAngle: " + curAngle.ToString() + ", prevAngle: " + prevAngle.ToString());

                                prevAngle = curAngle;
                                if (offsetAngle > 80)
                                {
                                    line.points2.Add(thisPoint);
                                }
                                else
                                {
                                    line.points2[line.points2.Count - 1] = thisPoint;
                                }
                            }
                        }
                        // 원 그리기
                        else if (curDrawMode == DrawMode.Circle)
                        {
                            // Circle across the drag, rebuilt on each move as in the mouse path.
                            float dist = Vector2.Distance(vecFirstPoint, thisPoint);
                            Debug.Log("vecFirstPoint: " + vecFirstPoint.ToString() + ", newPoint: " + thisPoint.ToString());

                            Vector2 center = Vector2.Lerp(vecFirstPoint, thisPoint, 0.5f);
                            Debug.Log("vecCenter: " + center.ToString());
                            // Truncated and then halved by integer division, as in the mouse path.
                            int radius = (int)dist / 2;
                            Debug.Log("radius: " + radius.ToString());

                            line.points2.Clear();

                            for (int i = 0; i <= 360; i += 5)
                            {
                                float theta = Mathf.Deg2Rad * i;
                                Vector2 pt = new Vector2(Mathf.Sin(theta), Mathf.Cos(theta));
                                pt.Normalize();
                                pt *= radius;

                                Vector2 movePosition = center + pt;

                                line.points2.Add(movePosition);
                                line.Draw();
                            }
                        }
                        else
                        {
                            // Raw point for the free modes, also recorded for recognition.
                            line.points2.Add(thisPoint);
                            data.LastLine.points.Add(thisPoint);        // 그린 점 추가해주기
                        }

                        int pointCnt = line.points2.Count;

                        // 그려주기
                        line.Draw();

                        // Reaching maxPoints disarms the rest of the stroke.
                        if (pointCnt >= maxPoints)
                        {
                            canDraw = false;
                        }

                        previousPosition = thisPoint;
                    }
                    else
                    {
                        // The finger moved less than the threshold, so touch stops blocking the
                        // mouse.
                        bISTouch = false;
                    }
                }
                else
                {
                    // Stationary, Ended and Canceled all clear the touch claim; Ended still
                    // reaches the release handling below in this same call.
                    bISTouch = false;
                }

                // Release correction runs only in Free mode, on the Ended phase of an armed
                // stroke; a Canceled touch skips it.
                if (curDrawMode == DrawMode.Free)
                {
                    if (touchState == TouchPhase.Ended)
                    {
                        if (canDraw)
                        {
                            canDraw = false;
                            // Disarmed first; v is at least 1 because Began added a point.
                            int v = line.points2.Count;

                            // 선택제거를 누른 경우 선이 없는 형태로 처리됨
                            if (v == 1 && listVecLine.Count > 0)
                            {
                                // A tap with no accepted move leaves one point, so the line is
                                // removed and the shown count is synced.
                                VectorLine.Destroy(ref line);
                                listVecLine.RemoveAt(listVecLine.Count - 1);
                                idxUndo = listVecLine.Count;
                                return;
                            }

                            // End distance used for the open and closed tests, as in the mouse
                            // handler.
                            float endDist = Vector2.Distance(line.points2[0], line.points2[v - 1]);

                            // 모양 교정해주기
                            if (line.GetLength() * 0.4f < endDist)
                            {
                                // Open stroke reduced to its ends plus the sharpest turn above 20
                                // degrees, if any.
                                bool isFind = false;
                                Vector2 vMid = Vector2.zero;

                                int prevAngle = 0;
                                int curAngle = 0;
                                int angle = 0;
                                int max_angle = 0;
                                // Backward pass: the last segment sets the reference, and each
                                // earlier one is compared with it.
                                for (int i = line.points2.Count - 1; i > 0; i--)
                                {
                                    Vector2 cur = line.points2[i];
                                    Vector2 prev = line.points2[i - 1];

                                    //스냅처리
                                    int absAngle = (int)GetAngle(prev, cur);
                                    if (i == line.points2.Count - 1)
                                    {
                                        //첫시작일경우는 기준각을 구한다.
                                        prevAngle = absAngle;
                                    }
                                    else
                                    {
                                        // Turn folded into 0 to 180; an exact 180 keeps the old
                                        // reference.
                                        curAngle = Mathd.Abs(absAngle - prevAngle);
                                        if (curAngle != 180)
                                        {
                                            prevAngle = absAngle;
                                        }

                                        angle = curAngle;
                                        if (curAngle > 180)
                                        {
                                            angle = 360 - curAngle;
                                        }

                                        // 각도가 크면 모양 교정
                                        if ((angle > 20) && angle != 180 && max_angle < angle)
                                        {
                                            vMid = prev;
                                            isFind = true;
                                            max_angle = angle;
                                        }
                                    }
                                }

                                // Rebuilt as start, optional corner, end.
                                Vector2 p1 = line.points2[0];
                                Vector2 p2 = line.points2[v - 1];

                                line.points2.Clear();
                                line.points2.Add(p1);
                                if (isFind)
                                {
                                    line.points2.Add(vMid);
                                }
                                line.points2.Add(p2);

                                line.Draw();
                            }
                            else if (v > 10 && endDist < sqrMinPixelMove * 4)       // 어떤 경우 그리기인지 확인 중
                            {
                                // Closed stroke with more than 10 points: corners are counted to
                                // choose between recognition and a circle.
                                int sum = 0;

                                int curAngle = 0;
                                int prevAngle1 = 0;
                                int offsetAngle = 0;
                                int angle = 0;
                                int prevAngle2 = 0;
                                int curSumAngle;
                                // Forward pass; each turn is paired with the one small turn
                                // carried from the step before.
                                for (int i = 1; i < line.points2.Count; i++)
                                {
                                    Vector2 cur = line.points2[i];
                                    Vector2 prev = line.points2[i - 1];

                                    //스냅처리
                                    int absAngle = (int)GetAngle(prev, cur);
                                    if (i == 1)
                                    {
                                        //첫시작일경우는 기준각을 구한다.
                                        prevAngle1 = absAngle;
                                    }
                                    else
                                    {
                                        offsetAngle = Mathd.Abs(absAngle - prevAngle1);
                                        if (offsetAngle != 180)
                                        {
                                            prevAngle1 = absAngle;
                                        }
                                        curAngle = offsetAngle;
                                        if (offsetAngle > 180)
                                        {
                                            curAngle = 360 - offsetAngle;
                                        }
                                        // A pair above 67 degrees counts as one corner; exactly
                                        // 180 only clears the carry.
                                        curSumAngle = curAngle + prevAngle2;
                                        if (curSumAngle == 180)
                                        {
                                            prevAngle2 = 0;
                                        }
                                        else if (curSumAngle > 67)
                                        {
                                            prevAngle2 = 0;
                                            sum++;
                                        }
                                        else
                                        {
                                            prevAngle2 = curAngle;
                                        }
                                    }
                                }

                                Debug.Log("edgeCnt: " + sum.ToString());
                                //꼭지점이 3개이상(엄밀히는 더블에이치 모양에서 2개가 나올수도 있다.) 나왔을때만.
                                if (sum > 1)
                                {
                                    // A recognition still running for an earlier stroke is stopped
                                    // first.
                                    if (_CorEndDragRoutine != null)
                                    {
                                        StopCoroutine(_CorEndDragRoutine);
                                        _CorEndDragRoutine = null;
                                    }
                                    // Two or more corners go to the recognizer.
                                    _CorEndDragRoutine = StartCoroutine(EndDragCoroutine(line.points2[v - 1]));
                                }
                                else
                                {
                                    // Otherwise the stroke becomes a circle fitted to its bounding
                                    // box.
                                    DrawCircle();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The mouse handler runs unless touch holds the claim; the touch handler runs unless the
        /// mouse holds it, including a claim the mouse handler made earlier in this same frame.
        /// </summary>
        void Update()
        {
            // Mouse first, so in a frame where both are free the mouse handler can claim input
            // before touch is read.
            if (!bISTouch)
            {
                TouchMouse();
            }

            if (!bIsMouse)
            {
                TouchScreen();
            }
        }

        /// <summary>
        /// Menu button callback: the action comes from the first character of the button object's
        /// name read as a digit, so every button name must start with 0 to 9 or int.Parse throws.
        /// </summary>
        public void btnDrawingMenu_FromReplayUi(GameObject go)
        {
            SoundManager.Instance.PlayClickUI();

            // Only one character is read, so at most ten actions can be told apart.
            char ch = go.name[0];
            int btn_num = int.Parse(ch.ToString());

            switch (btn_num)
            {
                case 0:
                    // 일반
                    curDrawMode = DrawMode.UNCORRECTION;

                    // The chosen button number is also passed to UiInGame as the selected pen.
                    UiInGame.i.SelPenDrawing(btn_num);

                    break;
                case 1:
                    // 자유그림
                    curDrawMode = DrawMode.Free;

                    // Free mode enables the release correction; UiInGame is told of the pen as
                    // well.
                    UiInGame.i.SelPenDrawing(btn_num);

                    break;
                case 2:
                    // 모두선택제거
                    VectorLine.Destroy(listVecLine);
                    // Every line is destroyed and the list emptied, the same as RemoveAll.
                    listVecLine.Clear();
                    break;
                case 3:
                    // 실행취소
                    if (idxUndo > 0)
                    {
                        // Undo hides the line instead of destroying it: the newest shown line gets
                        // alpha 0 and the shown count drops by one, so redo can bring it back
                        // until CreateLine throws it away.
                        idxUndo--;

                        if (listVecLine.Count > idxUndo && idxUndo >= 0)
                        {
                            // Only alpha changes; the line keeps its RGB for a later redo.
                            listVecLine[idxUndo].color = new Color32(listVecLine[idxUndo].color.r, listVecLine[idxUndo].color.g, listVecLine[idxUndo].color.b, 0);
                        }
                    }
                    break;
                case 4:
                    // 실행완료
                    if (listVecLine.Count > idxUndo && idxUndo >= 0)
                    {
                        // Redo: the first hidden line, at index idxUndo, gets full alpha back and
                        // counts as shown again; when no line is hidden the count check fails and
                        // nothing changes.
                        listVecLine[idxUndo].color = new Color32(listVecLine[idxUndo].color.r, listVecLine[idxUndo].color.g, listVecLine[idxUndo].color.b, 255);
                        idxUndo++;
                    }

                    break;
                case 5:     // 컬러선택 - 화이트
                case 6:     // 컬러선택 - 블루
                case 7:     // 컬러선택 - 그린
                case 8:     // 컬러선택 - 옐로
                    // Only the RGB of colorDefault changes, and alpha keeps its value; lines
                    // created from now on use the new color.
                    switch (btn_num)
                    {
                        case 5:
                            colorDefault.r = 255;
                            colorDefault.g = 255;
                            colorDefault.b = 255;
                            break;
                        case 6:
                            colorDefault.r = 0;
                            colorDefault.g = 0;
                            colorDefault.b = 255;
                            break;
                        case 7:
                            colorDefault.r = 0;
                            colorDefault.g = 255;
                            colorDefault.b = 0;
                            break;
                        case 8:
                            colorDefault.r = 255;
                            colorDefault.g = 255;
                            colorDefault.b = 0;
                            break;
                        default:
                            break;
                    }

                    // A sibling named choice, when present, is tinted with the picked color.
                    Transform choice = go.transform.parent.Find("choice");
                    if (choice != null)
                    {
                        choice.GetComponent<UISprite>().color = colorDefault;
                    }

                    // Passes the buttons' parent transform and false to UiInGame, the same call
                    // that button 9 makes with its own transform.
                    UiInGame.i.btnDrawingColor_FromReplayUi(go.transform.parent, false);

                    break;
                case 9:     // 펜 선택해서 닫기
                    // Passes the button's own transform rather than its parent.
                    UiInGame.i.btnDrawingColor_FromReplayUi(go.transform, false);
                    break;
                default:
                    break;
            }
        }

        Vector3 GetMousePos()
        {
            // Returned as Vector3; callers keep only x and y.
            return Input.mousePosition;
        }

        /// <summary>
        /// Returns the index of the newest shown line that Vectrosity reports as selected at the
        /// point, or -1.
        /// </summary>
        int GetIdxSelList(Vector2 newPoint)
        {
            // undoCnt lines at the end are hidden, so the scan starts at idxUndo - 1 and counts
            // down; e.g. 5 lines with idxUndo 3 scan indices 2, 1, 0, and hidden lines can never
            // be picked.
            int undoCnt = listVecLine.Count - idxUndo;

            for (int i = listVecLine.Count - undoCnt - 1; i >= 0; i--)
            {
                if (listVecLine[i].Selected(newPoint))
                {
                    Debug.Log("VectorLine.Selected() true index: " + i.ToString());
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Bounding box of a line's 2D points; a line with no points gives an all-zero box.
        /// </summary>
        RectVL GetRectVectorLine(VectorLine vl)
        {
            RectVL rect = new RectVL(0f, 0f, 0f, 0f);
            if (vl.points2.Count < 1)
            {
                return rect;
            }
            // The first point seeds all four sides so the loop only needs to widen them.
            rect.left = vl.points2[0].x;
            rect.top = vl.points2[0].y;
            rect.right = vl.points2[0].x;
            rect.bottom = vl.points2[0].y;

            for (int i = 1; i < vl.points2.Count; i++)
            {
                rect.left = Mathf.Min(rect.left, vl.points2[i].x);
                rect.right = Mathf.Max(rect.right, vl.points2[i].x);

                // top takes the largest y and bottom the smallest, matching RectVL's y-up layout.
                rect.top = Mathf.Max(rect.top, vl.points2[i].y);
                rect.bottom = Mathf.Min(rect.bottom, vl.points2[i].y);
            }

            return rect;
        }

        /// <summary>
        /// 실제 인식
        /// </summary>
        /// <returns></returns>
        IEnumerator EndDragCoroutine(Vector2 lastPoint)
        {
            // The release point is appended to the gesture record here, after the free-draw path
            // has already added the move points.
            data.LastLine.points.Add(lastPoint);        // 그린 점 추가해주기

            // Only the first line of the record is sent; after a press it holds just the current
            // stroke.
            GestureData sizedNormalizedData = new GestureData
            {
                lines = data.lines.GetRange(0, 1)
            };

            RecognitionResult result = null;
            // Recognition runs on a separate thread so frames keep running; result is written by
            // that thread and read only after it has ended.
            System.Threading.Thread thread = new System.Threading.Thread(() =>
            {
                result = recognizer.Recognize(sizedNormalizedData, true);
            });
            thread.Start();
            // Yields once per frame until the worker finishes.
            while (thread.IsAlive)
            {
                yield return null;
            }

            // A match needs both a gesture and a score of at least scoreToAccept; anything else is
            // reported as Empty.
            if (result.gesture != null && result.score.score >= scoreToAccept)
            {
                OnRecognize(result);
            }
            else
            {
                OnRecognize(RecognitionResult.Empty);
            }

            yield return null;
        }

        public void OnRecognize(RecognitionResult result)
        {
            Debug.Log("Call OnRecognize()!!!!!!!!!!!!!!!!!!!!!!!");

            // Stops the coroutine held in _CorEndDragRoutine, which is the one making this call
            // when it comes from EndDragCoroutine.
            StopCoroutine(_CorEndDragRoutine);

            // A result other than Empty is turned into a shape by its gesture id.
            if (result != RecognitionResult.Empty)       // 인식이 된 경우
            {
                Debug.Log(result.gesture.id + "\n" + Mathf.RoundToInt(result.score.score * 100) + "%");
                // Ids are matched as substrings, ignoring case, and the checks run in order.
                // Square1 must be tested before Square, because any id containing Square1 also
                // contains Square; e.g. square1_b draws a rhombus and square_2 a four-corner box.
                if (result.gesture.id.IndexOf("Triangle", System.StringComparison.OrdinalIgnoreCase) != -1)
                {
                    DrawPolygon(3);
                }
                else if (result.gesture.id.IndexOf("Square1", System.StringComparison.OrdinalIgnoreCase) != -1)
                {
                    DrawPolygon(4, true);
                }
                else if (result.gesture.id.IndexOf("Square", System.StringComparison.OrdinalIgnoreCase) != -1)
                {
                    DrawPolygon(4);
                }
                else if (result.gesture.id.IndexOf("Circle", System.StringComparison.OrdinalIgnoreCase) != -1)
                {
                    DrawCircle();
                }
                else
                {
                    Debug.Log("Invalid DrawType!!!!!");
                }
            }
            else
            {
                Debug.Log("??????");
            }
        }

        /// <summary>
        /// Replaces the current line with a closed polygon made of its corner points. Corners are
        /// either the four extreme points (rhombus) or the farthest point in each quadrant around
        /// the box centre, possibly after trimming a tail that crosses the stroke's own start. The
        /// corners are then redrawn in slot order and the first one is repeated to close the
        /// outline.
        /// </summary>
        void DrawPolygon(int edgeCnt, bool isRhombus = false)
        {
            // Corner points in drawing order, filled at the end and used to rebuild the line.
            List<Vector2> tmpList = new List<Vector2>();

            // Points grouped by quadrant around the centre: 0 upper right, 1 upper left, 2 lower
            // left, 3 lower right; a point on an axis goes to the side where x or y is at least 0.
            List<DistanceInfo>[] listDist = new List<DistanceInfo>[4] { new List<DistanceInfo>(), new List<DistanceInfo>(), new List<DistanceInfo>(), new List<DistanceInfo>() };                // 4사분면 별 좌표
            // Sequence of quadrants visited, indexed by drawOrder; five slots because drawOrder is
            // capped at 4.
            int[] idxArr = new int[5];

            // The centre is the middle of the stroke's bounding box, not the average of its
            // points.
            RectVL rect = GetRectVectorLine(line);
            Vector2 vecCenter = new Vector2((rect.right - rect.left) / 2 + rect.left,
                                            (rect.top - rect.bottom) / 2 + rect.bottom);

            bool invalidLinePoint = false;
            Vector2 vecMaxLine = new Vector2(0, 0);

            // p1 to p3 is the first segment and p4 to p2 the last, so the line needs at least two
            // points here.
            Vector2 p1 = line.points2[0];
            Vector2 p2 = line.points2[line.points2.Count - 1];
            Vector2 p3 = line.points2[1];
            Vector2 p4 = line.points2[line.points2.Count - 2];
            // Intersection of the infinite lines through the first and last segments; a zero
            // denominator means they are parallel, and no trim happens.
            double denom = ((p1.x - p3.x) * (p4.y - p2.y)) - ((p1.y - p3.y) * (p4.x - p2.x));
            if (denom == 0)
            {
                Debug.Log("There is no intersection.");
            }
            else
            {
                // e.g. first segment (0,0)-(10,0) and last segment (5,5)-(5,-5): denom is -100, ix
                // is -500 / -100 = 5 and iy is 0, so the lines meet at (5,0).
                double veca = (p1.x * p3.y) - (p1.y * p3.x);
                double vecb = (p4.x * p2.y) - (p4.y * p2.x);
                double ix = ((veca * (p4.x - p2.x)) - ((p1.x - p3.x) * vecb)) / denom;
                double iy = ((veca * (p4.y - p2.y)) - ((p1.y - p3.y) * vecb)) / denom;

                vecMaxLine.x = (float)ix;
                vecMaxLine.y = (float)iy;

                // When the lines cross inside the stroke's bounding box, the stroke is treated as
                // running past its start, and the tail is trimmed back towards the crossing.
                invalidLinePoint = rect.isIn(vecMaxLine);
            }

            if (invalidLinePoint)
            {
                // From the end backward, points are removed while each is closer to the crossing
                // than the one removed before it. The last point is always removed, and the first
                // point that is farther stops the trim.
                float prevDist = 0f;
                float curDist = 0f;
                for (int i = line.points2.Count - 1; i > 0; i--)
                {
                    curDist = Vector2.Distance(line.points2[i], vecMaxLine);
                    if (prevDist > curDist || prevDist == 0f)
                    {
                        line.points2.RemoveAt(i);
                        prevDist = curDist;
                    }
                    else
                    {
                        break;
                    }
                }

                // Box and centre are recomputed from the trimmed stroke.
                rect = GetRectVectorLine(line);
                vecCenter = new Vector2((rect.right - rect.left) / 2 + rect.left,
                                        (rect.top - rect.bottom) / 2 + rect.bottom);
            }

            int drawOrder = 0;
            // Corner index for each slot, -1 for none; the steps below skip -1 slots.
            int[] arrIdxcolPoint = new int[4] { -1, -1, -1, -1 };
            if (isRhombus)
            {
                // Rhombus: the corners are the topmost, leftmost, bottommost and rightmost points,
                // in that slot order. Comparisons are strict, so ties keep the earliest point, and
                // a slot stays at 0 when the first point is itself the extreme.
                float maxValue = line.points2[0].y;
                float minValue = line.points2[0].y;
                float maxXvalue = line.points2[0].x;
                float minXvalue = line.points2[0].x;

                for (int j = 0; j < 4; j++)
                {
                    arrIdxcolPoint[j] = 0;
                }

                for (int i = 1; i < line.points2.Count; i++)
                {
                    if (maxValue < line.points2[i].y)
                    {
                        maxValue = line.points2[i].y;
                        arrIdxcolPoint[0] = i;
                    }

                    if (minXvalue > line.points2[i].x)
                    {
                        minXvalue = line.points2[i].x;
                        arrIdxcolPoint[1] = i;
                    }

                    if (minValue > line.points2[i].y)
                    {
                        minValue = line.points2[i].y;
                        arrIdxcolPoint[2] = i;
                    }

                    if (maxXvalue < line.points2[i].x)
                    {
                        maxXvalue = line.points2[i].x;
                        arrIdxcolPoint[3] = i;
                    }
                }
            }
            else
            {
                // Otherwise each point goes to the quadrant of its offset from the box centre.
                for (int i = 0; i < line.points2.Count; i++)
                {
                    float disValue = Vector2.Distance(line.points2[i], vecCenter);
                    Vector2 newPoint = line.points2[i] - vecCenter;

                    if (newPoint.x < 0 && newPoint.y < 0)
                    {
                        listDist[2].Add(new DistanceInfo(i, disValue, drawOrder));
                        if (i == 0)
                        {
                            idxArr[drawOrder] = 2;
                        }
                        // drawOrder moves up each time the stroke enters a quadrant different from
                        // the last one recorded, and stops at 4.
                        if (idxArr[drawOrder] != 2)
                        {
                            drawOrder++;
                            if (drawOrder > 4)
                            {
                                drawOrder = 4;
                            }
                            idxArr[drawOrder] = 2;
                        }
                    }
                    else if (newPoint.x < 0 && newPoint.y >= 0)
                    {
                        listDist[1].Add(new DistanceInfo(i, disValue, drawOrder));
                        if (i == 0)
                        {
                            idxArr[drawOrder] = 1;
                        }
                        if (idxArr[drawOrder] != 1)
                        {
                            drawOrder++;
                            if (drawOrder > 4)
                            {
                                drawOrder = 4;
                            }
                            idxArr[drawOrder] = 1;
                        }
                    }
                    else if (newPoint.x >= 0 && newPoint.y < 0)
                    {
                        listDist[3].Add(new DistanceInfo(i, disValue, drawOrder));
                        if (i == 0)
                        {
                            idxArr[drawOrder] = 3;
                        }
                        if (idxArr[drawOrder] != 3)
                        {
                            drawOrder++;
                            if (drawOrder > 4)
                            {
                                drawOrder = 4;
                            }
                            idxArr[drawOrder] = 3;
                        }
                    }
                    else
                    {
                        listDist[0].Add(new DistanceInfo(i, disValue, drawOrder));
                        if (i == 0)
                        {
                            idxArr[drawOrder] = 0;
                        }
                        if (idxArr[drawOrder] != 0)
                        {
                            drawOrder++;
                            if (drawOrder > 4)
                            {
                                drawOrder = 4;
                            }
                            idxArr[drawOrder] = 0;
                        }
                    }
                }

                // Each quadrant is sorted farthest first.
                for (int i = 0; i < listDist.Length; i++)
                {
                    // desc order
                    listDist[i].Sort
                    ((DistanceInfo x1, DistanceInfo x2) =>
                    {
                        return x2.dist.CompareTo(x1.dist);
                    });
                }

                // Quadrilateral: the farthest point of each non-empty quadrant is its corner.
                // Triangle: the farthest point that also lies on or past an edge of the bounding
                // box is preferred, falling back to the farthest point.
                for (int i = 0; i < 4; i++)
                {
                    if (listDist[i].Count > 0)
                    {
                        if (edgeCnt == 3)
                        {
                            // On an edge means the point reaches the stroke's full extent in x or
                            // y.
                            if (rect.top <= line.points2[listDist[i][0].index].y
                                || rect.bottom >= line.points2[listDist[i][0].index].y
                                || rect.left >= line.points2[listDist[i][0].index].x
                                || rect.right <= line.points2[listDist[i][0].index].x)
                            {
                                arrIdxcolPoint[i] = listDist[i][0].index;
                            }
                            else
                            {
                                bool isLoop = true;

                                // Goes through nearer candidates in order, so the chosen point is
                                // the farthest one that touches the box.
                                for (int j = 1; j < listDist[i].Count; j++)
                                {
                                    if (rect.top <= line.points2[listDist[i][j].index].y
                                    || rect.bottom >= line.points2[listDist[i][j].index].y
                                    || rect.left >= line.points2[listDist[i][j].index].x
                                    || rect.right <= line.points2[listDist[i][j].index].x)
                                    {
                                        arrIdxcolPoint[i] = listDist[i][j].index;
                                        isLoop = false;
                                        break;
                                    }
                                }

                                if (isLoop)
                                {
                                    arrIdxcolPoint[i] = listDist[i][0].index;
                                }
                            }
                        }
                        else
                        {
                            arrIdxcolPoint[i] = listDist[i][0].index;
                        }
                    }
                }
            }

            // Triangle after a trimmed overshoot: one slot is dropped. idx ends at the first empty
            // slot met, or, when every slot scanned so far is filled, at the slot whose corner is
            // nearest the centre; e.g. distances 80, 60, 90, 70 drop slot 1.
            if (invalidLinePoint && edgeCnt == 3)
            {
                float[] distArr = new float[4];
                int idx = 0;        // distArr의 index
                for (int i = 0; i < 4; i++)
                {
                    if (arrIdxcolPoint[i] != -1)
                    {
                        distArr[i] = Vector2.Distance(vecCenter, line.points2[arrIdxcolPoint[i]]);
                    }
                    else
                    {
                        // An empty slot stops the scan and becomes the dropped slot.
                        idx = i;
                        break;
                    }

                    // From slot 1 on, a nearer corner replaces the dropped candidate.
                    if (i > 0)
                    {
                        if (distArr[idx] > distArr[i])
                        {
                            idx = i;
                        }
                    }
                }

                // Corners in slot order without the dropped and empty slots, and the next loop
                // appends the first of them again; e.g. with slot 1 dropped the order is 0, 2, 3,
                // 0.
                for (int i = 0; i < 4; i++)
                {
                    if (idx == i || arrIdxcolPoint[i] == -1)
                    {
                        continue;
                    }

                    tmpList.Add(line.points2[arrIdxcolPoint[i]]);
                }

                for (int i = 0; i < 4; i++)
                {
                    if (idx == i || arrIdxcolPoint[i] == -1)
                    {
                        continue;
                    }

                    tmpList.Add(line.points2[arrIdxcolPoint[i]]);
                    break;
                }
            }
            else
            {
                // 그리기 점들을 인식한 인덱스로 변경하기
                for (int i = 0; i < 4; i++)
                {
                    // All corners found, in slot order, with empty slots skipped; the next loop
                    // repeats the first corner to close the outline.
                    if (arrIdxcolPoint[i] == -1)
                    {
                        continue;
                    }

                    tmpList.Add(line.points2[arrIdxcolPoint[i]]);
                }

                for (int i = 0; i < 4; i++)
                {
                    if (arrIdxcolPoint[i] == -1)
                    {
                        continue;
                    }

                    tmpList.Add(line.points2[arrIdxcolPoint[i]]);
                    break;
                }
            }

            // 지울선만큼 다 지우고 그리기점들로 선을 그리기
            line.points2.Clear();
            // The line is rebuilt from the corners and redrawn after each point.
            for (int i = 0; i < tmpList.Count; i++)
            {
                line.points2.Add(tmpList[i]);
                line.Draw();
            }
        }

        /// <summary>
        /// 원 모양을 그리기
        /// </summary>
        void DrawCircle()
        {
            // The circle is centred in the stroke's bounding box.
            Vector2 vecCenter;
            RectVL rectSel = GetRectVectorLine(line);
            vecCenter = new Vector2((rectSel.right - rectSel.left) / 2 + rectSel.left,
                                                    (rectSel.top - rectSel.bottom) / 2 + rectSel.bottom);
            // The radius is the smaller half-side, truncated to an integer; e.g. a 200 by 120 box
            // gives radius 60, so the circle fits inside the box.
            int radius = (int)Mathf.Min(vecCenter.x - rectSel.left, vecCenter.y - rectSel.bottom);

            line.points2.Clear();

            // 73 points in 5-degree steps, the last equal to the first, starting at the top of the
            // circle and running clockwise, as in Circle mode.
            for (int angle = 0; angle <= 360; angle += 5)
            {
                float theta = Mathf.Deg2Rad * angle;
                // A sine and cosine pair already has length 1, so scaling by radius puts each
                // point on the circle.
                Vector2 pt = new Vector2(Mathf.Sin(theta), Mathf.Cos(theta));
                pt.Normalize();
                pt *= radius;

                Vector2 movePosition = vecCenter + pt;

                line.points2.Add(movePosition);
                line.Draw();
            }
        }
    }
}

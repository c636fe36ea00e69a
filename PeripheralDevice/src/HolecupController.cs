/*
 * Models the golf hole cup as a tube along a capsule collider's axis and adjusts ball motion near
 * it. Awake derives the cup radius and the top and bottom axis points from the transform and the
 * collider. Init registers the cup as the static mainHolecup and starts an error-check clock and a
 * log string. IsInHoleArea and IsOutOfTop classify a position. TryCalculatePhysics adjusts
 * position, velocity and acceleration by reference: it pushes the ball off the wall, reflects and
 * damps it, and reports a hole-in once the ball is below the bottom. PositionCorrection handles a
 * step that carries the ball out across the cup radius, and the last results are kept for editor
 * gizmos.
 */
using System.Collections.Generic;
using UnityEngine;
using BRAVATIA.Event;
using UnityEngine.Analytics;

public class HolecupController : MonoBehaviour
{
  /// <summary>
  /// Starting value of 113 mm, which Awake replaces with the collider radius scaled by the x of
  /// lossyScale.
  /// </summary>
  private float holecupRadius = 113.0f / 1000f;
  /// <summary>
  /// Axis end points and unit axis set by ResetPosition; every height and range test measures
  /// against them, so they go stale if the transform moves without another ResetPosition call.
  /// </summary>
  private Vector3 topPosition = Vector3.zero, bottomPosition = Vector3.zero, upVector;
    
  public CapsuleCollider col;
  public static HolecupController mainHolecup;

  /// <summary>
  /// elasticityValue scales the reflected speed on a wall hit: at 0.5, a ball at 2 m/s leaves at 1
  /// m/s.
  /// </summary>
  public static float elasticityValue = 0.5f;
  public static float gravityValue = 0.5f;

  private float ballRadius { get { return Ball.Instance.BallRadius; } }

  public static string nowCCNameForLog = "";

  /// <summary>
  /// Log text that Init appends to and TryCalculatePhysics sends and clears; errorCheckTime is when
  /// Init last ran.
  /// </summary>
  private string errorCheckStr = "";
  private float errorCheckTime;

  public enum AreaHeightState
  {
    OutOfTop,
    OutOfBottom,
    OverlapTop,
    OverlapBottom,
    In,
  }

  public enum AreaRangeState
  {
    In,
    Out,
    OverlapOnOut,
    OverlapOnIn,
  }

  private GizmoData gizmoData;

  private void Awake()
  {
    col = GetComponent<CapsuleCollider>();

    // Only the x of lossyScale is used here and in ResetPosition, so y or z scale has no effect on
    // the radius or the height.
    holecupRadius = transform.lossyScale.x * col.radius;
    ResetPosition();

    gizmoData = new GizmoData();
  }

  public void ResetPosition()
  {
    // Half of the collider height minus 1, scaled. With scale 1 and height 3 the half-length is 1,
    // so top sits 0.9 above the centre along the rotated up axis and bottom sits 1 below it.
    float height = transform.lossyScale.x * (col.height - 1f) * 0.5f;
    topPosition = transform.position + transform.rotation * new Vector3(0.0f, height * 0.9f, 0.0f);
    bottomPosition = transform.position - transform.rotation * new Vector3(0.0f, height, 0.0f);
    upVector = (transform.rotation * Vector3.up).normalized;    
  }

  public void Init()
  {
    // The log string is appended to rather than replaced, so repeated Init calls add to it.
    mainHolecup = this;

    gizmoData.Init();
    errorCheckTime = Time.realtimeSinceStartup;
    errorCheckStr += nowCCNameForLog + "// ";
    errorCheckStr += "Pos : " + Ball.Instance.transform.position.x + ", " + Ball.Instance.transform.position.y + ", " + Ball.Instance.transform.position.z;
  }

  /// <summary>
  /// A position counts as in when the ball lies fully inside the cup radius, or overlaps the rim
  /// with its centre inside; the result also switches the ball gizmo on or off.
  /// </summary>
  public bool IsInHoleArea(Vector3 pos)
  {
    AreaRangeState state = GetHoleRangeState(pos);

    if (state == AreaRangeState.In || state == AreaRangeState.OverlapOnIn)
    {
      gizmoData.bDrawBall = true;
      return true;
    }
    else
    {
      gizmoData.bDrawBall = false;
      return false;
    }
  }

  public bool IsOutOfTop(Vector3 pos)
  {
    AreaHeightState state = GetHoleHeightState(pos);
    return state == AreaHeightState.OutOfTop;
  }

  /// <summary>
  /// Returns true only when the ball is within the tube's height and the step was adjusted. False
  /// with bHoleIn true means the ball reached the bottom; false with bHoleIn false means it is
  /// above the cup. acc is reset to plain gravity first on every path.
  /// </summary>
  public bool TryCalculatePhysics(ref Vector3 pos, ref Vector3 vel, ref Vector3 acc, out bool bHoleIn)
  {
    acc = Physics.gravity;

    AreaHeightState state = GetHoleHeightState(pos);

    // Outside the editor, once more than 2 s have passed since Init, the call ends here: it
    // reports a hole-in, sends the accumulated log as a StartGame analytics event and clears it.
    // errorCheckTime is not reset, so later calls land here too until Init runs again.
    if ( !Application.isEditor && (Time.realtimeSinceStartup - errorCheckTime > 2.0f))
    {
      bHoleIn = true;
      errorCheckStr += "ERROR : " + Ball.Instance.Position.x + ", " + Ball.Instance.Position.y + ", " + Ball.Instance.Position.z;

      Analytics.CustomEvent("StartGame", new Dictionary<string, object>
      {
        { "Error", errorCheckStr }
      });
      errorCheckStr = "";
      return false;
    }

    bHoleIn = false;

    if (state == AreaHeightState.OutOfBottom || state == AreaHeightState.OverlapBottom) // out of bottom = in
    {
      bHoleIn = true;
      return false;
    }

    if (state == AreaHeightState.OutOfTop) //out of top, don't interfere
    {
      return false;
    }

    Vector3 nearestPos = GetNearestHolePosition(pos, vel);
    Vector3 upRight = GetHolecupProjDir(vel);
    Vector3 posDiffDir = GetHolecupProjDir(nearestPos - pos);

    // The ball is moving toward the wall when its horizontal velocity points the same way as the
    // horizontal direction to the nearest wall point. It is touching when that point is within one
    // ball radius.
    bool bMovingThroughHole = Vector3.Dot(upRight, posDiffDir) > 0;
    bool bIsCollide = (nearestPos - pos).magnitude <= ballRadius;

    if (bIsCollide)
    {
      Vector3 normalDir = (pos - nearestPos).normalized;

      // Sets the ball exactly one radius from the wall even when it is moving away, so it never
      // rests inside the wall.
      pos = nearestPos + normalDir * ballRadius;

      if (bMovingThroughHole)
      {
        vel = Vector3.Reflect(vel, normalDir) * elasticityValue;

        // forward is gravity's direction with its part along the normal removed, and keeping only
        // that part of acc makes gravity slide the ball along the wall. On a wall with a
        // horizontal normal, acc stays equal to gravity.
        Vector3 forward = Vector3.Cross(normalDir, Vector3.Cross(acc.normalized, normalDir));

        Vector3 forwardProj = forward.normalized;
        acc = Vector3.Dot(acc, forwardProj) * forwardProj;
      }

      gizmoData.hitNormal = normalDir;
    }

    gizmoData.nearestHolecupPos = nearestPos;
    gizmoData.bDrawHitHolecup = bMovingThroughHole && bIsCollide;

    gizmoData.ballVel = vel;
    gizmoData.ballPos = pos;
    gizmoData.ballAcc = acc;

    return true;
  }

  private bool IsOutOfHoleArea(Vector3 pos)
  {
    // True when the horizontal distance from the axis, measured from topPosition, reaches the cup
    // radius; height is ignored.
    Vector3 holecupUpVectorDir = GetHolecupProjDir(pos - topPosition);
    float holecenterDist = Vector3.Dot(pos - topPosition, holecupUpVectorDir);

    return holecenterDist >= holecupRadius;
  }

  //tube 의 축 방향 위치로 pos를 투영시킨 결과.
  private Vector3 GetProjOnHolecupPosition(Vector3 pos)
  {
    return GetNearestPointOnVector(pos, upVector, topPosition);
  }

  //tube 의 축 방향으로 dir을 투영시킨 결과.
  private Vector3 GetProjOnHolecupDirection(Vector3 dir)
  {
    // Keeps the length but removes the axial part: with up (0,1,0), the vector (3,4,0) becomes
    // (5,0,0). A direction along the axis gives zero.
    float mag = dir.magnitude;
    dir = Vector3.Cross(Vector3.Cross(upVector, dir.normalized), upVector).normalized;
    return dir * mag;
  }

  public void PositionCorrection(ref Vector3 pos, ref Vector3 vel)
  {

    // vel is treated as this step's displacement, so prevPos is where the ball was. The correction
    // goes on only when the ball was inside the cup radius and the step, lengthened by one ball
    // radius, ends outside it. Above the cup nothing changes, and at the bottom the ball is
    // stopped.
    Vector3 prevPos = pos - vel;
    Vector3 nextPos = prevPos + vel.normalized * (vel.magnitude + ballRadius);

    //이미 in/out 처리된 경우에는 처리하지 않는다.
    if (IsOutOfHoleArea(prevPos) || !IsOutOfHoleArea(nextPos))
      return;

    AreaHeightState state = GetHoleHeightState(pos);

    if (state == AreaHeightState.OutOfTop)
      return;

    if (state == AreaHeightState.OutOfBottom || state == AreaHeightState.OverlapBottom)
    {
      vel = Vector3.zero;
      return;
    }

    Vector3 centerPos = GetProjOnHolecupPosition(prevPos);
    Vector3 flyDir = nextPos - prevPos;
    Vector3 flyDirProj = GetProjOnHolecupDirection(flyDir);

    // offset is found along the horizontal step from the axis point level with prevPos, one ball
    // radius from topPosition. scale is its share of the horizontal step, and applying it to the
    // full step places prevPoint on the ball's path.
    Vector3 offset = GetPointOnLineDistance(centerPos, flyDirProj, topPosition, ballRadius);
    float scale = (offset - centerPos).magnitude / flyDirProj.magnitude;

    Vector3 prevPoint = prevPos + flyDir.normalized * flyDir.magnitude * scale;

    bool bProjFrontHit;
    if (Vector3.Dot((prevPoint - offset).normalized, upVector) < 0)
      bProjFrontHit = false;
    else
      bProjFrontHit = true;

    //틈새에 맞는 경우.
    if (bProjFrontHit && (prevPoint - offset).magnitude > ballRadius)
      return;

    Vector3 hitPoint, hitNormal;
    // A front hit backs the ball off along its path by the radius divided by the cosine between
    // the path and the horizontal step, and reflects off the direction from offset to topPosition.
    // Otherwise the hit point is one radius from offset along the reversed path, with the normal
    // pointing from offset to it. Speed is not damped here.
    if (bProjFrontHit)
    {
      float dot = Vector3.Dot(-flyDirProj.normalized, -vel.normalized);
      float d = ballRadius / dot;

      hitPoint = prevPoint - vel.normalized * d;
      hitNormal = (topPosition - offset).normalized;
    }
    else
    {
      hitPoint = GetPointOnLineDistance(prevPoint, -vel, offset, ballRadius);
      hitNormal = (hitPoint - offset).normalized;
    }

    pos = hitPoint;
    vel = Vector3.Reflect(vel, hitNormal);
  }

  /// <summary>
  /// Tests the ball's top and bottom points against planes through topPosition and bottomPosition
  /// normal to upVector, using only the sign of each dot. With ball radius 0.02 and the centre 0.01
  /// above the top plane, the top point is above and the bottom point below, giving OverlapTop.
  /// </summary>
  private AreaHeightState GetHoleHeightState(Vector3 ballPos)
  {
    Vector3 ballTopPos = ballPos + upVector * ballRadius, ballBottomPos = ballPos - upVector * ballRadius;

    float topTopDot = Vector3.Dot((ballTopPos - topPosition).normalized, upVector);
    float topBottomDot = Vector3.Dot((ballBottomPos - topPosition).normalized, upVector);

    if (topTopDot > 0.0f)
    {
      return topBottomDot > 0.0f ? AreaHeightState.OutOfTop : AreaHeightState.OverlapTop;
    }

    float bottomTopDot = Vector3.Dot((ballTopPos - bottomPosition).normalized, upVector);
    float bottomBottomDot = Vector3.Dot((ballBottomPos - bottomPosition).normalized, upVector);

    if (bottomBottomDot < 0.0)
    {
      return bottomTopDot < 0.0f ? AreaHeightState.OutOfBottom : AreaHeightState.OverlapBottom;
    }
    return AreaHeightState.In;
  }

  private AreaRangeState GetHoleRangeState(Vector3 ballPos)
  {
    Vector3 holecenterDir = ballPos - topPosition;
    Vector3 holecenterDirProj = GetHolecupProjDir(holecenterDir);
    // The result is the ball centre's distance h from the axis. With cup radius 0.054 and ball
    // radius 0.021, h = 0.02 gives In, 0.05 gives OverlapOnIn, 0.06 gives OverlapOnOut and 0.08
    // gives Out.
    float holecenterDist = Vector3.Dot(holecenterDir.normalized, holecenterDirProj) * holecenterDir.magnitude;

    if (holecenterDist + ballRadius < holecupRadius)
    {
      return AreaRangeState.In;
    }
    else if (holecenterDist - ballRadius > holecupRadius)
    {
      return AreaRangeState.Out;
    }
    else if (holecenterDist < holecupRadius)
    {
      return AreaRangeState.OverlapOnIn;
    }

    return AreaRangeState.OverlapOnOut;
  }

  private Vector3 GetNearestHolePosition(Vector3 ballPos, Vector3 ballVel)
  {
    // Returns the wall point at the cup radius, in the ball's horizontal direction from the axis,
    // lowered to the ball's depth when it is below topPosition. A ball exactly at topPosition, or
    // straight above or below it in world up, is nudged by its velocity, or by world forward when
    // still, so that a horizontal direction exists.
    Vector3 ballPosOffset = ballPos - topPosition;

    float ballMag = ballPosOffset.magnitude;

    if (ballPos == topPosition || ballPosOffset.normalized == Vector3.up || ballPosOffset.normalized == Vector3.down)
    {
      ballPosOffset = ballVel == Vector3.zero ? ballPosOffset + Vector3.forward : ballPosOffset + ballVel;
    }

    ballPosOffset = ballPosOffset.normalized;

    float dot = Vector3.Dot(upVector, ballPosOffset);
    ballPosOffset = GetHolecupProjDir(ballPosOffset);

    Vector3 newPos = ballPosOffset * holecupRadius + topPosition;

    if (dot < 0)
    {
      newPos = ballMag * Mathf.Abs(dot) * (-upVector) + newPos;
    }

    return newPos;
  }

  //주어진 dir에 수직으로 튜브의 축 방향을 투영한 값을 리턴함.
  private Vector3 GetHolecupProjDir(Vector3 dir)
  {
    // Unit horizontal direction; a dir along the axis, or a zero dir, gives the zero vector.
    dir = Vector3.Cross(Vector3.Cross(upVector, dir.normalized), upVector).normalized;

    return dir;
  }

  //pointA를 지나며 dirA의 방향과 평행한 벡터 위의 점 중에서 dirA와 수직으로 posB와 이어지는 벡터의 크기가 distance인 점을 리턴한다
  private Vector3 GetPointOnLineDistance(Vector3 posA, Vector3 dirA, Vector3 posB, float distance)
  {
    // Steps forward along dirA from the foot of the perpendicular from posB by sqrt(distance² −
    // centerDist²); with centerDist 3 and distance 5 the step is 4. When the line is at least
    // distance away, the foot itself is returned.
    Vector3 centerPos = GetNearestPointOnVector(posA, dirA, posB);
    float centerDist = Vector3.Distance(centerPos, posB);
    float plusDist = distance <= centerDist ? 0f : Mathf.Sqrt(distance * distance - centerDist * centerDist);

    if (float.Epsilon > plusDist)
      plusDist = 0f;

    return centerPos + dirA.normalized * plusDist;
  }

  //pointA를 지나면서 dirA와 평행한 벡터 위의 점 중에서 dirA와 수직으로 PointB와 이어진 직선의 중앙값을 리턴한다.
  private Vector3 GetNearestPointOnVector(Vector3 pointA, Vector3 dirA, Vector3 pointB)
  {
    // dirA may be any length: pointA at the origin, dirA (2,0,0) and pointB (3,4,0) give (3,0,0).
    dirA = dirA.normalized;
    return Vector3.Dot(dirA, pointB - pointA) * dirA + pointA;
  }

  void OnDrawGizmos()
  {
    // Draws the cup ends and axis, then, if the ball was last found in the hole area, the recorded
    // velocity in red, acceleration in blue and hit normal in cyan.
    Gizmos.color = Color.black;

    Gizmos.DrawWireSphere(topPosition, holecupRadius);
    Gizmos.DrawWireSphere(bottomPosition, holecupRadius);
    Gizmos.DrawLine(topPosition, topPosition + upVector);

    if (gizmoData != null && gizmoData.bDrawBall)
    {
      Gizmos.color = Color.red;
      Gizmos.DrawLine(gizmoData.ballPos, gizmoData.ballPos + gizmoData.ballVel);
      Gizmos.color = Color.blue;
      Gizmos.DrawLine(gizmoData.ballPos, gizmoData.ballPos + gizmoData.ballAcc);

      if (gizmoData.bDrawHitHolecup)
      {
        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(gizmoData.nearestHolecupPos, gizmoData.hitNormal + gizmoData.nearestHolecupPos);
      }
    }
  }

  private class GizmoData
  {
    public bool bDrawHitHolecup;
    public Vector3 nearestHolecupPos;
    public Vector3 hitNormal;

    public bool bDrawBall;
    public Vector3 ballVel;
    public Vector3 ballPos;
    public Vector3 ballAcc;

    /// <summary>
    /// Clears only the draw flags; the vectors keep their last values but are not drawn until the
    /// flags are set again.
    /// </summary>
    public void Init()
    {
      bDrawHitHolecup = false;
      bDrawBall = false;
    }
  }
}

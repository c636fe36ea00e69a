/*
 * Driving-range minimap that draws shot trajectories as pooled LineRenderers and marks last shot
 * positions with a fixed set of icons. Init must run before UpdateTrajectory or UpdateCustomMap,
 * since both use the trajectory list it creates. Line width follows the minimap camera's
 * orthographic size, and the base minimap's player, IP and hole, wind, CCInfo and mouse updates
 * are made no-ops.
 */
using System.Collections.Generic;
using UnityEngine;
using BRAVATIA.Event;

public class UI_Minimap_DrivingRange : UI_Minimap
{
    [SerializeField]
    private List<GameObject> lastShotPosIcons;

    private List<LineRenderer> trajectory;

    public override void Init()
    {
        base.Init();
        trajectory = new List<LineRenderer>();
    }

    LineRenderer MakeTrajectory()
    {
        // Each new line sits on the MiniMap layer under the minimap camera and gets its own
        // Material instance, made from the loaded TrajectoryOnMap material.
        var obj = new GameObject("TrajectoryOnMap");
        obj.layer = LayerMask.NameToLayer("MiniMap");
        obj.transform.parent = minimapCamera.transform;
        var line = obj.AddComponent<LineRenderer>();
        line.material = new Material(Resources.Load("Games/Common/Materials/TrajectoryOnMap") as Material);
        line.SetColors(Color.white, Color.white);
        line.receiveShadows = false;
        line.motionVectors = false;
        line.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

        return line;
    }

    float GetTrajectorySize()
    {
        return minimapCamera.orthographicSize * 0.01f;
    }

    protected override void UpdateCustomMap()
    {
        float trajectorySize = GetTrajectorySize();
        for (int i = 0, count = trajectory.Count; i < count; ++i)
        {
            trajectory[i].SetWidth(trajectorySize, trajectorySize);
        }
    }

    public void UpdateTrajectory(List<List<Vector3>> trajList)
    {
        if (trajList == null || trajList.Count <= 0)
        {
            return;
        }

        int listCount = trajList.Count;

        // Only the newest trajectory, the last in the list, is also passed to
        // BallTrajectoryController.
        Singleton<BallTrajectoryController>.Instance.ShowTrajactor(trajList[listCount - 1]);

        int traCount = trajectory.Count;

        // The pool only grows: with 3 paths and 1 renderer, 2 new ones are made. Renderers beyond
        // listCount are left as they were.
        if (traCount < listCount)
        {
            for (; traCount < listCount; ++traCount)
            {
                trajectory.Add(MakeTrajectory());
            }
        }
        float trajectorySize = GetTrajectorySize();

        for (int i = 0; i < listCount; ++i)
        {
            trajectory[i].gameObject.SetActive(true);
            trajectory[i].SetWidth(trajectorySize, trajectorySize);
            trajectory[i].SetVertexCount(trajList[i].Count);
            trajectory[i].SetPositions(trajList[i].ToArray());

        }
    }

    public void UpdateLastShotPos(List<Vector3> lastShotPos)
    {
        int iconsCount = lastShotPosIcons.Count;
        // With 5 icons and 3 positions, icons 0 to 2 are placed and 3 and 4 hidden; with 7
        // positions only the first 5 are used.
        int datacount = Mathf.Min(iconsCount, lastShotPos.Count);

        for (int i = 0; i < iconsCount; ++i)
        {
            if (i < datacount)
            {
                lastShotPosIcons[i].SetActive(true);

                var posOnMap = GetUIPositionOnWorld(lastShotPos[i]);

                lastShotPosIcons[i].transform.localPosition = posOnMap;
            }
            else
            {
                lastShotPosIcons[i].SetActive(false);
            }
        }
    }

    protected override void UpdateMouseInput()
    { return; }

    protected override void UpdatePlayersPosition()
    { return; }

    protected override void UpdateIPAndHoleInfo(Vector3 ipPos, Vector3 holePos)
    { return; }

    protected override void UpdateWindUI()
    { return; }

    protected override void UpdateCCInfo()
    { return; }

    protected override void UpdateIPAndHolePosition(Vector3 ballPos, Vector3 ipPos, Vector3 holePos)
    { return; }
}

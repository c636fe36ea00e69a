using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Putting camera viewer - controller putting mode camera
/// </summary>
public class PuttingCameraViewer : MonoBehaviour
{
    /// <summary>
    /// Transform instance.
    /// </summary>
    private Transform mTrans;

    /// <summary>
    /// Pin dictionary
    /// </summary>
    private Dictionary<int, GameObject> pinList = new Dictionary<int, GameObject>();

    /// <summary>
    /// Out line list
    /// </summary>
    private List<GameObject> outLineList = new List<GameObject>();

    /// <summary>
    /// Position of hole
    /// </summary>
    private Vector3 holePos;

    /// <summary>
    /// The speed.
    /// </summary>
    private const float speed = 10f;

    /// <summary>
    /// This method is called when the script instance is being loaded. (Unity)
    /// </summary>
    private void Awake()
    {
        mTrans = transform;
    }

    /// <summary>
    /// Change camera  - height, hole position
    /// </summary>
    /// <param name="holePos"></param>
    /// <param name="height"></param>
    public void ChangeCamera(Vector3 holePos, float height)
    {
        this.holePos = holePos;

        // The random horizontal direction picks a different orbit start each time. If both random
        // values are zero, normalizing gives zero and the camera sits straight above the hole.
        var v = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));
        v = v.normalized * height;
        // The horizontal offset and the height are both equal to height, so the camera looks down
        // at 45 degrees.
        v.y = height;

        var cameraPos = holePos + v;
        mTrans.position = cameraPos;
        mTrans.forward = -v.normalized;

        // Clearing pinList drops the references to earlier pin instances without destroying them,
        // so each call instantiates new pins.
        pinList.Clear();
        outLineList.Clear();
        for (int i = 0; i < RoundInfo.Instance.TheNumberOfPlayer; i++)
        {
            // Pin
            if (!pinList.ContainsKey(i))
            {
                pinList.Add(i, GetPin(i + 1));
            }
            else
            {
                pinList[i].SetActive(true);
            }

            var playerId = i + 1;
            var posBall = PlayerInfo.Instance.GetBallPosition(playerId);
            pinList[i].transform.localPosition = posBall;

            var dirPosPin = cameraPos - posBall;
            dirPosPin.y = 0.0f;
            pinList[i].transform.forward = dirPosPin.normalized;

            // A remaining-distance circle is drawn only for balls less than 25 from the hole.
            if (PlayerInfo.Instance.GetRemainDistance(playerId) < 25.0f)
            {
                outLineList.Add(Util.CreateCircleLinePlane(holePos, PlayerInfo.Instance.GetRemainDistance(playerId), .05f, Define.GetPlayerBallColor(playerId)));
            }
        }

        GUIManager.Instance.ShowUI<UI_ShortGame_ShotInfo>();

        // The coroutine is started by name so that StopCoroutine with the same name in
        // FinishCamera can stop it.
        StartCoroutine("MovingCamera");
    }

    /// <summary>
    /// Moving camer
    /// </summary>
    private IEnumerator MovingCamera()
    {
        while (true)
        {
            // The camera orbits the hole at 10 degrees per second.
            mTrans.RotateAround(holePos, Vector3.up, Time.deltaTime * speed);
            yield return null;
        }
    }

    /// <summary>
    /// Finish camara
    /// </summary>
    public void FinishCamera()
    {
        GUIManager.Instance.HideUI<UI_ShortGame_ShotInfo>();

        foreach (var pin in pinList)
        {
            pin.Value.SetActive(false);
        }

        for (var i = outLineList.Count - 1; i >= 0; --i)
        {
            Destroy(outLineList[i]);
        }
        outLineList.Clear();

        StopCoroutine("MovingCamera");
    }

    /// <summary>
    /// Gets the pin.
    /// </summary>
    /// <returns>The pin.</returns>
    /// <param name="idx">Index.</param>
    private GameObject GetPin(int idx)
    {
        // Prefabs are looked up by a 1-based player number, for example 1P_Pin for the first
        // player.
        return Instantiate(Resources.Load(string.Format("Games/Rounding/Prefabs/{0}P_Pin", idx))) as GameObject;
    }
}

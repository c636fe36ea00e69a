/*
 * Drives a test loop that records a session through APIService and then posts randomly generated
 * shots one at a time. Btn_StartTest_Click hides the button and sends the session.
 * CreateSessionDone and CreateShotDone each run CheckNewHole, which decides whether to advance the
 * hole and, while CurrHole is below 2, sends another shot. CurrHole, MaxShot and CurrShot carry
 * the loop's state between these calls.
 */
using BestHTTP;
using BTM.NET;
using UnityEngine;

public class NetworkTest : MonoBehaviour
{
    //--> Singleton
    public static NetworkTest Instance;
    //<-- Singleton

    public UIInput MachineId;
    public UIInput GameMode;
    public UIInput GolfCourse;
    public UIInput UserId;

    public UIButton Btn_StartTest;

    private const int HoleNumber = 18;
    /// <summary>
    /// All three start at zero, so the first CheckNewHole call always changes hole, moving CurrHole
    /// to 1.
    /// </summary>
    private int  CurrHole, MaxShot, CurrShot = 0;



    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void Btn_StartTest_Click()
    {
        Btn_StartTest.gameObject.SetActive(false);
        CreateSession();
    }

    public void LoginDone()
    {
        Btn_StartTest.gameObject.SetActive(true);
    }

    public void CreateSessionDone()
    {
        CheckNewHole();
    }
    public void CreateShotDone()
    {
        CurrShot++;
        if (CurrHole < 19)
        {
            CheckNewHole();
        }
        else
        {
            Debug.Log("Post Shot Done!");
        }
    }
    private void CheckNewHole()
    {
        bool isChange = false;
        // Range(0, 100) gives 0 to 99, so below 20 is a 20 in 100 chance of leaving the hole
        // early.
        if (CurrShot < MaxShot) {//zero shot or 1 left
            //odd--1/5 chance to change hole
            if (UnityEngine.Random.Range(0, 100) < 20)
                isChange = true;
        }
        else
        {
            isChange = true;
        }

        if (isChange) {
            // Integer Range excludes its maximum, so MaxShot is 1 or 2 and the Par sent with each
            // shot is 4 or 5.
            MaxShot = UnityEngine.Random.Range(1, 3);
            CurrShot = 0;
            CurrHole++;
        }

        // Only hole 1 gets shots: once CurrHole reaches 2 no further shot is sent and the loop
        // stops.
        if (CurrHole < 2)
        {
            CreateShot();
        }
    }

    public void CreateSession()
    {
        // Reads the typed values; int.Parse throws if GameMode is not a whole number.
        GameInfo.CurrSession.CourseId = GolfCourse.value;
        GameInfo.CurrSession.GameMode = int.Parse(GameMode.value);
        APIService.Instance.SessionRecord(GameInfo.CurrSession);
    }


    public void CreateShot()
    {
        var newShot = new ShotModel();
        newShot.SessionId = GameInfo.CurrSession.SessionId;
        newShot.GameMode = GameInfo.CurrSession.GameMode;
        newShot.PlayerId = GameInfo.CurrSession.strPlayerId;
        newShot.CourseId = GameInfo.CurrSession.CourseId;
        newShot.IsRightHand = RandomBool();
        // Integer Range, so ClubId runs 1 to 17 and field_type below runs 1 to 12.
        newShot.ClubId = UnityEngine.Random.Range(1, HoleNumber);
        newShot.HoleId = CurrHole;
        newShot.Par = MaxShot + 3;
        newShot.field_type = (GameInfo.FieldType)UnityEngine.Random.Range(1, 13);
        newShot.IsPutting = false;
        newShot.IsMulligan = false;
        newShot.Point = UnityEngine.Random.Range(1, 300);
        // Dividing integer ranges by 100f yields two-decimal values, e.g. 12345 becomes 123.45.
        newShot.BallSpeed = UnityEngine.Random.Range(100, 35000) / 100f;
        newShot.ClubSpeed = UnityEngine.Random.Range(100, 35000) / 100f;
        newShot.LaunchDeg = UnityEngine.Random.Range(0, 4500) / 100f;
        if (RandomBool())
            newShot.SideDeg = UnityEngine.Random.Range(0, 9000) / 100f;
        else
            newShot.SideDeg = -UnityEngine.Random.Range(0, 9000) / 100f;
        newShot.BackSpin = UnityEngine.Random.Range(0, 500000) / 100f;
        newShot.SideSpin = UnityEngine.Random.Range(0, 500000) / 100f;
        newShot.Offline = UnityEngine.Random.Range(0, 5000) / 100f;
        newShot.Carry = UnityEngine.Random.Range(0, 35000) / 100f;
        newShot.Roll = UnityEngine.Random.Range(0, 500) / 100f;
        newShot.Total = newShot.Carry + UnityEngine.Random.Range(0, 5000) / 100f;
        newShot.ImageLink = Application.streamingAssetsPath + "/Golf.png";

        APIService.Instance.ShotRecord(newShot);
    }
    private bool RandomBool()
    {
        bool ret = true;
        // Values 0 to 50 keep true and 51 to 99 give false, so true comes up 51 times in 100.
        if (UnityEngine.Random.Range(0,100) > 50)
        {
            ret = false;
        }
        return ret;
    }
}

/*
 * Collects the result of each practice shot and shows it on a three-tab result screen. Tab 0
 * groups driving-range and pro shots by club, tab 1 groups green-attack and field-training shots
 * by target distance, and tab 2 groups putts by distance. SetShotMoveEndInfo receives each
 * finished shot. It decides success, updates static success tallies, stores a trimmed copy,
 * refreshes the visible tab when no picker is open, and forwards the shot to UserDataModel.
 * ViewResult and the Calc methods turn the stored copies into average labels and screen-space plot
 * points, while the btn and Select methods run the club and distance pickers that choose which
 * group is shown. All shot data is static, so it persists across instances until ClearLogOutData
 * empties it.
 */
using System.Collections.Generic;
using UnityEngine;

public class UiResult : UiRoot
{
    /// <summary>
    /// Set to this instance in Awake. SetShotMoveEndInfo goes through it to check whether the
    /// screen is visible and to refresh it, so it must be assigned before any shot is reported.
    /// </summary>
    public static UiResult i;

    /// <summary>
    /// Camera that projects the dummy guide markers to screen coordinates; each Calc method derives
    /// its pixels-per-metre scale from it.
    /// </summary>
    public Camera uiCamera;

    [Header ("Multiple GameObject")]
    public List<GameObject> listResultRoot = new List<GameObject> ();
    /// <summary>
    /// Picker panels that share the tab indices of listResultRoot. ClearLogOutData walks both lists
    /// with one counter, so this list needs at least as many entries. While any picker is active, a
    /// new shot does not trigger a refresh.
    /// </summary>
    public List<GameObject> listResultRootSelect = new List<GameObject> ();

    /// <summary>
    /// Tab buttons. ViewResult gives the button at the selected index the red sprite and every
    /// other button the black one.
    /// </summary>
    public List<UIButton> listButton;

    /// <summary>
    /// Screen-space plot points rebuilt by the Calc methods; only listRed receives points, while
    /// the blue and yellow lists are only cleared.
    /// </summary>
    private List<Vector2> listRed = new List<Vector2>();
    private List<Vector2> listBlue = new List<Vector2>();
    private List<Vector2> listYellow = new List<Vector2>();

    public UILabel lblSelectDetail;

    /// <summary>
    /// Pair of scene markers plus the real distance between them. The projected vertical pixel gap
    /// between dummyBase and dummyEnd, divided by length, gives the plot scale, and dummyBase is
    /// the plot origin.
    /// </summary>
    [System.Serializable]
    public class ResultUiDummyInfo
    {
        public Transform dummyBase;
        public Transform dummyEnd;
        /// <summary>
        /// Distance the two markers stand for; a larger value shrinks every plotted point, because
        /// it is the divisor of the scale.
        /// </summary>
        public float length;        
    }

    public ResultUiDummyInfo dummyDrivingRange;
    public ResultUiDummyInfo dummyGreenAttack;
    public ResultUiDummyInfo dummyPutting;

    /// <summary>
    /// Guide scale objects for putting: rangePutting1 is shown for distances up to 10, and
    /// rangePutting2 above 10, where the plot scale is halved.
    /// </summary>
    public GameObject rangePutting1;
    public GameObject rangePutting2;

    /// <summary>
    /// Average value and caption labels per tab; each Calc method hides both labels of its tab when
    /// the chosen group has no shots.
    /// </summary>
    public UILabel lblDrivingRangeAverage;
    public UILabel lblDrivingRangeAverageText;

    public UILabel lblGreenAttackAverage;
    public UILabel lblGreenAttackAverageText;

    public UILabel lblPuttingAverage;
    public UILabel lblPuttingAverageText;

    /// <summary>
    /// References cached in Awake for one picker button: the sprite swapped between selected and
    /// unselected, the child shown when the group has stored shots, and the text label.
    /// </summary>
    public class ButtonInfo
    {
        public UISprite sprite;
        public GameObject practice;
        public UILabel label;
    }

    [Header ("Multiple GameObject")]
    public List<GameObject> listButtonInfoClub       = new List<GameObject> ();
    public List<GameObject> listButtonInfoGreenAttackRange = new List<GameObject> ();
    public List<GameObject> listButtonInfoPuttingRange     = new List<GameObject> ();

    /// <summary>
    /// Lookup tables built in Awake from the picker lists; the Select and btnSet methods reset,
    /// mark and relabel buttons through them.
    /// </summary>
    public Dictionary<string, ButtonInfo> dicPracticeDrivingRange = new Dictionary<string, ButtonInfo> ();
    public Dictionary<int, ButtonInfo> dicPracticeGreenAttack = new Dictionary<int, ButtonInfo>();
    public Dictionary<int, ButtonInfo> dicPracticePutting = new Dictionary<int, ButtonInfo>();

    /// <summary>
    /// One shot's result. The instance passed to SetShotMoveEndInfo is changed in place, and the
    /// stored copies carry only a subset of the fields. The static members hold session-wide
    /// success tallies.
    /// </summary>
    public class ResultShotData
    {
        public long shotUnixTime;
        public Define.ClubTypeZentetix clubType;
        public NewUIModeSelect.MODE mode;
        /// <summary>
        /// Grouping key for green attack and putting; set to 0 when a FieldTraining driver shot is
        /// turned into a course tee shot.
        /// </summary>
        public int targetLenght;
        public float totalLength;
        public float carryLength;
        public float maxHeight;
        public float flightTime;
        public Vector3 ballStart;
        public Vector3 ballStop;
        public Vector3 carryPos;
	    public Vector3 holecup;
        /// <summary>
        /// Ground-plane positions. CalcZeroBaseResult and the Calc methods work only with these 2D
        /// values, not with the Vector3 fields.
        /// </summary>
        public Vector2 ballStart2D;
        public Vector2 ballStop2D;
        public Vector2 carryPos2D;
	    public Vector2 holecup2D;
        public Vector2 moveLengthFromStart2D;
        /// <summary>
        /// Stop position relative to the hole, rotated so that the start direction lies along
        /// negative y; filled by CalcZeroBaseResult.
        /// </summary>
        public Vector2 zeroBaseResult2D;
        public float zeroBaseLength;

        public bool bHoleIn;
        public Define.GroundAttributes groundAttribute;
        /// <summary>
        /// Decided by SetShotMoveEndInfo from mode, club and ground result; set to false at the
        /// start of every call.
        /// </summary>
        public bool missionSuccess;

        /// <summary>
        /// Per-target-distance counters for green attack and field training: shot count, success
        /// count and success percentage. SetShotMoveEndInfo adds a key to all three at once, so a
        /// key found in the total dictionary is also present in the other two.
        /// </summary>
        public static Dictionary<int, int> dicTotalCountGreenAttack     = new Dictionary<int, int>();
	    public static Dictionary<int, int> dicSuccessCountGreenAttack   = new Dictionary<int, int>();
	    public static Dictionary<int, float> dicSuccessRateGreenAttack  = new Dictionary<int, float>();

	    /// <summary>
	    /// Putting counterparts of the green-attack tallies, keyed by putting distance and filled
	    /// in the same way.
	    /// </summary>
	    public static Dictionary<int, int> dicTotalCountPutting         = new Dictionary<int, int>();
        public static Dictionary<int, int> dicSuccessCountPutting       = new Dictionary<int, int>();
	    public static Dictionary<int, float> dicSuccessRatePutting      = new Dictionary<int, float>();

        /// <summary>
        /// Course tee shot tallies; a tee shot counts as a success only when it stops on ground
        /// reported as green.
        /// </summary>
        public static int totalCountCourseTeeShot = 0;
        public static int successCountCourseTeeShot = 0;
        public static float successRateCourseTeeShot = 0f;

        /// <summary>
        /// Normalises a miss so that every shot is drawn as if played from straight below the hole.
        /// A hole-in gives zero. Otherwise, the rotation that turns the hole-to-start direction
        /// into Vector3.back is applied to the hole-to-stop offset, with 2D y mapped to 3D z.
        /// Example: hole (0,0), start (10,0), stop (1,1). The direction (1,0,0) rotates 90° about y
        /// onto (0,0,-1), and the offset (1,0,1) becomes (1,0,-1), so the result is (1,-1) with a
        /// length of about 1.41.
        /// </summary>
        public void CalcZeroBaseResult()
        {
            if (bHoleIn)
            {
                zeroBaseResult2D = Vector2.zero;
                zeroBaseLength = 0f;
            }
            else
            {
                Vector3 targetVector = Vector3.back;
                Vector3 currVector = Vector3.zero;
                Vector2 currVector2;
                Vector3 newDir = Vector3.zero;
                // Direction from the hole to the start, normalised because only its direction
                // feeds FromToRotation.
                currVector2 = ballStart2D - holecup2D;
                currVector2.Normalize();
                currVector.x = currVector2.x;
                currVector.z = currVector2.y;
                Quaternion rot = Quaternion.FromToRotation(currVector, targetVector);
                currVector2 = ballStop2D - holecup2D;
                newDir.x = currVector2.x;
                newDir.z = currVector2.y;
                // The rotation keeps length, so zeroBaseLength equals the straight stop-to-hole
                // distance; only the direction changes.
                newDir = rot * newDir;
                zeroBaseResult2D.x = newDir.x;
                zeroBaseResult2D.y = newDir.z;
                zeroBaseLength = Vector2.Distance(zeroBaseResult2D, Vector2.zero);
            }
        }
    }

    /// <summary>
    /// Bucket of the latest reported shot: 0 driving, 1 green attack, 2 putting, -1 for shots that
    /// are not stored, and -999 before any shot or after clearing. SetActive uses it to pick the
    /// tab when the user has not chosen one.
    /// </summary>
    private static int finalShotMode = -999;
    /// <summary>
    /// Three stored-shot buckets indexed by finalShotMode; each btnSet method opens its picker only
    /// when its bucket is non-empty.
    /// </summary>
    public static List<List<ResultShotData>> listShotData = new List<List<ResultShotData>>{ new List<ResultShotData>(), new List<ResultShotData>(), new List<ResultShotData>() };

    /// <summary>
    /// The same stored copies grouped by club or by target distance; the Calc methods read only
    /// these.
    /// </summary>
    public static Dictionary<Define.ClubTypeZentetix, List<ResultShotData>> dicDrivingRangeShotDataFromClub = new Dictionary<Define.ClubTypeZentetix, List<ResultShotData>>();
    public static Dictionary<int, List<ResultShotData>> dicGreenAttackShotDataFromRange = new Dictionary<int, List<ResultShotData>>();
    public static Dictionary<int, List<ResultShotData>> dicPuttingShotDataFromRange = new Dictionary<int, List<ResultShotData>>();

    /// <summary>
    /// Group currently shown on each tab. Error or a negative value means none has been chosen yet,
    /// and ViewResult then falls back to the matching lastShot value.
    /// </summary>
    private static Define.ClubTypeZentetix lastResultClub = Define.ClubTypeZentetix.Error;
    private static int lastResultGreenAttackRange = -999;
    private static int lastResultPuttingRange = -999;

    /// <summary>
    /// Group of the latest stored shot per tab, updated each time a shot is stored.
    /// </summary>
    private static Define.ClubTypeZentetix lastShotClub = Define.ClubTypeZentetix.Error;
    private static int lastShotGreenAttackRange = -999;
    private static int lastShotPuttingRange = -999;

    /// <summary>
    /// Entry point for a finished shot. It evaluates success, updates tallies and finalShotMode,
    /// stores a copy for buckets 0 to 2, may refresh the screen, and ends by passing the same, now
    /// modified, shot to UserDataModel.i.SetShotEndInfo. The caller's object keeps the changed
    /// mode, targetLenght, missionSuccess and zero-base fields.
    /// </summary>
    public void SetShotMoveEndInfo (long _shotUnixTime, ResultShotData shot) 
    {
        // Cleared first so that an object passed in again cannot keep an earlier success.
        shot.missionSuccess = false;

        // 페어웨이(SelectMode.FieldTraining 에만)에서 드라이버 넣으면 코스 티샷 모드로 변경
        if (shot.mode == NewUIModeSelect.MODE.FieldTraining && shot.clubType == Define.ClubTypeZentetix.Driver)
        {
            // Changing the mode here sends the shot into the CoursTeeShot branch below, so it is
            // tallied as a tee shot and not stored.
            shot.mode = NewUIModeSelect.MODE.CoursTeeShot;
            shot.targetLenght = 0;
        }

        // Chooses the success rule, tallies and bucket for each mode. Putter shots in driving or
        // pro mode, and driver shots in green attack, get bucket -1 and are not stored.
        switch (shot.mode)
        {
            case NewUIModeSelect.MODE.DravingRange :
            case NewUIModeSelect.MODE.Pro :                
                finalShotMode = 0;
                if (Define.ClubTypeZentetix.Putter == shot.clubType)
                {
                    finalShotMode = -1;
                }
                break;

            case NewUIModeSelect.MODE.GreenAttack:
            case NewUIModeSelect.MODE.FieldTraining:
                if (Define.ClubTypeZentetix.Driver == shot.clubType)
                {
                    finalShotMode = -1;
                    // A FieldTraining driver shot was already rewritten above, so only a
                    // GreenAttack driver shot reaches this branch.
                    Debug.LogError("Error...  UiResult::SetShotMoveEndInfo()  if (Define.ClubTypeZentetix.Driver == shot.clubType)");
                    break;
                }

                // 타수 갯수, 타수별 성공 갯수, 타수별 성공률 
                if (false == ResultShotData.dicTotalCountGreenAttack.ContainsKey(shot.targetLenght))
                {
                    ResultShotData.dicTotalCountGreenAttack.Add(shot.targetLenght, 0);
                    ResultShotData.dicSuccessCountGreenAttack.Add(shot.targetLenght, 0);
                    ResultShotData.dicSuccessRateGreenAttack.Add(shot.targetLenght, 0f);
                }
                // 총 샷 갯수 카운트
                ResultShotData.dicTotalCountGreenAttack[shot.targetLenght]++;

                // 미션성공 여부 : 홀 안에 들어에 들어가면 성공
                if (Define.GroundAttributes.holecup == shot.groundAttribute || shot.bHoleIn)
                {
                    shot.missionSuccess = true;
                    ResultShotData.dicSuccessCountGreenAttack[shot.targetLenght]++;
                }
                // Percentage recomputed from the running counts. Example: 1 success in 3 shots
                // gives 100*1/3, about 33.3.
                ResultShotData.dicSuccessRateGreenAttack[shot.targetLenght] = ((float)(100 * (ResultShotData.dicSuccessCountGreenAttack[shot.targetLenght])) / (float)(ResultShotData.dicTotalCountGreenAttack[shot.targetLenght]));
                ScreenLog.i.Log5 ("그린공략 " + shot.targetLenght + "m  " + ResultShotData.dicSuccessCountGreenAttack[shot.targetLenght] + "  " + ResultShotData.dicTotalCountGreenAttack[shot.targetLenght] + "  " + ResultShotData.dicSuccessRateGreenAttack[shot.targetLenght] + "%");

                finalShotMode = 1;
                break;

            case NewUIModeSelect.MODE.Putting:
                // 타수 갯수, 타수별 성공 갯수, 타수별 성공률 
                if (false == ResultShotData.dicTotalCountPutting.ContainsKey(shot.targetLenght))
                {
                    ResultShotData.dicTotalCountPutting.Add(shot.targetLenght, 0);
                    ResultShotData.dicSuccessCountPutting.Add(shot.targetLenght, 0);
                    ResultShotData.dicSuccessRatePutting.Add(shot.targetLenght, 0f);
                }
                // 총 샷 갯수 카운트
                ResultShotData.dicTotalCountPutting[shot.targetLenght]++;

                // 미션성공 여부 : 홀 안에 들어에 들어가면 성공
                if (shot.bHoleIn)
                {
                    // Unlike green attack, only bHoleIn counts here; a holecup ground attribute
                    // alone is not a success.
                    shot.missionSuccess = true;
                    ResultShotData.dicSuccessCountPutting[shot.targetLenght]++;
                }
                ResultShotData.dicSuccessRatePutting[shot.targetLenght] = ((float)(100 * (ResultShotData.dicSuccessCountPutting[shot.targetLenght])) / (float)(ResultShotData.dicTotalCountPutting[shot.targetLenght]));
                ScreenLog.i.Log5 ("퍼팅 " + shot.targetLenght + "m  " + ResultShotData.dicSuccessCountPutting[shot.targetLenght] + "  " + ResultShotData.dicTotalCountPutting[shot.targetLenght] + "  " + ResultShotData.dicSuccessRatePutting[shot.targetLenght] + "%");

                finalShotMode = 2;
                break;

            case NewUIModeSelect.MODE.CoursTeeShot:
                // 페어웨이 안착률, 성공갯수, 총갯수
                ResultShotData.totalCountCourseTeeShot++;
                if (Define.GroundAttributes.green == shot.groundAttribute)
                {
                    shot.missionSuccess = true;
                    ResultShotData.successCountCourseTeeShot++;
                }
                // Example: 3 of 4 tee shots stopping on green give a rate of 75.
                ResultShotData.successRateCourseTeeShot = ((float)(100 * ResultShotData.successCountCourseTeeShot) / (float)ResultShotData.totalCountCourseTeeShot);

                // Tee shots are tallied but never stored, so no result tab shows them.
                finalShotMode = -1;
                break;

            // Course shots only receive a success flag, with a rule per club. A driver needs green
            // ground, a putter needs a hole-in, and any other club needs green ground, holecup
            // ground or a hole-in. Nothing is tallied or stored.
            case NewUIModeSelect.MODE.Course:
                if (Define.ClubTypeZentetix.Driver == shot.clubType)
                {
                    if (Define.GroundAttributes.green == shot.groundAttribute)
                    {
                        shot.missionSuccess = true;
                    }	
                }
                else if (Define.ClubTypeZentetix.Putter == shot.clubType)
                {
                    if (shot.bHoleIn)
                    {
                        shot.missionSuccess = true;
                    }                    
                }
                // Driver, Putter 를 제외한 모든 클럽을 사용할 때								
                else if (Define.GroundAttributes.green == shot.groundAttribute ||
                        Define.GroundAttributes.holecup == shot.groundAttribute ||
                        shot.bHoleIn)
                {
                    shot.missionSuccess = true;
                }
                finalShotMode = -1;
                break;

            default:
                finalShotMode = -1;
                break;
        }

        // Only buckets 0 to 2 are stored; -1 skips straight to the final forwarding call.
        if (finalShotMode >= 0)
        {
            // Zero-base values are recomputed only for the distance-target modes; a driving-range
            // shot keeps whatever zero-base values it arrived with.
            if (shot.mode == NewUIModeSelect.MODE.GreenAttack || shot.mode == NewUIModeSelect.MODE.FieldTraining || shot.mode == NewUIModeSelect.MODE.Putting)
            {
                shot.CalcZeroBaseResult();
            }

            // The stored copy holds only the listed fields; mode, maxHeight, bHoleIn,
            // groundAttribute and moveLengthFromStart2D stay at their defaults on it. Being a
            // separate object, it does not follow later changes to the caller's shot.
            ResultShotData newShotData = new ResultShotData ()
            {
                shotUnixTime = _shotUnixTime,

                clubType = shot.clubType,
                targetLenght = shot.targetLenght,
                ballStart = shot.ballStart,
                ballStop = shot.ballStop,
                holecup = shot.holecup,
                carryPos = shot.carryPos,
                totalLength = shot.totalLength,
                carryLength = shot.carryLength,
                flightTime = shot.flightTime,
                ballStart2D = shot.ballStart2D,
                ballStop2D = shot.ballStop2D,
                holecup2D = shot.holecup2D,
                carryPos2D = shot.carryPos2D,  
                zeroBaseResult2D = shot.zeroBaseResult2D,
                zeroBaseLength = shot.zeroBaseLength,  
                
                missionSuccess = shot.missionSuccess
            };
            listShotData[finalShotMode].Add(newShotData);

            // Also files the copy under its club or target distance, and records that group as the
            // latest for its tab.
            switch (shot.mode)
            {
                case NewUIModeSelect.MODE.DravingRange:
                case NewUIModeSelect.MODE.Pro:
                    if (false == dicDrivingRangeShotDataFromClub.ContainsKey(shot.clubType))
                    {
                        List<ResultShotData> newList = new List<ResultShotData>();
                        dicDrivingRangeShotDataFromClub.Add(shot.clubType, newList);
                    }
                    dicDrivingRangeShotDataFromClub[shot.clubType].Add(newShotData);
                    lastShotClub = shot.clubType;
                    break;

                case NewUIModeSelect.MODE.GreenAttack:
                case NewUIModeSelect.MODE.FieldTraining:
                    if (false == dicGreenAttackShotDataFromRange.ContainsKey(shot.targetLenght))
                    {
                        List<ResultShotData> newList = new List<ResultShotData>();
                        dicGreenAttackShotDataFromRange.Add(shot.targetLenght, newList);
                    }
                    dicGreenAttackShotDataFromRange[shot.targetLenght].Add(newShotData);
                    lastShotGreenAttackRange = shot.targetLenght;
                    break;

                case NewUIModeSelect.MODE.Putting:
                    if (false == dicPuttingShotDataFromRange.ContainsKey(shot.targetLenght))
                    {
                        List<ResultShotData> newList = new List<ResultShotData>();
                        dicPuttingShotDataFromRange.Add(shot.targetLenght, newList);
                    }
                    dicPuttingShotDataFromRange[shot.targetLenght].Add(newShotData);
                    lastShotPuttingRange = shot.targetLenght;
                    break;
            }

            // Refreshes only while the screen is visible and no picker is open. UpdateResult
            // redraws the tab last shown, which is not necessarily the new shot's tab.
            if (i.gameObject.activeSelf)
            {            
                bool bShowDetail = false;
                for (int index = 0; index < listResultRootSelect.Count; index++)
                {
                    if (listResultRootSelect[index].gameObject.activeSelf)
                    {
                        bShowDetail = true;
                        break;
                    }
                }
                if (false == bShowDetail)
                {       
                    i.UpdateResult();
                }
            }
        }

        // Runs for every mode, stored or not, and receives the shot with the changes made above.
        UserDataModel.i.SetShotEndInfo (_shotUnixTime, shot);        
    }    

    /// <summary>
    /// Registers this instance and builds the picker lookup tables. ui and i are set before
    /// base.Awake runs, so they are in place during base initialisation. Each picker GameObject
    /// needs children named Practice and Label. Distance picker names must parse with int.Parse,
    /// and all names must be unique, because Dictionary.Add throws on a duplicate key.
    /// </summary>
    protected override void Awake () 
    {
        ui = UiRoot.UI.Result;
        i = this;
        base.Awake ();

        UiRoot.dicStopMotionUi.Add (this, this.gameObject);

        // Inside these loops, i is the loop counter, which hides the static instance field of the
        // same name.
        for (int i = 0; i < listButtonInfoClub.Count; i++) 
        {
            ButtonInfo btnInfo = new ButtonInfo ();
            btnInfo.sprite = listButtonInfoClub[i].GetComponent<UISprite> ();
            btnInfo.practice = listButtonInfoClub[i].transform.Find ("Practice").gameObject;
            btnInfo.label = listButtonInfoClub[i].transform.Find ("Label").GetComponent<UILabel> ();
            
            if (null == btnInfo.sprite || null == btnInfo.practice) 
            {
                Debug.LogError ("Error... if (null == btnInfo.sprite || null == btnInfo.practice).. : " + listButtonInfoClub[i].name);
            }
            // Keyed by the button name, which SelectDrivingRangeClub later looks up through
            // Define.GetClubDisplayName.
            dicPracticeDrivingRange.Add (listButtonInfoClub[i].name, btnInfo);
        }

        for (int i = 0; i < listButtonInfoGreenAttackRange.Count; i++) 
        {
            ButtonInfo btnInfo = new ButtonInfo ();
            btnInfo.sprite = listButtonInfoGreenAttackRange[i].GetComponent<UISprite> ();
            btnInfo.practice = listButtonInfoGreenAttackRange[i].transform.Find ("Practice").gameObject;
            btnInfo.label = listButtonInfoGreenAttackRange[i].transform.Find ("Label").GetComponent<UILabel>();
            
            if (null == btnInfo.sprite || null == btnInfo.practice) 
            {
                Debug.LogError ("Error... if (null == btnInfo.sprite || null == btnInfo.practice).. : " + listButtonInfoGreenAttackRange[i].name);
            }
            // Keyed by the integer parsed from the button name, which must match the target
            // distances used as keys in dicGreenAttackShotDataFromRange.
            dicPracticeGreenAttack.Add (int.Parse(listButtonInfoGreenAttackRange[i].name), btnInfo);
        }

        for (int i = 0; i < listButtonInfoPuttingRange.Count; i++) 
        {
            ButtonInfo btnInfo = new ButtonInfo ();
            btnInfo.sprite = listButtonInfoPuttingRange[i].GetComponent<UISprite> ();
            btnInfo.practice = listButtonInfoPuttingRange[i].transform.Find ("Practice").gameObject;
            btnInfo.label = listButtonInfoPuttingRange[i].transform.Find ("Label").GetComponent<UILabel>();
            
            if (null == btnInfo.sprite || null == btnInfo.practice) 
            {
                Debug.LogError ("Error... if (null == btnInfo.sprite || null == btnInfo.practice).. : " + listButtonInfoPuttingRange[i].name);
            }
            dicPracticePutting.Add (int.Parse(listButtonInfoPuttingRange[i].name), btnInfo);
        }
    }


    /// <summary>
    /// Hides the screen at startup and loads localised texts into arr_str_result, replacing the
    /// built-in defaults. For English and Japanese, the green attack and putting average labels are
    /// widened to 320.
    /// </summary>
    protected override void Start () 
    {
        base.Start ();
        SetActive (false);

        arr_str_result[0] = TermModel.GetTermFromKey("VC_RESULT_SUFFIX_AVG_DIST");
        arr_str_result[1] = TermModel.GetTermFromKey("VC_RESULT_DETAIL");
        arr_str_result[2] = TermModel.GetTermFromKey("VC_RESULT_DIST_SEL");
        arr_str_result[3] = TermModel.GetTermFromKey("VC_RESULT_DRIVER_AVG_DIST");

        if(Application.systemLanguage == SystemLanguage.English || Application.systemLanguage == SystemLanguage.Japanese)
        {
            lblGreenAttackAverage.width = lblPuttingAverage.width = 320;
        }
    }

    /// <summary>
    /// When the screen is shown, it picks the tab: the remembered tab if there is one, else the
    /// bucket of the latest reported shot, else tab 0. Example: with no tab remembered and a putt
    /// as the last shot, finalShotMode is 2 and the putting tab opens; after a course shot it is
    /// -1, so tab 0 opens.
    /// </summary>
    public override void SetActive (bool active) 
    {
        base.SetActive (active);
        if (active) 
        {
            if (btnClickIndex >= 0) 
            {
                ViewResult (btnClickIndex);
            }
            else 
            {
                if(finalShotMode >= 0)
                {
                    // The chosen tab is kept in btnClickIndex, so later openings stay on it until
                    // a tab click or ClearLogOutData changes it.
                    btnClickIndex = finalShotMode;
                    ViewResult(btnClickIndex);
                }
                else
                {
                    btnClickIndex = 0;                
                    ViewResult(btnClickIndex);                
                }
            }           
        }
    }

    /// <summary>
    /// Tab last shown, set by SetActive or by a tab click; -999 means none. UpdateResult redraws
    /// this tab.
    /// </summary>
    int btnClickIndex = -999;
    // 드라이빙레인지
    private void CalcDrivingRange (Define.ClubTypeZentetix clubType) 
    {
        // Shows the average and plot points for one club. With no stored shots for that club, both
        // labels are hidden and the method returns before the plot lists are cleared, so they keep
        // their previous points.
        if (false == dicDrivingRangeShotDataFromClub.ContainsKey(clubType) || dicDrivingRangeShotDataFromClub[clubType].Count == 0) 
        {
            lblDrivingRangeAverage.enabled = false;
            lblDrivingRangeAverageText.enabled = false;
            return;
        }
        else 
        {
            if (false == lblDrivingRangeAverage.enabled) 
            {
                lblDrivingRangeAverage.enabled = true;
                lblDrivingRangeAverageText.enabled = true;
            }
        }

        // 실측 가이드라인의 y축 Length
        Vector3 endScreenPos = uiCamera.WorldToScreenPoint(dummyDrivingRange.dummyEnd.position);
        Vector3 baseScreenPos = uiCamera.WorldToScreenPoint(dummyDrivingRange.dummyBase.position);
        // Screen pixels per metre, taken from the projected vertical gap between the markers and
        // applied to both axes. Example: markers at y 100 and 500 with length 200 give 2 pixels
        // per metre.
        float uiYLengthPerMeter = (endScreenPos.y - baseScreenPos.y) / dummyDrivingRange.length;

        Vector2 dashBasePos;
        dashBasePos.x = baseScreenPos.x;
        // Plot origin at the base marker's screen position.
        dashBasePos.y = baseScreenPos.y;

        listBlue.Clear ();
        listRed.Clear ();
        listYellow.Clear ();

        Vector2 currVector2;
        float avgRange = 0f;

        List<ResultShotData> listResultShot = dicDrivingRangeShotDataFromClub[clubType];
        for (int i = 0; i < listResultShot.Count; i++) 
        {
            // Offset from the stop back to the start for each shot, converted by
            // UtilUnit.GetVector2, scaled and placed on the base marker. Unlike the other tabs,
            // there is no hole-relative rotation or clipping.
            currVector2 = listResultShot[i].ballStart2D - listResultShot[i].ballStop2D;
            currVector2 = UtilUnit.GetVector2(new Vector2(currVector2.x, currVector2.y));
            currVector2 = currVector2 * uiYLengthPerMeter + dashBasePos;
            listRed.Add (currVector2);

            avgRange += listResultShot[i].totalLength;
        }
        
        string clubTypeKor = Define.GetClubDisplayNameKor(clubType);        
        // The mean of totalLength over every shot for this club, then converted by
        // UtilUnit.GetRange. Example: 200, 220 and 240 average 220 before conversion.
        avgRange = UtilUnit.GetRange(avgRange / listResultShot.Count);
        lblDrivingRangeAverage.text = string.Format ("{0:0.0}", avgRange) + UtilUnit.GetRangeUnit();

        // English and Japanese get a fixed sentence around the club name; other languages append
        // the localised suffix from arr_str_result[0].
        if (Application.systemLanguage == SystemLanguage.English || Application.systemLanguage == SystemLanguage.Japanese)
        {
            lblDrivingRangeAverageText.text = "Average " + clubTypeKor + " Distance";
        }
        else
        {
            lblDrivingRangeAverageText.text = clubTypeKor + " " + arr_str_result[0];
        }
    }

    // 그린어택
    private void CalcGreenAttack (int range) 
    {
        // Same flow as CalcDrivingRange for one target distance. The points are hole-relative and
        // rotated as in CalcZeroBaseResult, and the average is of zeroBaseLength, the stop-to-hole
        // distance.
        if (false == dicGreenAttackShotDataFromRange.ContainsKey(range) || dicGreenAttackShotDataFromRange[range].Count == 0) 
        {
            lblGreenAttackAverage.enabled = false;
            lblGreenAttackAverageText.enabled = false;
            return;
        }
        else 
        {
            if (false == lblGreenAttackAverage.enabled) 
            {
                lblGreenAttackAverage.enabled = true;
                lblGreenAttackAverageText.enabled = true;
            }
        }

        // 실측 가이드라인의 y축 Length
        Vector3 endScreenPos = uiCamera.WorldToScreenPoint(dummyGreenAttack.dummyEnd.position);
        Vector3 baseScreenPos = uiCamera.WorldToScreenPoint(dummyGreenAttack.dummyBase.position);
        float uiYLengthPerMeter = (endScreenPos.y - baseScreenPos.y) / dummyGreenAttack.length;

        Vector2 dashBasePos;
        dashBasePos.x = baseScreenPos.x;
        dashBasePos.y = baseScreenPos.y;

        listBlue.Clear ();
        listRed.Clear ();
        listYellow.Clear ();

        Vector3 targetVector = Vector3.back;
        Vector3 currVector = Vector3.zero;
        Vector2 currVector2, currVector2_2;
        Vector3 newDir = Vector3.zero;
        // Half-width of the square around the hole whose shots are plotted.
        float maxLength = 10f;

        float avgLength = 0f;

        avgLength = 0f;

        List<ResultShotData> listResultShot = dicGreenAttackShotDataFromRange[range];
        for (int i = 0; i < listResultShot.Count; i++) 
        {
            currVector2_2 = listResultShot[i].ballStop2D - listResultShot[i].holecup2D;
            // Added before the clipping test, so shots outside the plot still count toward the
            // average.
            avgLength += listResultShot[i].zeroBaseLength;

            // Shots that stop more than 10 from the hole on either axis are left off the plot.
            // Example: an offset of (12, 3) fails on x and is skipped, yet its length of about
            // 12.4 is still averaged.
            if (currVector2_2.x < -maxLength || maxLength < currVector2_2.x || currVector2_2.y < -maxLength || maxLength < currVector2_2.y)
            {
            }
            else
            {
                // Rebuilds the rotation of CalcZeroBaseResult from the 2D fields instead of
                // reading zeroBaseResult2D, then scales the result onto the plot.
                currVector2 = listResultShot[i].ballStart2D - listResultShot[i].holecup2D;
                currVector2.Normalize();
                currVector.x = currVector2.x;
                currVector.z = currVector2.y;
                Quaternion rot = Quaternion.FromToRotation(currVector, targetVector);
                newDir.x = currVector2_2.x;
                newDir.z = currVector2_2.y;
                newDir = rot * newDir;
                currVector2 = UtilUnit.GetVector2(new Vector2(newDir.x, newDir.z));
                currVector2 = currVector2 * uiYLengthPerMeter + dashBasePos;
                listRed.Add (currVector2);
            }
        }

        // The average miss distance; the caption names the target distance followed by the
        // localised suffix.
        avgLength = UtilUnit.GetRange(avgLength / listResultShot.Count);
        lblGreenAttackAverage.text = string.Format ("{0:0.0}", avgLength) + UtilUnit.GetRangeUnit();        
        lblGreenAttackAverageText.text = range.ToString () + UtilUnit.GetRangeUnit() + " " + arr_str_result[0];
    }

    // 퍼팅
    private void CalcPutting (int range) 
    {
        // For English and Japanese with UtilUnit.Meter_Yard equal to 1, the guide tick labels show
        // three times their metre marks (the 1 tick reads 3), under the same condition that
        // switches the averages to GetFeet. Otherwise the ticks are set back to metre values. This
        // runs before the empty check, so the ticks update even when the range has no putts.
        if(Application.systemLanguage == SystemLanguage.English || Application.systemLanguage == SystemLanguage.Japanese)
        {
            if(1 == UtilUnit.Meter_Yard)
            {            
                if(range <= 10)
                {
                    rangePutting1.transform.Find("0.5").GetComponent<UILabel>().text = "1.5";
                    rangePutting1.transform.Find("1").GetComponent<UILabel>().text = "3";
                    rangePutting1.transform.Find("1.5").GetComponent<UILabel>().text = "4.5";
                    rangePutting1.transform.Find("2").GetComponent<UILabel>().text = "6";
                }
                else
                {
                    rangePutting2.transform.Find("1").GetComponent<UILabel>().text = "3";
                    rangePutting2.transform.Find("2").GetComponent<UILabel>().text = "6";
                    rangePutting2.transform.Find("3").GetComponent<UILabel>().text = "9";
                    rangePutting2.transform.Find("4").GetComponent<UILabel>().text = "12";
                }
            }
            else
            {
                if(range <= 10)
                {
                    rangePutting1.transform.Find("0.5").GetComponent<UILabel>().text = "0.5";
                    rangePutting1.transform.Find("1").GetComponent<UILabel>().text = "1";
                    rangePutting1.transform.Find("1.5").GetComponent<UILabel>().text = "1.5";
                    rangePutting1.transform.Find("2").GetComponent<UILabel>().text = "2";
                }
                else
                {
                    rangePutting2.transform.Find("1").GetComponent<UILabel>().text = "1";
                    rangePutting2.transform.Find("2").GetComponent<UILabel>().text = "2";
                    rangePutting2.transform.Find("3").GetComponent<UILabel>().text = "3";
                    rangePutting2.transform.Find("4").GetComponent<UILabel>().text = "4";
                }
            }
        }


        if (false == dicPuttingShotDataFromRange.ContainsKey(range) || dicPuttingShotDataFromRange[range].Count == 0) 
        {
            lblPuttingAverage.enabled = false;
            lblPuttingAverageText.enabled = false;
            return;
        }
        else 
        {
            if (false == lblPuttingAverage.enabled) 
            {
                lblPuttingAverage.enabled = true;
                lblPuttingAverageText.enabled = true;
            }
        }

        // 실측 가이드라인의 y축 Length
        Vector3 endScreenPos = uiCamera.WorldToScreenPoint(dummyPutting.dummyEnd.position);
        Vector3 baseScreenPos = uiCamera.WorldToScreenPoint(dummyPutting.dummyBase.position);
        float uiYLengthPerMeter = (endScreenPos.y - baseScreenPos.y) / dummyPutting.length;
        // Half-width of the plotted square: 2 for short putts, and 4 above 10, where the scale is
        // also halved. Example: at 40 pixels per metre, ±2 at full scale and ±4 at half scale both
        // span 80 pixels either side.
        float maxLength = 2f;

        if(range <= 10)
        {
            rangePutting1.SetActive(true);                
            rangePutting2.SetActive(false);                
        }
        else
        {
            rangePutting1.SetActive(false);
            rangePutting2.SetActive(true);
            uiYLengthPerMeter *= 0.5f;
            maxLength = 4f;
        }
        
        Vector2 dashBasePos;
        dashBasePos.x = baseScreenPos.x;
        dashBasePos.y = baseScreenPos.y;

        listBlue.Clear ();
        listRed.Clear ();
        listYellow.Clear ();

        Vector3 targetVector = Vector3.back;
        Vector3 currVector = Vector3.zero;
        Vector2 currVector2, currVector2_2;
        Vector3 newDir = Vector3.zero;

        float avgLength = 0f;

        avgLength = 0f;

        List<ResultShotData> listResultShot = dicPuttingShotDataFromRange[range];
        for (int i = 0; i < listResultShot.Count; i++) 
        {
            // Summed before clipping, so off-plot putts still count toward the average.
            avgLength += listResultShot[i].zeroBaseLength;

            currVector2_2 = listResultShot[i].ballStop2D - listResultShot[i].holecup2D;

            if (currVector2_2.x < -maxLength || maxLength < currVector2_2.x || currVector2_2.y < -maxLength || maxLength < currVector2_2.y)
            {
            }
            else
            {
                currVector2 = listResultShot[i].ballStart2D - listResultShot[i].holecup2D;
                currVector2.Normalize();
                currVector.x = currVector2.x;
                currVector.z = currVector2.y;
                Quaternion rot = Quaternion.FromToRotation(currVector, targetVector);
                newDir.x = currVector2_2.x;
                newDir.z = currVector2_2.y;
                newDir = rot * newDir;
                // x is negated here but not in CalcGreenAttack, so putting plots are mirrored left
                // to right relative to green attack plots.
                currVector2 = UtilUnit.GetVector2(new Vector2(-newDir.x, newDir.z));
                currVector2 = currVector2 * uiYLengthPerMeter + dashBasePos;
                listRed.Add (currVector2);
            }
        }

        avgLength = UtilUnit.GetRange(avgLength / listResultShot.Count);
        // The feet display keeps two decimals for the average, while the caption converts the
        // integer range with GetFeet and rounds to whole units.
        if((Application.systemLanguage == SystemLanguage.English || Application.systemLanguage == SystemLanguage.Japanese) && 1 == UtilUnit.Meter_Yard)
        {
            lblPuttingAverage.text = string.Format ("{0:0.00}", UtilUnit.GetFeet(avgLength)) + UtilUnit.GetFeetUnit();        
            lblPuttingAverageText.text = UtilUnit.GetFeet(range).ToString("0") + UtilUnit.GetFeetUnit() + " " + arr_str_result[0];
        }
        else
        {
            lblPuttingAverage.text = string.Format ("{0:0.00}", avgLength) + UtilUnit.GetRangeUnit();        
            lblPuttingAverageText.text = range.ToString () + UtilUnit.GetRangeUnit() + " " + arr_str_result[0];
        }
    }

    /// <summary>
    /// Returns all session result state to its start values: sentinels, stored shots, groupings and
    /// success tallies. Only the driving-range panel is left visible, with every picker closed.
    /// Reset calls this as well.
    /// </summary>
    public override void ClearLogOutData ()
    {
        finalShotMode = -999;
        btnClickIndex = -999;

        lastResultClub = Define.ClubTypeZentetix.Error;
        lastResultGreenAttackRange = -999;
        lastResultPuttingRange = -999;
        lastShotClub = Define.ClubTypeZentetix.Error;
        lastShotGreenAttackRange = -999;
        lastShotPuttingRange = -999;
        
        for (int i = 0; i < listShotData.Count; i++) 
        {
            listShotData[i].Clear ();
        }
        dicDrivingRangeShotDataFromClub.Clear ();
        dicGreenAttackShotDataFromRange.Clear ();
		dicPuttingShotDataFromRange.Clear ();

        for (int i = 0; i < listResultRoot.Count; i++) 
        {
            listResultRoot[i].SetActive (false);
            listResultRootSelect[i].SetActive (false);
        }
        // Shows the tab 0 panel directly; the tab button sprites keep their previous look until
        // ViewResult runs.
        listResultRoot[0].SetActive (true);			

        ResultShotData.dicTotalCountGreenAttack.Clear ();
		ResultShotData.dicSuccessCountGreenAttack.Clear ();
		ResultShotData.dicSuccessRateGreenAttack.Clear ();

        ResultShotData.dicTotalCountPutting.Clear ();
		ResultShotData.dicSuccessCountPutting.Clear ();
		ResultShotData.dicSuccessRatePutting.Clear ();

        ResultShotData.totalCountCourseTeeShot = 0;
        ResultShotData.successCountCourseTeeShot = 0;
        ResultShotData.successRateCourseTeeShot = 0f;
    }

    /// <summary>
    /// Works as a back button first: with a picker open, it closes the picker and redraws the
    /// current tab; otherwise it hides the whole screen.
    /// </summary>
    public override void btnHome (GameObject go) 
    {
        Singleton<SoundManager>.Instance.PlayClickUI ();
        if (listResultRootSelect[0].activeSelf || listResultRootSelect[1].activeSelf || listResultRootSelect[2].activeSelf) 
        {
            UpdateResult ();
            listResultRootSelect[0].SetActive (false);
            listResultRootSelect[1].SetActive (false);
            listResultRootSelect[2].SetActive (false);
        }
        else 
        {
            SetActive (false);
        }
    }

    public void Reset ()
    { 
        ClearLogOutData ();
    }

    public void UpdateResult () 
    {
        ViewResult (btnClickIndex);
    }

    /// <summary>
    /// Draws one tab. Valid indices are 0 to 2; any other value logs a warning and changes nothing.
    /// </summary>
    private void ViewResult (int index) 
    {
        if (0 > index || 2 < index) 
        {
            Debug.LogWarning ("Error... UiResult::ViewResult() index : " + index);
            return;
        }

        for (int i = 0; i < listButton.Count; i++) 
        {
            if (i == index) 
            {
                listButton[i].normalSprite = "btn_285_90_Red";
            }
            else 
            {
                listButton[i].normalSprite = "btn_285_90_Black";
            }
        }

        for (int i = 0; i < listResultRoot.Count; i++) 
        {
            if (i == index) 
            {
                listResultRoot[i].SetActive (true);
            }
            else 
            {
                listResultRoot[i].SetActive (false);
            }
        }

        // Each tab resolves its group in order: the group already shown, then the latest shot's
        // group, then a default (Driver, UiGreenAttackRangeSelect.selectRange or
        // UiPuttingSetting.puttingRange). Once resolved, it stays until a picker or
        // ClearLogOutData changes it, so later shots at other distances do not switch the view.
        switch (index) 
        {
            case 0:
                lblSelectDetail.text = arr_str_result[1];

                if(lastResultClub == Define.ClubTypeZentetix.Error)
                {
                    lastResultClub = lastShotClub;
                    if(lastResultClub == Define.ClubTypeZentetix.Error)
                    {
                        lastResultClub = Define.ClubTypeZentetix.Driver;
                    }
                }
                CalcDrivingRange(lastResultClub);
                break;
            case 1:
                lblSelectDetail.text = arr_str_result[2];

                if(lastResultGreenAttackRange < 0)
                {
                    lastResultGreenAttackRange = lastShotGreenAttackRange;
                    if(lastResultGreenAttackRange < 0)
                    {
                        lastResultGreenAttackRange = UiGreenAttackRangeSelect.selectRange;
                    }                    
                }
                CalcGreenAttack(lastResultGreenAttackRange);
                break;
            // Only index 2 lands here, because the range check above rejects other values.
            default:
                lblSelectDetail.text = arr_str_result[2];

                if(lastResultPuttingRange < 0)
                {
                    lastResultPuttingRange = lastShotPuttingRange;
                    
                    if(lastResultPuttingRange < 0)
                    {
                        lastResultPuttingRange = UiPuttingSetting.puttingRange;
                    }                    
                }
                CalcPutting(lastResultPuttingRange);
                break;
        }
    }

    /// <summary>
    /// Tab buttons must be named 0, 1 or 2; the parsed name becomes the remembered tab.
    /// </summary>
    public void onClickResultType (GameObject go) 
    {
        Singleton<SoundManager>.Instance.PlayClickUI ();
        btnClickIndex = int.Parse (go.name);
        ViewResult (btnClickIndex);
    }

    /// <summary>
    /// Called by name through Invoke after a picker choice; it redraws the current tab with the new
    /// group and closes every picker.
    /// </summary>
    void SelectHide () 
    {
        UpdateResult ();
        listResultRootSelect[0].SetActive (false);
        listResultRootSelect[1].SetActive (false);
        listResultRootSelect[2].SetActive (false);
    }

    /// <summary>
    /// Opens the picker for whichever result panel is visible, and does nothing while a picker is
    /// already open.
    /// </summary>
    public void btnSelectDetail () 
    {
        if (listResultRootSelect[0].activeSelf || listResultRootSelect[1].activeSelf || listResultRootSelect[2].activeSelf) 
        {
            return;
        }


        if (listResultRoot[0].activeSelf) 
        {
            btnSetDrivingRange ();
        }
        else if (listResultRoot[1].activeSelf) 
        {
            btnSetGreenAttack ();
        }
        else if (listResultRoot[2].activeSelf) 
        {
            btnSetPutting ();
        }
        else 
        {
            Debug.LogError ("Error... public void btnSelectDetail()..  all DeActive..");
        }
    }

    /// <summary>
    /// Resets every club button, marks the Practice child of each club that has stored shots, then
    /// highlights club when bSelect is set. Lookups go through Define.GetClubDisplayName, so each
    /// club with data needs a button of that name.
    /// </summary>
    private void SelectDrivingRangeClub (Define.ClubTypeZentetix club, bool bSelect) 
    {
        foreach (var item in dicPracticeDrivingRange) 
        {
            item.Value.sprite.spriteName = "btnClubUnSelect";
            item.Value.practice.SetActive (false);        
        }

        foreach(var item in dicDrivingRangeShotDataFromClub)
        {
            if(0 < item.Value.Count)
            {
                string key = Define.GetClubDisplayName(item.Key);                
                dicPracticeDrivingRange[key].practice.SetActive (true);
            }            
        }
        
        if(bSelect)
        {
            string key = Define.GetClubDisplayName(club);            
            dicPracticeDrivingRange[key].sprite.spriteName = "btnClubSelect";
        }
    }

    /// <summary>
    /// Does nothing until a driving shot is stored; otherwise it opens the club picker with no club
    /// highlighted.
    /// </summary>
    public void btnSetDrivingRange () 
    {
        if (0 == listShotData[0].Count) 
        {
            return;
        }

        listResultRootSelect[0].SetActive (true);
        listResultRootSelect[1].SetActive (false);
        listResultRootSelect[2].SetActive (false);

        SelectDrivingRangeClub (Define.ClubTypeZentetix.Error, false);
    }

    /// <summary>
    /// Maps the button name to a club and ignores clubs without shots. A valid choice becomes the
    /// shown club and is highlighted at once; after 0.5 s, SelectHide redraws and closes the
    /// picker. CancelInvoke runs first, so repeated taps restart the delay instead of queuing
    /// several closes.
    /// </summary>
    public void btnDirvingRangeClubSelect (GameObject go) 
    {        
        Define.ClubTypeZentetix clubType = Define.GetClubTypeFromString (go.name);
        if (Define.ClubTypeZentetix.Error == clubType) 
        {
            Debug.LogError ("Error... if (clubType == Define.ClubTypeZentetix.Error)...");
            return;
        }
        if (false == dicDrivingRangeShotDataFromClub.ContainsKey(clubType) || dicDrivingRangeShotDataFromClub[clubType].Count == 0) 
        {
            return;
        }

        lastResultClub = clubType;        
        
        SelectDrivingRangeClub (lastResultClub, true);
        CancelInvoke ("SelectHide");
        Invoke ("SelectHide", 0.5f);
    }

    /// <summary>
    /// Same pattern as SelectDrivingRangeClub, keyed by distance; a highlight is applied only for a
    /// positive range.
    /// </summary>
    private void SelectGreenAttackRange (int range, bool bSelect) 
    {
        foreach (var item in dicPracticeGreenAttack) 
        {
            item.Value.sprite.spriteName = "btnClubUnSelect";
            item.Value.practice.SetActive (false);
        }

        foreach (var item in dicGreenAttackShotDataFromRange) 
        {
            if (0 < item.Value.Count) 
            {
                dicPracticeGreenAttack[item.Key].practice.SetActive (true);
            }
        }

        if(bSelect)
        {
            if(range > 0)
            {                
                dicPracticeGreenAttack[range].sprite.spriteName = "btnClubSelect";
            }
        }
    }

    /// <summary>
    /// Opens the distance picker when green attack shots exist, relabels each button with its
    /// distance and unit, and marks the distances that have data, with nothing highlighted.
    /// </summary>
    public void btnSetGreenAttack () 
    {
        if (0 == listShotData[1].Count) 
        {
            return;
        }
        listResultRootSelect[1].SetActive (true);
        listResultRootSelect[0].SetActive (false);
        listResultRootSelect[2].SetActive (false);

        foreach (var item in dicPracticeGreenAttack) 
        {
            item.Value.label.text = item.Key.ToString () + UtilUnit.GetRangeUnit();
        }

        SelectGreenAttackRange (lastResultGreenAttackRange, false);
    }

    /// <summary>
    /// The button name is parsed as the distance; distances without shots are ignored, and a valid
    /// choice follows the same delayed close as the club picker.
    /// </summary>
    public void btnGreenAttackRangeSelect (GameObject go) 
    {
        int range = int.Parse (go.name);
        if (false == dicGreenAttackShotDataFromRange.ContainsKey(range) || dicGreenAttackShotDataFromRange[range].Count == 0) 
        {
            return;
        }

        lastResultGreenAttackRange = range;
        SelectGreenAttackRange (lastResultGreenAttackRange, true);
        CancelInvoke ("SelectHide");
        Invoke ("SelectHide", 0.5f);
    }

    /// <summary>
    /// Same pattern for putting distances, but the highlight is applied to whatever range is passed
    /// when bSelect is set.
    /// </summary>
    private void SelectPuttingRange (int range, bool bSelect) 
    {
        foreach (var item in dicPracticePutting) 
        {
            item.Value.sprite.spriteName = "btnClubUnSelect";
            item.Value.practice.SetActive (false);
        }

        foreach (var item in dicPuttingShotDataFromRange) 
        {
            if (0 < item.Value.Count) 
            {
                dicPracticePutting[item.Key].practice.SetActive (true);
            }
        }
        
        if(bSelect)
        {
            dicPracticePutting[range].sprite.spriteName = "btnClubSelect";
        }
    }

    /// <summary>
    /// Button labels use feet for English and Japanese with Meter_Yard equal to 1, under the same
    /// condition CalcPutting uses for its captions.
    /// </summary>
    public void btnSetPutting () 
    {
        if (0 == listShotData[2].Count) 
        {
            return;
        }

        listResultRootSelect[2].SetActive (true);
        listResultRootSelect[0].SetActive (false);
        listResultRootSelect[1].SetActive (false);

        if((Application.systemLanguage == SystemLanguage.English || Application.systemLanguage == SystemLanguage.Japanese) && 1 == UtilUnit.Meter_Yard)
        {
            int range = 0;
            foreach (var item in dicPracticePutting) 
            {
                range = item.Key;
                item.Value.label.text = UtilUnit.GetFeet(range).ToString("0") + UtilUnit.GetFeetUnit();
            }
        }
        else
        {            
            foreach (var item in dicPracticePutting) 
            {
                item.Value.label.text = item.Key.ToString () + UtilUnit.GetRangeUnit();
            }
        }        
        SelectPuttingRange (lastResultPuttingRange, false);
    }
        
    /// <summary>
    /// Parses the distance from the button name, ignores distances without putts, then highlights
    /// the choice and schedules SelectHide after 0.5 s.
    /// </summary>
    public void btnPuttingRangeSelect (GameObject go) 
    {
        int range = int.Parse (go.name);
        if (false == dicPuttingShotDataFromRange.ContainsKey(range) || dicPuttingShotDataFromRange[range].Count == 0) 
        {
            return;
        }

        lastResultPuttingRange = range;
        SelectPuttingRange (lastResultPuttingRange, true);
        CancelInvoke ("SelectHide");
        Invoke ("SelectHide", 0.5f);
    }    

    /// <summary>
    /// Built-in texts used until Start replaces each entry with a TermModel lookup. Index 0 is the
    /// average suffix, 1 the driving picker header, and 2 the distance picker header.
    /// </summary>
    string[] arr_str_result = new string[]{"평균거리", "클럽선택", "거리선택", "드라이버 평균거리"};
}

/*
 * Draws a top-down minimap and overlays player markers, IP and hole pointers, connecting lines, a
 * wind arrow and distance labels on it. An orthographic camera from an asset bundle looks straight
 * down and renders into a RenderTexture shown on a UITexture. Callers use an UpdateMinimap
 * overload to work out a view center and orthographic size. SetMinimap stores every input in
 * fields, moves and turns the camera, then refreshes each overlay, so the meter/yard event can
 * replay the last view. World points become UI positions through the camera and mapRect, which
 * OnEnable measures twice, a frame apart. Each LateUpdate rewrites the IP height and distance
 * labels from the stored values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BRAVATIA.Event;


public class UI_Minimap : IGUI
{

    /// <summary>
    /// Set to the running instance in Awake; a later instance that wakes overwrites it.
    /// </summary>
    public static UI_Minimap i;
	/// <summary>
	/// Depth given to the current player's marker; other visible markers get 19, 18 and so on, so
	/// they draw beneath it.
	/// </summary>
	private const int playerMaxDepth = 20;

    // 미니맵에 표시되는 오브젝트
	[SerializeField] private UITexture texture;
	/// <summary>
	/// Indexed by player number minus one, so it needs at least
	/// RoundInfo.Instance.TheNumberOfPlayer entries or UpdatePlayersPosition indexes past the end.
	/// </summary>
	[SerializeField] private List<UISprite> playerPointList;
	[SerializeField] private Transform ipPointer;
	[SerializeField] private UISprite lineBallToIP;
	[SerializeField] private Transform holePointer;
	[SerializeField] private Transform holeInfoBody;
	[SerializeField] private UISprite lineIPToHole;
	/// <summary>
	/// Each value label has a "_2" twin; every assignment in this class writes the same text to
	/// both.
	/// </summary>
	[SerializeField] private UILabel ipDistanceLabel, ipDistanceLabel_2;
	[SerializeField] private UILabel ipDistanceLabelUnit, ipDistanceLabelUnit_2;
	[SerializeField] private UILabel ipHeightLabel, ipHeightLabel_2;
	[SerializeField] private UILabel ipHeightLabelUnit, ipHeightLabelUnit_2;
	[SerializeField] private UILabel holeDistanceTitleLabel;
	[SerializeField] private UILabel holeDistanceLabel;
	[SerializeField] private UILabel ipAttributeLabel;
	[SerializeField] private Transform windArrow;
	[SerializeField] private UILabel windLabel;

	[SerializeField] protected UILabel fieldNameLabel, holeLabel, parLabel;

    public UILabel lblDistanceTShot2Hole_FirstShot = null;
    public UILabel lblDistanceIP2Hole = null;
    public UILabel lblDistanceIP2HoleUnit = null;
    /// <summary>
    /// Receives the shot-type text chosen at the end of UpdateCustomMap.
    /// </summary>
    public UILabel lblGroundType = null;
    /// <summary>
    /// Fetched in Awake before SetTexture, which assigns its target texture; OnDestroy destroys
    /// only this Camera component.
    /// </summary>
    protected Camera minimapCamera;
	/// <summary>
	/// Rectangle of the map texture in the coordinate space of this object's parent, centered on
	/// the texture; read by IsInMap and the screen/world conversions.
	/// </summary>
	private Rect mapRect;
	/// <summary>
	/// Height and horizontal distance of the IP from the ball, set in UpdateIPAndHoleInfo and
	/// reformatted every frame by UpdateMouseInput.
	/// </summary>
	private float ipHeight;
	private float ipDistance;
	/// <summary>
	/// Inputs of the last SetMinimap call, kept so Event_MeterYardChange can redraw the same view;
	/// before the first call they hold their defaults.
	/// </summary>
	private Vector3 ballPos;
	private Vector3 ipPos;
	private Vector3 holePos;
	private Vector3 centerPos;
	private float orthoSize;

    public GameObject objToPin;
    public GameObject objNotPin;
    public GameObject objClockUI;

    /// <summary>
    /// Horizontal IP-to-hole distance in world units; UpdateCustomMap converts it to decide between
    /// the to-pin and not-pin objects.
    /// </summary>
    private float actualIpToHoleDist;

	public override void Init ()
	{
        base.Init();
        // Every marker starts hidden; UpdatePlayersPosition turns on only those that qualify.
        for (int i = 0, iCnt = playerPointList.Count; i < iCnt; ++i)
        {
            playerPointList[i].gameObject.SetActive(false);
        }

        if (holeDistanceTitleLabel != null)
        {
            holeDistanceTitleLabel.text = TextLoader.Get(20081);
        }

        // This assignment runs after the TextLoader one above, so the title ends up with the term
        // held at index 3.
        if (holeDistanceTitleLabel != null)
        {
            holeDistanceTitleLabel.text = arr_str_minimap[3];
        }
    }

    private void Awake()
    {
        i = this;

        // The camera must be assigned before SetTexture, because SetTexture writes to
        // minimapCamera.targetTexture.
        GameObject goTopView = AssetBundleInfo.i.GetGameObject("TopViewCamera");
        minimapCamera = goTopView.GetComponent<Camera>();

        SetTexture(texture);
        // texture.mainTexture holds the RenderTexture created in SetTexture, so this cast hands
        // the camera that same texture.
        minimapCamera.targetTexture = texture.mainTexture as RenderTexture;

        // Replaces the Korean defaults in arr_str_minimap with TermModel terms; UpdateCustomMap
        // and the title label read these slots by index, so the order must match.
        arr_str_minimap[0] = TermModel.GetTermFromKey("VC_PRJ_MINI_MAP_INFO_DIST");
        arr_str_minimap[1] = TermModel.GetTermFromKey("VC_PRJ_MINI_MAP_INFO_HEIGHT");
        arr_str_minimap[2] = TermModel.GetTermFromKey("VC_PRJ_MINI_MAP_INFO_HOLE");
        arr_str_minimap[3] = TermModel.GetTermFromKey("VC_PRJ_MINI_MAP_NEXT_DIST");
        arr_str_minimap[4] = TermModel.GetTermFromKey("VC_PRJ_MINI_MAP_FAIRWAY");
        arr_str_minimap[5] = TermModel.GetTermFromKey("VC_PRJ_MINI_MAP_GROUND");
        arr_str_minimap[6] = TermModel.GetTermFromKey("VC_PRJ_MINI_MAP_GREEN");
        arr_str_minimap[7] = TermModel.GetTermFromKey("VC_PRJ_MINI_MAP_LIGHT");
        arr_str_minimap[8] = TermModel.GetTermFromKey("VC_PRJ_MINI_MAP_HEAVY");
        arr_str_minimap[9] = TermModel.GetTermFromKey("VC_PRJ_MINI_MAP_BUNKER");
        arr_str_minimap[10] = TermModel.GetTermFromKey("VC_PRJ_MINI_MAP_WATER");
        arr_str_minimap[11] = TermModel.GetTermFromKey("VC_PRJ_MINI_MAP_ROUGH");

        if (holeDistanceTitleLabel != null)
        {
            holeDistanceTitleLabel.text = arr_str_minimap[3];
        }
    }

    protected virtual void SetTexture(UITexture texture)
    {
        // Sized to the widget's pixel width and height with a 24-bit depth buffer, so camera pixel
        // coordinates line up one-to-one with the widget.
        RenderTexture renderTexture = new RenderTexture(texture.width, texture.height, 24, RenderTextureFormat.ARGB32);
        minimapCamera.targetTexture = renderTexture;
        texture.mainTexture = renderTexture;

        // An unlit material shows the rendered map without scene lighting changing its colours.
        Material material = new Material(Shader.Find("Unlit/Texture"));
        material.mainTexture = renderTexture;
        texture.material = material;
    }

    private void OnEnable()
    {
        // The clock is hidden by default and shown only in Course mode, where the shot range and
        // carry range overlays are switched off.
        objClockUI.SetActive(false);
        if (NewUIModeSelect.I.mode == NewUIModeSelect.MODE.Course)
        {
            UiShotRange.i.SetActive(false);
            UiShotCarryRange.i.SetActive(false);
            objClockUI.SetActive(true);
        }

        // OnDisable turns the camera off, so each enable has to switch it back on.
        minimapCamera.gameObject.SetActive(true);
        // mapRect is measured now and again after one frame.
        StartCoroutine(CheckMapRect());

        // Each handler is removed before it is registered so that enabling again does not stack a
        // second registration, provided EventManager matches delegates built from the same method.
        EventManager.Remove(EventEnum.BeginLoadingScene, new ObjectCallback(Event_BeginLoadingScene));
        EventManager.Register(EventEnum.BeginLoadingScene, new ObjectCallback(Event_BeginLoadingScene), false);
        EventManager.Remove(EventEnum.MeterYardChange, new ObjectCallback(Event_MeterYardChange));
        EventManager.Register(EventEnum.MeterYardChange, new ObjectCallback(Event_MeterYardChange), false);
    }

    private void OnDisable()
    {
        // The event handlers stay registered while disabled; only OnDestroy removes them.
        if (minimapCamera != null)
        {
            minimapCamera.gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        EventManager.Remove(EventEnum.BeginLoadingScene, new ObjectCallback(Event_BeginLoadingScene));
        EventManager.Remove(EventEnum.MeterYardChange, new ObjectCallback(Event_MeterYardChange));

        if (minimapCamera != null)
        {
            Destroy(minimapCamera);
        }
        minimapCamera = null;
    }

    public void Event_BeginLoadingScene(object[] args)
    {
        // Hiding the whole minimap fires OnDisable, which also turns the top-view camera off.
        gameObject.SetActive(false);
    }

    public void Event_MeterYardChange(object[] args)
    {
        // Replays the stored view so every label is rebuilt in the newly chosen unit.
        SetMinimap(ballPos, ipPos, holePos, centerPos, orthoSize);
    }

    public UITexture GetRenderTexture()
    {
        return texture;
    }

    private IEnumerator CheckMapRect()
    {
        // Read once immediately and again after a frame, so any layout change made during the
        // first frame is picked up.
        mapRect = GetMapRect();
        yield return null;
        mapRect = GetMapRect();
    }

    private Rect GetMapRect()
    {
        // Sums this object's and the texture's local positions. Example: this at (100,0), texture
        // at (-20,30), size 200x150 gives x=80, y=30 and a rect from (-20,-45) of 200x150.
        float x = transform.localPosition.x + texture.transform.localPosition.x;
        float y = transform.localPosition.y + texture.transform.localPosition.y;
        return new Rect(x - texture.width * 0.5f, y - texture.height * 0.5f, texture.width, texture.height);
    }

    public void SetChangeIPCallback(System.Action<Vector3, bool> changeIPCallback)
	{			
	}
    
    public void UpdateMinimap(Vector3 ballPos, Vector3 ipPos, Vector3 holePos)
	{
		// Centers the view three quarters of the way from ball to IP on the ground plane. The
		// second framing point is 0.75 × 1.33333 ≈ 1 of that vector, so roughly the IP. Example:
		// IP 200 ahead gives center 150 ahead, ball distance 150, IP distance 50, size 150 × 1.1 =
		// 165. The hole is not part of the framing.
		Vector3 center = GetDirection(ipPos, ballPos) * 0.75f + ballPos;
		Vector3 cc = center;
		List<Vector3> others = new List<Vector3>();
		others.Add(ballPos);
		others.Add(GetDirection(center, ballPos) * 1.33333f + ballPos);
		float orthoSize = GetOrthographicSize(cc, others);
				
		SetMinimap(ballPos, ipPos, holePos, center, orthoSize);
	}

    //--------------------------
    // Range 모드 일때 불림
    //----------------------------
    public void UpdateMinimap(Vector3 ballPos, Vector3 ipPos, float radius)
	{
		// Centers halfway to the IP and frames a point radius beyond it. Example: IP 100 ahead,
		// radius 20 gives center 50 ahead and destination 120 ahead (70 from center), so the size
		// is 70 × 1.1 = 77.
		Vector3 direction = GetDirection(ipPos, ballPos);
		Vector3 center = direction * 0.5f + ballPos;
		Vector3 cc = center;

        Vector3 _origin = ballPos;
        Vector3 _destination = ballPos + (direction.normalized * (direction.magnitude + radius));

        List<Vector3> others = new List<Vector3>();
        others.Add(_origin);
        others.Add(_destination);

		float orthoSize = GetOrthographicSize(cc, others);

		// The IP is passed as the hole, so the hole pointer and the IP-to-hole line collapse onto
		// the IP.
		SetMinimap(ballPos, ipPos, ipPos, center, orthoSize);
	}

	public void UpdateMinimap(Vector3 ipPos, float radius)
	{
		Vector3 ballPos = Ball.Instance.transform.position;
		// The radius is used directly as the orthographic size, with the camera centered on the IP
		// and the ball taken from Ball.Instance.
		SetMinimap(ballPos, ipPos, ipPos, ipPos, radius);
	}
	
	private void SetMinimap(Vector3 _ballPos, Vector3 _ipPos, Vector3 _holePos, Vector3 _centerPos, float _orthoSize)
	{
		ballPos = _ballPos;
		ipPos = _ipPos;
		holePos = _holePos;
		centerPos = _centerPos;
		orthoSize = _orthoSize;

		// The camera is placed, turned and sized before the overlays update, because
		// GetUIPositionOnWorld projects through the camera's current pose.
		SetCameraPosition(centerPos);
		// Turning toward center minus ball makes the ball-to-IP direction point up on the map.
		SetCameraRotation(centerPos - ballPos);
		SetOrthographicSize(orthoSize);

		UpdatePlayersPosition();
		UpdateIPAndHoleInfo(ipPos, holePos);
		UpdateIPAndHolePosition(ballPos, ipPos, holePos);

		UpdateWindUI();
		UpdateCCInfo();
		UpdateCustomMap();
	}
	
	private Vector3 GetCenterPos(Vector3 ballPos, Vector3 ipPos, List<Vector3> otherPos)
	{
		Vector3 direction = GetDirection(ipPos, ballPos);
		float ipToHoleDistance = direction.magnitude;
		direction.Normalize();
		
		for(int i = 0, iCnt = otherPos.Count; i < iCnt; ++i)
		{
			Vector3 to = GetDirection(otherPos[i], ballPos);
			float dot = Vector3.Dot(to.normalized, direction);
			float otherToDistance = to.magnitude * dot;

			if(dot > 0 && otherToDistance > ipToHoleDistance)
			{
				ipToHoleDistance = otherToDistance;
			}
		}
		return direction * ipToHoleDistance * 0.5f + ballPos;
	}
	
	private void SetCameraPosition(Vector3 center)
	{
		// The camera is orthographic, so the 100-unit height changes only clipping, not scale.
		minimapCamera.transform.position = center + new Vector3(0, 100f, 0f);
	}
	
	private void SetCameraRotation(Vector3 direction)
	{
		direction.y = 0f;
		direction.Normalize();
		
		// Vector3.Angle is unsigned (0 to 180), so the cross product's y sign picks the side.
		// Example: direction (1,0,0) gives angle 90 and cross y = 1, so the yaw stays +90 and +x
		// points up on the map.
		float angle = Vector3.Angle(Vector3.forward, direction);
		if(Vector3.Cross(Vector3.forward, direction).y < 0f)
		{
			angle = -angle;
		}
		// A pitch of 90 looks straight down; the yaw turns the map.
		minimapCamera.transform.eulerAngles = new Vector3(90f, angle, 0f);
	}
	
	private void SetOrthographicSize(float orthoSize)
	{
		minimapCamera.orthographicSize = orthoSize;
	}
	
	private float GetOrthographicSize(Vector3 center, List<Vector3> points, float marginRate = 1f)
	{
		// Starting at -1 means an empty list yields -1.1.
		float max = -1f;
		for(int i = 0, iCnt = points.Count; i < iCnt; ++i)
		{
			float magnitude = (points[i] - center).magnitude;			
			if(max < magnitude)
			{
				max = magnitude;
			}
		}
		// Adds a 10% margin around the farthest point.
		max *= 1.1f;

        return max;
	}
	
	/// <summary>
	/// UI상 미니맵 플레이어 표시기들의 위치를 갱신한다.
	/// </summary>
	protected virtual void UpdatePlayersPosition()
	{
		// Counts the non-current markers shown so far, so each gets a lower depth than the one
		// before.
		int renderIndex = 0;
				
		// Players are numbered from 1 in RoundInfo and PlayerInfo, while playerPointList is
		// 0-based.
		for(int i = 1, iCnt = RoundInfo.Instance.TheNumberOfPlayer; i <= iCnt; ++i)
		{
			int playerIndex = i - 1;
			Vector3 ballPos = PlayerInfo.Instance.GetBallPosition(i);
			Vector2 uiPos = GetUIPositionOnWorld(ballPos);
			Define.PlayerState state = PlayerInfo.Instance.GetState(i);
			
			bool isCurrentPlayer = (RoundInfo.Instance.NowPlayer == i);
			// The current player's marker always shows, even off the map or in another state.
			// Others show only when in Normal state and inside mapRect.
			if(isCurrentPlayer || (state == Define.PlayerState.Normal && IsInMap(uiPos)))
			{
				playerPointList[playerIndex].transform.localPosition = uiPos;
				playerPointList[playerIndex].gameObject.SetActive(true);
				
				// 현재 타고 있는 플레이어를 가장 높은 곳에 .
				if(isCurrentPlayer) {
					playerPointList[playerIndex].depth = playerMaxDepth;
				}
				else{
					renderIndex++;
					// Example: three players, player 2 current and all visible gives depths
					// player1 = 19, player2 = 20, player3 = 18.
					playerPointList[playerIndex].depth = playerMaxDepth - renderIndex;
				}
			}
			else
			{
				playerPointList[playerIndex].gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// IP 정보들을 갱신한다.
	/// </summary>
	protected virtual void UpdateIPAndHoleInfo(Vector3 ipPos, Vector3 holePos)
	{
		// Measured from the ball's live transform, not from the stored ballPos; height is the
		// vertical difference, distance the horizontal one only.
		Vector3 diff = ipPos - Ball.Instance.transform.position;

	    float _ipHeight = diff.y;
        diff.y = 0;
        float _ipDistance = diff.magnitude;
        ipHeight = _ipHeight;
        ipDistance = _ipDistance;
              
      
        float _ipHeightUI = UtilUnit.GetRangeUI(ipHeight);
        // The three-section format signs non-zero values and gives values that round to zero the
        // zero section: 2.345 shows "+2.3", and -0.04 shows "0.0".
        string _ipHeightText1 = string.Format("{0:+0.0;-0.0;0.0}", _ipHeightUI);
        string _ipHeightText2 = string.Concat(string.Format("{0:0.0}", _ipHeightUI), UtilUnit.GetRangeUnit());

        float _ipDistanceUI = UtilUnit.GetRangeUI(ipDistance);
        string _ipDistanceText1 = string.Format("{0:0.0}", _ipDistanceUI);
        string _ipDistanceText2 = string.Concat(string.Format("{0:0.0}", _ipDistanceUI), UtilUnit.GetRangeUnit());


        // In Meter_Yard mode 1 the height goes through GetFeetHeight, and with a putter the
        // distance uses GetFeetInchUI.
        if (UtilUnit.Meter_Yard == 1)
        {
            _ipHeightText1 = string.Format("{0:+0.0;-0.0;0.0}", UtilUnit.GetFeetHeight(_ipHeightUI));
            _ipHeightText2 = string.Concat(string.Format("{0:0.0}", UtilUnit.GetFeetHeight(_ipHeightUI)), UtilUnit.GetHeightUnit());
            if (HWSensor.Instance.nowClubType == Define.ClubTypeZentetix.Putter)
            {
                _ipDistanceText1 = UtilUnit.GetFeetInchUI(_ipDistanceUI, true);
            }
        }

        ipHeightLabel_2.text = ipHeightLabel.text = _ipHeightText1;
        ipHeightLabelUnit_2.text = ipHeightLabelUnit.text = UtilUnit.GetHeightUnit();

        ipDistanceLabel_2.text = ipDistanceLabel.text = _ipDistanceText1;
        ipDistanceLabelUnit_2.text = ipDistanceLabelUnit.text = UtilUnit.GetRangeUnit();

        // Horizontal IP-to-hole distance, kept in world units for UpdateCustomMap and passed raw
        // to Util for the hole label.
        diff = holePos - ipPos;
        diff.y = 0;
        actualIpToHoleDist = diff.magnitude;
        
        Util.SetDistanceString(diff.magnitude, ref holeDistanceLabel);
		Util.SetAttributeString(Ball.Instance.GetFieldType(ipPos), ref ipAttributeLabel);
	}

    /// <summary>
    /// IP와 홀 표시기들의 위치를 갱신한다.
    /// </summary>
    protected virtual void UpdateIPAndHolePosition(Vector3 ballPos, Vector3 ipPos, Vector3 holePos)
	{
		// The ballPos parameter is reused to hold the ball's UI position.
		ballPos = GetUIPositionOnWorld(ballPos);
        Vector3 ipPos2 = GetUIPositionOnWorld(ipPos);
        Vector3 holePos2 = GetUIPositionOnWorld(holePos);

        holePointer.localPosition = holePos2;
		holeInfoBody.localPosition = holePos2;

        // Each line sprite sits at the segment midpoint, has its height set to the length rounded
        // to whole pixels, and is turned so its local up follows the segment. Example: IP (0,0) to
        // hole (30,40) gives midpoint (15,20) and height 50.
        Vector3 direction = holePos2 - ipPos2;
        lineIPToHole.transform.localPosition = direction * 0.5f + ipPos2;
        lineIPToHole.height = Mathf.RoundToInt(direction.magnitude);
        lineIPToHole.transform.localRotation = Quaternion.FromToRotation(Vector3.up, direction.normalized);
        // The IP-to-hole line and hole info are switched on every call; the ball-to-IP line's
        // active state is not touched here.
        lineIPToHole.gameObject.SetActive(true);
        holeInfoBody.gameObject.SetActive(true);
        ipPointer.localPosition = ipPos2;

        // 볼 -> IP 로 연결되는 선.
        Vector3 ipPosLine = ipPos2;
        Vector3 dirLine = ipPosLine - ballPos;
        lineBallToIP.transform.localPosition = dirLine * 0.5f + ballPos;
        lineBallToIP.height = Mathf.RoundToInt(dirLine.magnitude);
        lineBallToIP.transform.localRotation = Quaternion.FromToRotation(Vector3.up, dirLine.normalized);
    }

    private void LateUpdate()
	{
		UpdateMouseInput();
	}
	
	/// <summary>
	/// The labels are always rebuilt from the stored ipHeight and ipDistance. The branches differ
	/// only in whether a putter switches the distance to feet-and-inch in mode 1, which happens
	/// only while the cursor is over the map and reaches terrain.
	/// </summary>
	protected virtual void UpdateMouseInput()
	{
		Vector2 mousePos = GetMousePositionOnUI();

        bool isInMap = IsInMap(mousePos);
		if(isInMap)
		{
			Vector3 worldPos = GetWorldPositionOnMap();
			
			Vector3 onTerrain = worldPos;
			if(Ball.Instance.TryGetPositionOnTerrain(worldPos, ref onTerrain))
			{
                float _ipHeightUI = UtilUnit.GetRangeUI(ipHeight);
                string _ipHeightText1 = string.Format("{0:+0.0;-0.0;0.0}", _ipHeightUI);
                string _ipHeightText2 = string.Concat(string.Format("{0:0.0}", _ipHeightUI), UtilUnit.GetRangeUnit());

                float _ipDistanceUI = UtilUnit.GetRangeUI(ipDistance);
                string _ipDistanceText1 = string.Format("{0:0.0}", _ipDistanceUI);
                string _ipDistanceText2 = string.Concat(string.Format("{0:0.0}", _ipDistanceUI), UtilUnit.GetRangeUnit()); 

                if (UtilUnit.Meter_Yard == 1)
                {
                    _ipHeightText1 = string.Format("{0:+0.0;-0.0;0.0}", UtilUnit.GetFeetHeight(_ipHeightUI));
                    _ipHeightText2 = string.Concat(string.Format("{0:0.0}", UtilUnit.GetFeetHeight(_ipHeightUI)), UtilUnit.GetHeightUnit());
                    if (HWSensor.Instance.nowClubType == Define.ClubTypeZentetix.Putter)
                    {
                        _ipDistanceText1 = UtilUnit.GetFeetInchUI(_ipDistanceUI, true);
                    }
                }

                ipHeightLabel_2.text = ipHeightLabel.text = _ipHeightText1;
                ipHeightLabelUnit_2.text = ipHeightLabelUnit.text = UtilUnit.GetHeightUnit();

                ipDistanceLabel_2.text = ipDistanceLabel.text = _ipDistanceText1;
                ipDistanceLabelUnit_2.text = ipDistanceLabelUnit.text = UtilUnit.GetRangeUnit();
            }
            else{
				// A hover that misses the terrain is treated as outside the map.
				isInMap = false;
			}
		}

		if(isInMap == false)
		{				
            float _ipHeightUI = UtilUnit.GetRangeUI(ipHeight);
            string _ipHeightText1 = string.Format("{0:+0.0;-0.0;0.0}", _ipHeightUI);
            string _ipHeightText2 = string.Concat(string.Format("{0:0.0}", _ipHeightUI), UtilUnit.GetRangeUnit());

            float _ipDistanceUI = UtilUnit.GetRangeUI(ipDistance);
            string _ipDistanceText1 = string.Format("{0:0.0}", _ipDistanceUI);
            string _ipDistanceText2 = string.Concat(string.Format("{0:0.0}", _ipDistanceUI), UtilUnit.GetRangeUnit()); 

            if (UtilUnit.Meter_Yard == 1)
            {
                _ipHeightText1 = string.Format("{0:+0.0;-0.0;0.0}", UtilUnit.GetFeetHeight(_ipHeightUI));
                _ipHeightText2 = string.Concat(string.Format("{0:0.0}", UtilUnit.GetFeetHeight(_ipHeightUI)), UtilUnit.GetHeightUnit());
            }

            ipHeightLabel_2.text = ipHeightLabel.text = _ipHeightText1;
            ipHeightLabelUnit_2.text = ipHeightLabelUnit.text = UtilUnit.GetHeightUnit();

            ipDistanceLabel_2.text = ipDistanceLabel.text = _ipDistanceText1;
            ipDistanceLabelUnit_2.text = ipDistanceLabelUnit.text = UtilUnit.GetRangeUnit();
        }
	}
	
	private bool IsInMap(Vector3 uiPos)
	{
		// Bounds are inclusive on all four edges.
		if (uiPos.x >= mapRect.xMin && uiPos.x <= mapRect.xMax &&
            uiPos.y >= mapRect.yMin && uiPos.y <= mapRect.yMax)
      	{
			return true;
		}
	
		return false;
	}
	
	private Vector2 GetMousePositionOnUI()
	{
		Vector2 mousePos = Util.GetMousePositionOnGUI(GUIManager.Instance.GetRealScreenSize());

		return mousePos;
	}
	
	private Vector3 GetWorldPositionOnMap()
	{
		Vector2 mousePos = Util.GetMousePositionOnGUI(GUIManager.Instance.GetRealScreenSize());
		// center minus half the size is the rect's min corner, so the mouse becomes a pixel offset
		// from the texture's lower-left, matching the camera's pixel grid. With z = 0 the result
		// lies in the camera's own plane, and only x and z are useful.
		mousePos.x -= mapRect.center.x - mapRect.width * 0.5f;
		mousePos.y -= mapRect.center.y - mapRect.height * 0.5f;
		return minimapCamera.ScreenToWorldPoint(mousePos);
	}

    protected Vector2 GetUIPositionOnWorld(Vector3 worldPos)
    {
        // Camera pixels start at the texture's lower-left, so half the rect size is subtracted to
        // center them. The texture offset is then added. Example: a 200x150 map with the pixel
        // (100,75) maps to the texture's local position.
        Vector2 posOnMap = minimapCamera.WorldToScreenPoint(worldPos);
        posOnMap.x -= mapRect.width * 0.5f;
        posOnMap.y -= mapRect.height * 0.5f;
        posOnMap.x += texture.transform.localPosition.x;
        posOnMap.y += texture.transform.localPosition.y;

        return posOnMap;
    }

    private Vector2 ConvertUIPostion(Vector2 uiPos)
	{
		uiPos.x -= transform.localPosition.x;
		uiPos.y -= transform.localPosition.y;
		
		return uiPos;
	}
	
	private Vector2 ConvertMapPosition(Vector3 uiPos)
	{
		uiPos.x -= mapRect.center.x;
		uiPos.y -= mapRect.center.y;
		return uiPos;
	}
	
	/// <summary>
    /// 바람 정보 표시기들을 갱신한다.
    /// </summary>
	protected virtual void UpdateWindUI()
	{
        // 바람 없을 때
        if (Singleton<WindController>.Instance == null ||
            Singleton<WindController>.Instance.GetWind(RoundInfo.Instance.CurrentHole).magnitude <= 0f)
        {
            // Applies when there is no WindController or the current hole's wind magnitude is
            // zero.
            windArrow.gameObject.SetActive(false);
            windLabel.text = TextLoader.Get(20056);
            return;
        }

		Vector3 wind = Singleton<WindController>.Instance.GetWind(RoundInfo.Instance.CurrentHole);
		windArrow.gameObject.SetActive(true);
		windLabel.text = string.Format(TextLoader.Get(20055), wind.magnitude.ToString("F1"));
		// In the top-down view the camera's up vector lies flat and points up the map. The
		// unsigned angle is signed by the cross product's y, and rotating about -Z turns positive
		// angles clockwise on screen.
		float windAngle = Vector3.Angle(minimapCamera.transform.up, wind);		
		Vector3 up = minimapCamera.transform.up;
		
		if(Vector3.Cross(up.normalized, wind.normalized).y < 0f)
		{
			windAngle = -windAngle;
		}
		windArrow.localRotation = Quaternion.AngleAxis(windAngle, -Vector3.forward);
	}
	
	/// <summary>
	/// 궤적을 미니맵에서 표시하기 좋게 변환한다.
	/// </summary>
	public  void ConvertMinimapTrajectory(List<Vector3> traj, out List<Vector3> list)
	{
		// Keeps the first point, then each point more than 10% of the orthographic size from the
		// last kept one, then always the last point. Example: size 100 keeps points spaced over 10
		// units. An empty list throws on traj[0]; a one-point list comes back with that point
		// twice.
		float visualRange = GetTrajectoryPointDistance();
		list = new List<Vector3>();
		
		Vector3 prevPoint = traj[0];
		list.Add(prevPoint);
		int pointCount = traj.Count;
		for(int i = 0; i < pointCount - 1; ++i)
		{
			float distance = (traj[i] - prevPoint).magnitude;
			if(distance > visualRange)
			{
				prevPoint = traj[i];
				list.Add(prevPoint);
			}
		}
		list.Add(traj[pointCount - 1]);
	}
	
	private float GetTrajectoryPointDistance()
	{
		// Point spacing scales with zoom, so a wider view keeps fewer points.
		return minimapCamera.orthographicSize * 0.1f;
	}
	
	private Vector3 GetDirection(Vector3 target, Vector3 stand)
	{
		Vector3 direction = target - stand;
		// Zeroing y keeps every direction on the ground plane.
		direction.y = 0f;
		return direction;
	}
	
	protected virtual void UpdateCCInfo()
	{
        // A course whose CCName matches this fixed string shows a fixed title and blank hole and
        // par labels.
        if (RoundInfo.Instance.CCName.Equals("Wingedfoot"))
        {
            fieldNameLabel.text = "Target Practice";
            holeLabel.text = "";
            parLabel.text = "";
            return;
        }

        fieldNameLabel.text = TermModel.GetTermFromKey(RoundInfo.Instance.CCName);
        holeLabel.text = RoundInfo.Instance.CurrentHole.ToString() + "H";
        // holeData is indexed by the current hole number.
        parLabel.text = "Par" + CCInfo.Instance.holeData[RoundInfo.Instance.CurrentHole].Par.ToString();
   }

    protected virtual void UpdateCustomMap()
    {
        // Runs after UpdateIPAndHoleInfo in SetMinimap, so the IP height labels and
        // actualIpToHoleDist it reads are already current.
        int nowPlayer = RoundInfo.Instance.NowPlayer;
        // 거리
        float dbRemainDistance = PlayerInfo.Instance.GetRemainDistance(nowPlayer);
        int shotCnt = PlayerInfo.Instance.GetTheNumberOfShot(nowPlayer);

        float _uiRemainDistance = UtilUnit.GetRangeUI(dbRemainDistance);
        // Rounded to whole units, for example 152.6 shows "153" followed by the unit.
        string _dbRemainDistance = string.Format("{0:0}", _uiRemainDistance) + " " + UtilUnit.GetRangeUnit();

        if (shotCnt == 0) {
            if (RoundInfo.Instance.CCName.Equals("Wingedfoot")) {
                parLabel.text = _dbRemainDistance;
                // On that fixed-name course the first-shot label shows the IP height text and the
                // par label shows the remaining distance, on any shot.
                lblDistanceTShot2Hole_FirstShot.text = ipHeightLabel_2.text + ipHeightLabelUnit.text;
            }
            else {
			    lblDistanceTShot2Hole_FirstShot.text = _dbRemainDistance;
            }
        }
		else if (RoundInfo.Instance.CCName.Equals("Wingedfoot")) {
            parLabel.text = _dbRemainDistance;
            lblDistanceTShot2Hole_FirstShot.text = ipHeightLabel_2.text + ipHeightLabelUnit.text;
		}
        else {
            // After the first shot on other courses it shows the tee-to-hole distance instead.
            lblDistanceTShot2Hole_FirstShot.text = EnvironInfo.Instance.GetConvertedDistanceStr2(PlayerInfo.Instance.GetTee2HoleDistance(RoundInfo.Instance.NowPlayer));
        }

        float _lblActualDist = UtilUnit.GetRangeUI(actualIpToHoleDist);

        // Under one display unit the to-pin group hides and the not-pin group shows. Example: 0.8
        // → not-pin, 12.34 → "12.3".
        if (_lblActualDist < 1f)
        {
            objToPin.SetActive(false);
            objNotPin.SetActive(true);
        }
        else
        {
            string _active = string.Format("{0:0.0}", _lblActualDist);
            lblDistanceIP2Hole.text = _active;
            lblDistanceIP2HoleUnit.text = UtilUnit.GetRangeUnit();

            objToPin.SetActive(true);
            objNotPin.SetActive(false);
        }

        string shotType = "";
        // GreenAttack mode always uses slot 4. Otherwise a tee shot uses slot 5 and any other shot
        // the ball's current ground type, with fixed percentage suffixes for the rough and bunker
        // slots; an unlisted type falls back to slot 11.
        switch (NewUIModeSelect.I.mode)
        {
            case NewUIModeSelect.MODE.GreenAttack:
                shotType = arr_str_minimap[4];
                break;
            default:
                if (Stroke.instance.IsTeeShot())
                {
                    shotType = arr_str_minimap[5];
                }
                else
                {
                    switch (Ball.Instance.GetNowFieldType())
                    {
                        case Define.GroundAttributes.green:
                            shotType = arr_str_minimap[6];
                            break;
                        case Define.GroundAttributes.fairway:
                            shotType = arr_str_minimap[4];
                            break;
                        case Define.GroundAttributes.teeground:
                            shotType = arr_str_minimap[5];
                            break;
                        case Define.GroundAttributes.lightrough:
                            shotType = arr_str_minimap[7] + " (-10%)";
                            break;
                        case Define.GroundAttributes.heavyrough:
                            shotType = arr_str_minimap[8] + " (-15%)";
                            break;
                        case Define.GroundAttributes.bunker:
                            shotType = arr_str_minimap[9] + " (-20%)";
                            break;
                        case Define.GroundAttributes.waterhazard:
                            shotType = arr_str_minimap[10];
                            break;
                        case Define.GroundAttributes.apron:
                            shotType = "Apron";
                            break;
                        default:
                            shotType = arr_str_minimap[11] + " (-10%)";
                            break;
                    }
                }
                break;
        }
        lblGroundType.text = shotType;
    }

    /// <summary>
    /// Defaults used until Awake fills in TermModel terms; the slot order must match the indexes
    /// used above.
    /// </summary>
    private string[] arr_str_minimap = new string[] { "거리", "높이", "핀까지", "다음 거리", "페어웨이", "티그라운드",
        "그린", "라이트 러프", "해비 러프", "벙커", "워터해저드", "러프"};
}

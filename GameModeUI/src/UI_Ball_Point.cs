/*
 * Places a ball marker at the ball's 2D UI position, or at a fixed spot when pro mode is on. It
 * shows an O image when the sensor reports shot-ready and an X image otherwise, with putting
 * variants in putting mode. Update polls VSEBLEManager.I.bIsShotReady and refreshes only when the
 * value changes. SetPosition ends by refreshing the images in both branches.
 */
using UnityEngine;

public class UI_Ball_Point : IGUI {

	public static UI_Ball_Point i;

	[SerializeField]
	private Transform target;

	[SerializeField]
	private GameObject waitImage;
	[SerializeField]
	private GameObject readyImage;


	[SerializeField]
	private GameObject xImage;
	[SerializeField]
	private GameObject oImage;
	[SerializeField]
	private GameObject xImagePutting;
	[SerializeField]
	private GameObject oImagePutting;

	/// <summary>
	/// Last state applied to the images: true shows O, false shows X.
	/// </summary>
	bool bReady = false;
	/// <summary>
	/// Last shot-ready value seen, so Update refreshes only when it changes.
	/// </summary>
	bool bIsShotReay = false;

	void Start()
	{
		i = this;
		if (waitImage != null)
		{
			waitImage.SetActive(false);
		}
		if (readyImage != null)
		{
			readyImage.SetActive(false);
		}

	}

	private void OnEnable() {
		
		SetPosition (Ball.Instance.transform.position, ProjectUI_RenderTexture.sideMoveLength);

		// Reseeds the cached value on enable, so a change made while disabled is shown at once.
		bIsShotReay = VSEBLEManager.I.bIsShotReady;
		UpdateUI( bIsShotReay );
	}

	private void OnDisable() {
	}

	public void UpdateUI(bool bConnectedCensor) {
		if (bConnectedCensor)
			SetReadyImage();
		else
			SetWaitImage();
	}

	private void Update()
	{
		if (bIsShotReay != VSEBLEManager.I.bIsShotReady)
		{
			bIsShotReay = VSEBLEManager.I.bIsShotReady;
			UpdateUI(bIsShotReay);
		}
	}

	private void SetPosition (Vector3 ballPos, float sideMoveLength = 0) {

		if (VSE_Setting.i.GetProModeOn())
		{
			// Pro mode ignores the ball and uses a fixed local position.
			Vector3 tmp = new Vector3(137, 17, 0);
			target.localPosition = tmp;
		}
		else
		{
			Vector2 screenSize = GUIManager.Instance.GetRealScreenSize();
			Vector2 projectorSize = GUIManager.Instance.GetProjectorSize();
			// Scales the side shift from projector to screen units, then widens the width by twice
			// its magnitude.
			sideMoveLength *= screenSize.x / projectorSize.x;
			screenSize.x = screenSize.x + Mathf.Abs(2f * sideMoveLength);
			Vector3 tmp = Util.GetPositionTo2DUI(ballPos, screenSize, sideMoveLength);
			target.localPosition = tmp;
		}

		SetOX();
	}

	public void UpdatePos() {
		SetPosition(Ball.Instance.transform.position, ProjectUI_RenderTexture.sideMoveLength);
	}

	private void SetOX()
	{
		// When all four references are set, exactly one image ends up active; null references are
		// skipped.
		if (bReady)
		{
			if (null != xImage) xImage.SetActive(false);
			if (null != xImagePutting) xImagePutting.SetActive(false);
			if (NewUIModeSelect.I.mode == NewUIModeSelect.MODE.Putting)
			{
				if (null != oImage) oImage.SetActive(false);
				if (null != oImagePutting) oImagePutting.SetActive(true);
			}
			else
			{
				if (null != oImage) oImage.SetActive(true);
				if (null != oImagePutting) oImagePutting.SetActive(false);
			}
		}
		else
		{
			if (null != oImage) oImage.SetActive(false);
			if (null != oImagePutting) oImagePutting.SetActive(false);
			if (NewUIModeSelect.I.mode == NewUIModeSelect.MODE.Putting)
			{
				if (null != xImage) xImage.SetActive(false);
				if (null != xImagePutting) xImagePutting.SetActive(true);
			}
			else
			{
				if (null != xImage) xImage.SetActive(true);
				if (null != xImagePutting) xImagePutting.SetActive(false);
			}
		}
	}

	public void SetWaitImage()
	{
		bReady = false;
		SetOX();
	}

	public void SetReadyImage()
	{
		bReady = true;
		SetOX();
	}
}

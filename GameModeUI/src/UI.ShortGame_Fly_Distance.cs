/// <summary>
/// Shows the ball's total travelled distance, converted for display, on enable and every frame
/// while a ball exists.
/// </summary>
public class UI_ShortGame_Fly_Distance : IGUI
{
	[UnityEngine.SerializeField]
	private UILabel shotDistanceLabel;

	private void OnEnable()
	{
		if(Ball.Instance == null)
		{
			return;
		}
		UpdateUI();
	}

	private void Update()
	{
		if(Ball.Instance == null)
		{
			return;
		}
		UpdateUI();
	}

	private void UpdateUI()
	{
		shotDistanceLabel.text = EnvironInfo.Instance.GetConvertedDistanceStr(Ball.Instance.TotalDistance);
	}

}

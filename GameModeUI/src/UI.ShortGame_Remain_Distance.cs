/*
 * Shows the ball's remaining distance to the cup, growing and warming the label's colour as the
 * ball approaches. When the ball holes in, it plays the hole-in animation once. OnEnable records
 * the distance at that moment as the reference that progress is measured from.
 */
using UnityEngine;

public class UI_ShortGame_Remain_Distance : IGUI
{
	[SerializeField]
	private UILabel remainDistanceLabel;

	[SerializeField]
	private AnimationCurve rateCurve;

	[SerializeField]
	private GameObject holeInEffect;

	[SerializeField]
	private GameObject animSideEffect;

	[SerializeField]
	private Animation holeInAnim;

	[SerializeField]
	private Transform scaleTarget;

	private const float minScale = 0.7f;

	private const float maxScale = 1.2f;

	private float maxDistance;

	private float invMaxDistance;

	private float invCloseDistance;

	private bool bHoleInEffect;

	private const float closeDistance = 5f;

	private void OnEnable()
	{
		if(Ball.Instance == null)
		{
			return;
		}
		maxDistance = Ball.Instance.DistanceToHoleCup;
		invMaxDistance = 1f / maxDistance;
		// 0.2 equals 1 / closeDistance, so b rises from 0 at 5 units to 1 at the cup.
		invCloseDistance = 0.2f;
		bHoleInEffect = false;

		remainDistanceLabel.gameObject.SetActive(true);
		holeInEffect.SetActive(false);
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

	private void OnDisable()
	{
		if (holeInAnim.isPlaying)
		{
			holeInAnim.Stop();
		}
		holeInEffect.SetActive(false);
		// Clears the tint that UpdateUI left on the label.
		remainDistanceLabel.color = Color.white;
	}

	private void UpdateUI()
	{
		if (Ball.Instance.IsHoleIn())
		{
			if (!bHoleInEffect)
			{
				// The flag limits the effect to one start per enable; OnEnable resets it.
				bHoleInEffect = true;
				holeInEffect.SetActive(true);
				animSideEffect.SetActive(false);
				holeInAnim.Play();
			}
		}
		else
		{
			// a is the fraction of the starting distance already covered; a start of 20 and a
			// current 5 give 0.75.
			var a = (maxDistance - Ball.Instance.DistanceToHoleCup) * invMaxDistance;
			var b = Mathf.Max(closeDistance - Ball.Instance.DistanceToHoleCup, 0f) * invCloseDistance;
			// Starts beyond 5 units weigh progress 0.7 and closeness 0.3, so a = 0.75 and b = 0
			// give 0.525. Shorter starts swap these weights.
			var rate = maxDistance > closeDistance ? a * minScale + b * 0.3f : a * 0.3f + b * minScale;
			var scale = GetSize(rate);
			Color fontColor = GetFontColor(rate);
			
			scaleTarget.localScale = new Vector3(scale, scale, 1f);
			remainDistanceLabel.color = fontColor;
			remainDistanceLabel.text = EnvironInfo.Instance.GetConvertedDistanceStr(Ball.Instance.DistanceToHoleCup);
		}
	}

	/// <summary>
	/// Re-shows the side effect that is hidden when the hole-in animation starts.
	/// </summary>
	public void SetActiveAnimEffect()
	{
		animSideEffect.SetActive(true);
	}

	private float GetSize(float rate)
	{
		return Mathf.Lerp(minScale, maxScale, rateCurve.Evaluate(rate));
	}

	private Color GetFontColor(float rate)
	{
		// Curve output from 0 to 0.5 fades white to yellow, and from 0.5 to 1 fades yellow to red.
		// For example, 0.75 lands halfway between yellow and red.
		var rateRange = rateCurve.Evaluate(rate);
		if (rateRange < 0.5f)
		{
			rateRange *= 2;
			return Color.Lerp(Color.white, Color.yellow, rateRange);
		}
		else
		{
			rateRange = (rateRange - 0.5f) * 2;
			return Color.Lerp(Color.yellow, Color.red, rateRange);
		}
	}
}

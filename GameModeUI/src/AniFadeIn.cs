/*
 * Fades every NGUI texture, sprite, label and button under this object from transparent to opaque,
 * then removes itself. Start caches the child widgets and sets their alpha to 0. Each Update then
 * raises alpha by Speed/255, so the fade length is counted in frames, not seconds. SetValue
 * changes Speed at any point before the fade completes, because Update reads it on every frame.
 */
using UnityEngine;

public class AniFadeIn : MonoBehaviour
{
	/// <summary>
	/// This is the alpha step per frame in 0–255 units. At 12 the fade takes 22 frames.
	/// </summary>
	private float Speed = 12f;

	private UITexture[] texList;

	private UISprite[] sprList;

	private UILabel[] lbList;

	private UIButton[] btnList;

	private bool isFadeIn;

	private int count;

	private void Start()
	{
		// Children are gathered once, so widgets added after Start are not faded.
		texList = base.gameObject.GetComponentsInChildren<UITexture>();
		sprList = base.gameObject.GetComponentsInChildren<UISprite>();
		lbList = base.gameObject.GetComponentsInChildren<UILabel>();
		btnList = base.gameObject.GetComponentsInChildren<UIButton>();
		for (int i = 0; i < texList.Length; i++)
		{
			texList[i].color = new Color(texList[i].color.r, texList[i].color.g, texList[i].color.b, 0f);
		}
		for (int j = 0; j < sprList.Length; j++)
		{
			sprList[j].color = new Color(sprList[j].color.r, sprList[j].color.g, sprList[j].color.b, 0f);
		}
		for (int k = 0; k < lbList.Length; k++)
		{
			lbList[k].color = new Color(lbList[k].color.r, lbList[k].color.g, lbList[k].color.b, 0f);
		}
		for (int l = 0; l < btnList.Length; l++)
		{
			// Buttons are faded through defaultColor rather than a widget colour.
			btnList[l].defaultColor = new Color(btnList[l].defaultColor.r, btnList[l].defaultColor.g, btnList[l].defaultColor.b, 0f);
		}
		isFadeIn = true;
	}

	private void Update()
	{
		if (!isFadeIn)
		{
			return;
		}
		count++;
		// Example with Speed 12: frame 21 gives 252/255 ≈ 0.99. Frame 22 gives 264/255, which is
		// clamped to 1 below.
		float num = (float)count * Speed / 255f;
		if (num > 1f)
		{
			num = 1f;
		}
		for (int i = 0; i < texList.Length; i++)
		{
			texList[i].color = new Color(texList[i].color.r, texList[i].color.g, texList[i].color.b, num);
		}
		for (int j = 0; j < sprList.Length; j++)
		{
			sprList[j].color = new Color(sprList[j].color.r, sprList[j].color.g, sprList[j].color.b, num);
		}
		for (int k = 0; k < lbList.Length; k++)
		{
			lbList[k].color = new Color(lbList[k].color.r, lbList[k].color.g, lbList[k].color.b, num);
		}
		for (int l = 0; l < btnList.Length; l++)
		{
			btnList[l].defaultColor = new Color(btnList[l].defaultColor.r, btnList[l].defaultColor.g, btnList[l].defaultColor.b, num);
		}
		// The clamp lets this exact comparison reach 1. The component is then destroyed and the
		// widgets stay fully opaque.
		if (num == 1f)
		{
			isFadeIn = false;
			Object.Destroy(GetComponent<AniFadeIn>());
		}
	}

	public void SetValue(float speed)
	{
		Speed = speed;
	}

	private void ResetAlpha()
	{
		float a = 1f;
		for (int i = 0; i < texList.Length; i++)
		{
			texList[i].color = new Color(texList[i].color.r, texList[i].color.g, texList[i].color.b, a);
		}
		for (int j = 0; j < sprList.Length; j++)
		{
			sprList[j].color = new Color(sprList[j].color.r, sprList[j].color.g, sprList[j].color.b, a);
		}
		for (int k = 0; k < lbList.Length; k++)
		{
			lbList[k].color = new Color(lbList[k].color.r, lbList[k].color.g, lbList[k].color.b, a);
		}
	}
}

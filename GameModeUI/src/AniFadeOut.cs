/*
 * Fades every NGUI texture, sprite, label and button under this object from opaque to transparent,
 * then runs a chosen end action. Start caches the widgets and forces their alpha to 1. Each Update
 * lowers alpha by Speed/255 until it reaches 0. The SetValue overloads set Speed and the end
 * action. They must be called before alpha reaches 0 to have any effect.
 */
using UnityEngine;

public class AniFadeOut : MonoBehaviour
{
	private float Speed = 12f;

	private UITexture[] texList;

	private UISprite[] sprList;

	private UILabel[] lbList;

	private UIButton[] btnList;

	private bool isFadeOut;

	private int count;

	/// <summary>
	/// Chooses what happens when alpha reaches 0: remove this component, disable the object, or
	/// destroy the whole object.
	/// </summary>
	private ActionAfterFadeOut endAction;

	private void Start()
	{
		texList = base.gameObject.GetComponentsInChildren<UITexture>();
		sprList = base.gameObject.GetComponentsInChildren<UISprite>();
		lbList = base.gameObject.GetComponentsInChildren<UILabel>();
		btnList = base.gameObject.GetComponentsInChildren<UIButton>();
		for (int i = 0; i < texList.Length; i++)
		{
			texList[i].color = new Color(texList[i].color.r, texList[i].color.g, texList[i].color.b, 1f);
		}
		for (int j = 0; j < sprList.Length; j++)
		{
			sprList[j].color = new Color(sprList[j].color.r, sprList[j].color.g, sprList[j].color.b, 1f);
		}
		for (int k = 0; k < lbList.Length; k++)
		{
			lbList[k].color = new Color(lbList[k].color.r, lbList[k].color.g, lbList[k].color.b, 1f);
		}
		for (int l = 0; l < btnList.Length; l++)
		{
			btnList[l].defaultColor = new Color(btnList[l].defaultColor.r, btnList[l].defaultColor.g, btnList[l].defaultColor.b, 1f);
		}
		isFadeOut = true;
	}

	private void Update()
	{
		if (!isFadeOut)
		{
			return;
		}
		count++;
		// Example with Speed 12: frame 21 gives 3/255. Frame 22 gives -9/255, which is clamped to
		// 0 below.
		float num = (255f - (float)count * Speed) / 255f;
		if (num < 0f)
		{
			num = 0f;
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
		if (num != 0f)
		{
			return;
		}
		isFadeOut = false;
		// If endAction matches none of the three values, the component stays attached. Because
		// isFadeOut is now false, later Updates return at once.
		if (endAction == ActionAfterFadeOut.REMOVE_COMPONENT)
		{
			Object.Destroy(GetComponent<AniFadeOut>());
		}
		else if (endAction == ActionAfterFadeOut.DISABLE_OBJECT)
		{
			Object.Destroy(GetComponent<AniFadeOut>());
			// Destroy is deferred to the end of the frame, while deactivation takes effect at
			// once.
			base.gameObject.SetActive(value: false);
		}
		else if (endAction == ActionAfterFadeOut.REMOVE_OBJECT)
		{
			Object.Destroy(base.gameObject);
		}
	}

	public void SetValue(float speed)
	{
		Speed = speed;
	}

	public void SetValue(ActionAfterFadeOut end_action)
	{
		endAction = end_action;
	}

	public void SetValue(float speed, ActionAfterFadeOut end_action)
	{
		Speed = speed;
		endAction = end_action;
	}
}

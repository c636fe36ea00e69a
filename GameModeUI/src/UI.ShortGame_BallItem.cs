/*
 * Places a ball marker on the UI over a world position. Off-screen positions are pulled onto a
 * border inset 50 units from each screen edge. The marker's info box goes to one of six slots
 * around it. A static list of already-placed marker positions lets later markers choose different
 * slots when they sit close to earlier ones. InitData creates that list, so it must run before the
 * first SetBall.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_ShortGame_BallItem : MonoBehaviour
{
	[SerializeField]
	private UISprite ballImage;

	[SerializeField]
	private UILabel nameLable;

	[SerializeField]
	private UILabel distanceLable;

	[SerializeField]
	private Transform stateTrans;

	private const float blankSize = 50f;

	private static List<Vector3> infoPosList;

	public static void InitData()
	{
		infoPosList = new List<Vector3>();
	}
	public void SetBall(Vector3 targetPos)
	{
		Vector3 position = Camera.main.WorldToViewportPoint(targetPos);
		Vector2 screenSize = GUIManager.Instance.GetScreenSize();
		// Shifts the 0..1 viewport range to centre-origin UI units; for example, x 0.75 on a
		// 1920-wide screen gives 480.
		Vector3 nPos = new Vector3((position.x - 0.5f) * screenSize.x, (position.y - 0.5f) * screenSize.y, 0f);
		nPos = ConvertPosition(nPos);
		base.transform.localPosition = nPos;

		stateTrans.localPosition = GetStatePos(nPos);
		// The position is recorded after the slot is chosen, so a marker never counts itself.
		infoPosList.Add(nPos);
	}

	private Vector3 GetStatePos(Vector3 nPos)
	{
		int count = 0;
		// Markers in the upper half start at slot 0, with the box below; markers in the lower half
		// start at slot 3, with the box above.
		if(nPos.y > 0)
		{
			count = 0;
		}
		else
		{
			count = 3;
		}

		for(int i = 0; i < infoPosList.Count; ++i)
		{
			// Each earlier marker within 20 units moves this box one slot on, and count wraps to 0
			// on reaching 6. Example: a lower-half marker with three close neighbours goes 3, 4,
			// 5, 6 and wraps to 0.
			if(Vector3.Distance(infoPosList[i], nPos) < 20)
			{
				++count;
			}

			if(count >= 6)
			{
				count = 0;
			}
		}

		switch (count)
		{
			case 0:
				return new Vector3(0f, -78f, 0f);
			case 1:
				return new Vector3(-183f, -42f, 0f);
			case 2:
				return new Vector3(183f, -42f, 0f);
			case 3:
				return new Vector3(0f, 78f, 0f);
			case 4:
				return new Vector3(-183f, 42f, 0f);
			case 5:
			default:
				return new Vector3(183f, 42f, 0f);
		}
	}

	public void SetBallColor(Color color)
	{
		ballImage.color = color;
	}

	public void SetName(string name)
	{
		nameLable.text = name;
	}

	public void SetDistance(string distance)
	{
		distanceLable.text = distance;
	}

	/// <summary>
	/// Points inside the inset rectangle are returned unchanged. Other points are moved along the
	/// ray from the centre to where that ray crosses the rectangle's edge.
	/// </summary>
	private Vector3 ConvertPosition(Vector3 pos)
	{
		Vector2 screenHalf = GUIManager.Instance.GetScreenSize() * 0.5f;
		screenHalf.x -= blankSize;
		screenHalf.y -= blankSize;
		if (pos.x >= -screenHalf.x && pos.x <= screenHalf.x && pos.y >= -screenHalf.y && pos.y <= screenHalf.y)
		{
			return pos;
		}

		// Comparing slopes picks the edge: a slope steeper than the rectangle's diagonal meets the
		// top or bottom, otherwise a side. Example: a 1920x1080 screen gives a half-size of
		// 910x490, and the point (1000, 1000) has slope 1 > 0.54, so it becomes (490, 490).
		float posRate = pos.y / pos.x;
		float halfRate = screenHalf.y / screenHalf.x;

		int caseIdx = 0;
		if (pos.x >= 0f && pos.y >= 0f)
		{
			if (posRate > halfRate)
			{
				caseIdx = 1;
			}
			else
			{
				caseIdx = 2;
			}
		}
		else if (pos.x >= 0f && pos.y <= 0f)
		{
			if (posRate > -halfRate)
			{
				caseIdx = 3;
			}
			else
			{
				caseIdx = 4;
			}
		}
		else if (pos.x <= 0f && pos.y <= 0f)
		{
			if (posRate > halfRate)
			{
				caseIdx = 5;
			}
			else
			{
				caseIdx = 6;
			}
		}
		else
		{
			if (posRate > -halfRate)
			{
				caseIdx = 7;
			}
			else
			{
				caseIdx = 8;
			}
		}

		Vector3 convPos = pos;

		// Cases 1 and 8 meet the top edge, 2 and 3 the right, 4 and 5 the bottom, and 6 and 7 the
		// left.
		if (caseIdx == 1 || caseIdx == 8)
		{
			convPos = new Vector3(pos.x * screenHalf.y / pos.y, screenHalf.y, 0f);
		}
		else if (caseIdx == 2 || caseIdx == 3)
		{
			convPos = new Vector3(screenHalf.x, pos.y * screenHalf.x / pos.x, 0f);
		}
		else if (caseIdx == 4 || caseIdx == 5)
		{
			convPos = new Vector3(pos.x * -screenHalf.y / pos.y, -screenHalf.y, 0f);
		}
		else
		{
			convPos = new Vector3(-screenHalf.x, pos.y * -screenHalf.x / pos.x, 0f);
		}
		return convPos;
	}
}

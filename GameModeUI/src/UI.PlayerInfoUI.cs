/*
 * Base for player-list panels. It stacks one row per player downward from the origin, giving the
 * current player's row a taller slot, and hides the unused rows. Each active row is then asked to
 * fill itself using its 1-based player index.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class PlayerInfoUI : IGUI
{
	[SerializeField]
	protected List<Item_PlayerInfo> playerUI;

	private const float unselectedHeight = 78f;

	private const float selectedHeight = 90f;

    public void UpdateUI()
    {
		Vector3 localPosition = Vector3.zero;
		for (int i = 0, nMax = playerUI.Count; i < nMax; ++i)
		{
			if (i < RoundInfo.Instance.TheNumberOfPlayer)
			{
                playerUI[i].gameObject.SetActive(true);
				// Each row is placed before the offset advances, so the first row sits at zero.
				playerUI[i].transform.localPosition = localPosition;

				// Example: with player 2 current, rows sit at y 0, -78 and -168.
				float hegiht = (i + 1) == RoundInfo.Instance.NowPlayer ? selectedHeight : unselectedHeight;
				localPosition -= new Vector3(0f, hegiht, 0f);
				playerUI[i].UpdateUI(i + 1);
			}
			else
			{
                playerUI[i].gameObject.SetActive(false);
			}
		}
    }

    private void OnDestroy()
    {
        for (int i = 0, nMax = playerUI.Count; i < nMax; ++i)
        {
            playerUI[i].gameObject.SetActive(false);
        }

        // Deactivates the rows and empties the list, so a later UpdateUI loops over nothing.
        playerUI.Clear();
    }
}

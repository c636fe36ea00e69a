/*
 * Player row that shows itself with the given name on SetData and hides its whole object on Hide.
 */
using UnityEngine;
using static Define;

public class UI_CCPlayerItem : MonoBehaviour
{
    [SerializeField]
    UILabel playerNameLabel = null;

    public void SetData(string playerName, string playerPicture)
    {
        gameObject.SetActive(true);
        playerNameLabel.text = playerName;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

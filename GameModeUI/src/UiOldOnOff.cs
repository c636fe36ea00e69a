/*
 * Keeps a static handle to itself so other code can show or hide goOnOff, which starts hidden.
 */
using UnityEngine;

public class UiOldOnOff : MonoBehaviour
{
    public static UiOldOnOff i;

    public GameObject goOnOff;

    void Awake()
    {
        i = this;
    }

    void Start()
    {
        goOnOff.SetActive(false);
    }

    public void SetActive(bool active)
    {
        goOnOff.SetActive(active);

    }
}

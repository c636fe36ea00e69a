/*
 * Registers a loading overlay with NewUIManager as it wakes and hides it at once; its enable and
 * disable callbacks then drive NewUIManager's bIsLoading flag, and a lazy singleton finds or
 * creates the component.
 */
using UnityEngine;
using static Define;

// 로딩 UI
public class NewUILoading : MonoBehaviour
{
    protected static NewUILoading instance;

    // singleton
    public static NewUILoading I
    {
        get
        {
            return GetInstance();
        }
    }

    protected static NewUILoading GetInstance()
    {
        if (instance == null)
        {
            // Without the includeInactive flag, an overlay already hidden by Awake is not found
            // here, so a new, empty one is created instead.
            instance = FindObjectOfType(typeof(NewUILoading)) as NewUILoading;

            if (instance == null)
            {
                instance = new GameObject(typeof(NewUILoading).Name).AddComponent<NewUILoading>();
            }
        }

        return instance;
    }

    private void Awake()
    {
        NewUIManager.I.ui = NewUIManager.eUI.Loading;
        NewUIManager.I.AddUIDic(NewUIManager.eUI.Loading, this.gameObject);
        NewUIManager.I.UISetActive(NewUIManager.eUI.Loading, false);
    }

    private void OnEnable()
    {
        // bIsLoading follows this overlay's active state, so it is true exactly while the overlay
        // is enabled.
        NewUIManager.I.bIsLoading = true;
    }

    private void OnDisable()
    {
        NewUIManager.I.bIsLoading = false;
    }
}

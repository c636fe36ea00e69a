/*
 * Full-screen input blocker that switches itself off by timeout. SetActive(true) records the real
 * time, and Update, which runs only while the blocker is active, turns it off once more than 2 s
 * have passed. Awake registers the blocker and hides it at once.
 */
using UnityEngine;
using static Define;

// Kiosk 인풋 블록 처리
public class NewUIKioskInputBlock : MonoBehaviour
{
    protected static NewUIKioskInputBlock instance;

    // singleton
    public static NewUIKioskInputBlock I
    {
        get
        {
            return GetInstance();
        }
    }

    protected static NewUIKioskInputBlock GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(NewUIKioskInputBlock)) as NewUIKioskInputBlock;

            if (instance == null)
            {
                instance = new GameObject(typeof(NewUIKioskInputBlock).Name).AddComponent<NewUIKioskInputBlock>();
            }
        }

        return instance;
    }

    //////////////////////////////////////////////////////////////////////////
    /// Init
    private void Awake()
    {
        NewUIManager.I.AddUIDic(NewUIManager.eUI.InputBlock, this.gameObject);
        SetActive(false);
    }

    public void SetActive(bool active)
    {
        if (active)
        {
            Debug.LogWarning("###  UiKioskInputBlock active : " + ++kkk);
            // realtimeSinceStartup ignores Time.timeScale, so the 2 s timeout still holds while
            // the game is paused or slowed.
            beginCheckTime = Time.realtimeSinceStartup;
        }

        // Activation also goes through NewUIManager, so SetActive(false) from Update hides the
        // registered object.
        NewUIManager.I.UISetActive(NewUIManager.eUI.InputBlock, active);
    }

    /// end Init
    //////////////////////////////////////////////////////////////////////////

    private float beginCheckTime = -999.0f;
    /// <summary>
    /// A single counter numbers both the activation and the timeout log lines, so their numbers
    /// interleave.
    /// </summary>
    private int kkk = 0;
    private void Update()
    {
        if (Time.realtimeSinceStartup - beginCheckTime > 2.0f)
        {
            Debug.LogWarning("###  UiKioskInputBlock Time Out.. DeActive : " + ++kkk);
            SetActive(false);
        }
    }
}

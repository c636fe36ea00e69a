/*
 * Runs a course selection screen where the player picks a course, a hole count and a tee position.
 * Each click handler reads the first character of the clicked button's GameObject name as a
 * 1-based digit, highlights only that button and stores the 0-based index. Awake builds a
 * name-keyed lookup of the course buttons, resets everything through Init, hides the panel and
 * registers it in dicStopMotionUi. Every later SetActive(true) runs Init again, so each opening
 * starts with nothing selected. The static instance i lets other code read the tee choice through
 * SelectTeePosIndex and SelectTeeType.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class UiModeSelectCourse : UiRoot
{
    public static UiModeSelectCourse i;

    /// <summary>
    /// Pairs a course button with its on and off textures; OnOffButton swaps uiTexture's
    /// mainTexture between them. Awake overwrites uiTexture with the button's own UITexture
    /// component.
    /// </summary>
    [Serializable]
    public class btnCCInfo
    {
        public Texture texOn;
        public Texture texOff;
        public UIButton uiButton;
        public UISprite sprLabel;
        public UITexture uiTexture;

        public void OnOffButton(bool bOnOff)
        {
            if(bOnOff)
            {
                uiTexture.mainTexture = texOn;
            }
            else
            {
                uiTexture.mainTexture = texOff;
            }
        }
    }
    public List<btnCCInfo> listBtnCCInfo = new List<btnCCInfo>();

    public List<UIButton> listBtnHoleCount = new List<UIButton>();
    public List<UIButton> listBtnTeePos = new List<UIButton>();
    /// <summary>
    /// Keyed by the course button's GameObject name, so btnCC can find the clicked entry;
    /// Dictionary.Add throws ArgumentException if two buttons share a name.
    /// </summary>
    Dictionary<string, btnCCInfo> dicBtnCCInfo = new Dictionary<string, btnCCInfo>();

    public GameObject goInputBlock;
    public UIButton uiBtnOK;

    /// <summary>
    /// -999 means "not chosen yet"; btnOK only treats the form as complete when all three are zero
    /// or more.
    /// </summary>
    int selectCCIndex = -999;
    int selectHoleIndex = -999;
    int selectTeePos = -999;

    protected override void Awake()
    {
        ui = UI.ModeSelectCourse;
        base.Awake();

        // Inside the loop below, the local i hides this static field, so the list is indexed by
        // the loop counter.
        i = this;
        for (int i = 0; i < listBtnCCInfo.Count; i++)
        {
            listBtnCCInfo[i].uiTexture = listBtnCCInfo[i].uiButton.GetComponent<UITexture>();
            dicBtnCCInfo.Add(listBtnCCInfo[i].uiButton.gameObject.name, listBtnCCInfo[i]);
        }

        Init();

        // SetActive(false) does not call Init, so the Init just above is what resets state before
        // the first opening.
        SetActive(false);

        dicStopMotionUi.Add(this, gameObject);
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void SetActive(bool active)
    {
        base.SetActive(active);
        if (active)
        {
            Init();
        }
    }

    public override void Init()
    {
        selectCCIndex = -999;
        selectHoleIndex = -999;
        selectTeePos = -999;

        uiBtnOK.normalSprite = "OK3";

        for (int i = 0; i < listBtnCCInfo.Count; i++)
        {
            listBtnCCInfo[i].OnOffButton(false);
        }
        for (int i = 0; i < listBtnHoleCount.Count; i++)
        {
            listBtnHoleCount[i].normalSprite = "btnHoleUnSelect";
        }
        for (int i = 0; i < listBtnTeePos.Count; i++)
        {
            listBtnTeePos[i].normalSprite = "btnHoleUnSelect";
        }

        // The last hole-count button is hidden when the flag is 0. The list must not be empty, or
        // index Count - 1 is -1 and throws.
        if (VSE_Setting.i.GetRealGame_18_Flag() == 0)
        {
            listBtnHoleCount[listBtnHoleCount.Count - 1].gameObject.SetActive(false);
        }
        else
        {
            listBtnHoleCount[listBtnHoleCount.Count - 1].gameObject.SetActive(true);
        }
    }

    public void btnReturn()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        SetActive(false);

        UiModeSelect.i.SetActive(true);
    }

    void InvokeChangeScene()
    {
        GameDataModel.i.OnClickNextButton();
    }

    void CheckInput()
    {

    }

    public void InvokeCancel()
    {
        CancelInvoke("CheckInput");
    }

    /// <summary>
    /// Click handlers ignore input while the real time is below this value; -999 lets every click
    /// through.
    /// </summary>
    float checkSuccessTime = -999.0f;
    public void btnCC(GameObject go)
    {
        if (checkSuccessTime > Time.realtimeSinceStartup)
        {
            return;
        }

        Singleton<SoundManager>.Instance.PlayClickUI();

        // Example: a button named "3..." gives 3, then index 2. A first character that is not a
        // digit makes int.Parse throw FormatException.
        int i_num = int.Parse(go.name[0].ToString());
        i_num -= 1;

        // The range check uses the number of dictionary entries, but the lookup below uses the
        // full name, which must also be a key or it throws KeyNotFoundException.
        if (i_num < 0 || i_num >= dicBtnCCInfo.Count)
        {
            Debug.LogError("Error.. btnCC().... if(i_num < 0 || i_num >= dicBtnCCInfo.Count) : " + i_num);
            return;
        }

        foreach (KeyValuePair<string, btnCCInfo> iter in dicBtnCCInfo)
        {
            iter.Value.OnOffButton(false);
        }

        dicBtnCCInfo[go.name].OnOffButton(true);

        selectCCIndex = i_num;
    }

    public void btnHoleCount(GameObject go)
    {
        if (checkSuccessTime > Time.realtimeSinceStartup)
        {
            return;
        }

        Singleton<SoundManager>.Instance.PlayClickUI();

        int i_num = int.Parse(go.name[0].ToString());
        i_num -= 1;

        if (i_num < 0 || i_num >= listBtnHoleCount.Count)
        {
            Debug.LogError("Error.. btnHoleCount().... if(i_num < 0 || i_num >= dicBtnCCInfo.Count) : " + i_num);
            return;
        }

        // Example: with four buttons and index 1, only the second gets "btnHoleSelect" and the
        // rest are reset to "btnHoleUnSelect".
        for (int i = 0; i < listBtnHoleCount.Count; i++)
        {
            if (i == i_num)
            {
                listBtnHoleCount[i].normalSprite = "btnHoleSelect";
            }
            else
            {
                listBtnHoleCount[i].normalSprite = "btnHoleUnSelect";
            }
        }

        selectHoleIndex = i_num;
    }

    public void btnTeePos(GameObject go)
    {
        if (checkSuccessTime > Time.realtimeSinceStartup)
        {
            return;
        }

        Singleton<SoundManager>.Instance.PlayClickUI();

        int i_num = int.Parse(go.name[0].ToString());
        i_num -= 1;

        if (i_num < 0 || i_num >= listBtnTeePos.Count)
        {
            Debug.LogError("Error.. btnTeePos().... if(i_num < 0 || i_num >= listBtnTeePos.Count) : " + i_num);
            return;
        }

        for (int i = 0; i < listBtnTeePos.Count; i++)
        {
            if (i == i_num)
            {
                listBtnTeePos[i].normalSprite = "btnHoleSelect";
            }
            else
            {
                listBtnTeePos[i].normalSprite = "btnHoleUnSelect";
            }
        }

        selectTeePos = i_num;
    }

    /// <summary>
    /// Returns the stored int index widened to float, including -999 when no tee has been picked.
    /// </summary>
    public static float SelectTeePosIndex
    {
        get
        {
            return i.selectTeePos;
        }
    }

    public static Define.TeeType SelectTeeType
    {
        get
        {
            // Any index outside 0–3, including the unset -999, logs an error and falls back to
            // RED.
            switch (i.selectTeePos)
            {
                case 0: return Define.TeeType.WHITE;
                case 1: return Define.TeeType.RED;
                case 2: return Define.TeeType.BLUE;
                case 3: return Define.TeeType.Gold;
            };
            Debug.LogError("Error... Tee Type Index  : " + i.selectTeePos);
            return Define.TeeType.RED;
        }
    }

    public void btnOK()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        // The OK sprite changes only when all three choices are set, but CheckInput is scheduled
        // either way.
        if (selectCCIndex >= 0 && selectHoleIndex >= 0 && selectTeePos >= 0)
        {
            uiBtnOK.normalSprite = "OK_Red3";
        }

        // Cancelling first means repeated clicks within 0.5 s leave one pending CheckInput call,
        // not several.
        CancelInvoke("CheckInput");
        Invoke("CheckInput", 0.50f);

    }
}

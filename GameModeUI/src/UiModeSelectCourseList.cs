/*
 * Holds one page of course buttons, each shown through a UITexture, and marks the selected one by
 * swapping textures that the caller passes in. Selecting by name also writes the button's name and
 * the text of its "textCC" child label into the static ccName and ccNameKor, which all instances
 * share. SetCCNameToSceneName relabels every button with either its GameObject name or the term
 * looked up under that name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UiModeSelectCourseList : MonoBehaviour
{
    [Serializable]
    public class btnCCInfo
    {
        public UITexture uiButtonSprite;
    }
    public List<btnCCInfo> listBtnCCInfo = new List<btnCCInfo>();

    public static string ccName;
    public static string ccNameKor;

    public void UnSelectAll(Texture offTexture)
    {
        for (int i = 0; i < listBtnCCInfo.Count; i++)
        {
            listBtnCCInfo[i].uiButtonSprite.mainTexture = offTexture;
        }
    }

    /// <summary>
    /// Selecting by index leaves ccName and ccNameKor unchanged.
    /// </summary>
    public bool SelectButton(int index, Texture onTexture, Texture offTexture)
    {
        if (index < 0 || index >= listBtnCCInfo.Count)
        {
            Debug.LogError("Error.. public void SelectButton(int index) : " + index);
            return false;
        }

        UnSelectAll(offTexture);
        listBtnCCInfo[index].uiButtonSprite.mainTexture = onTexture;

        return true;
    }

    public bool SelectButton(string goName, Texture onTexture, Texture offTexture)
    {
        // Names of length 0 or 1 are rejected. A null name throws NullReferenceException here.
        if (goName.Length <= 1)
        {
            Debug.LogError("Error.. public void SelectButton(string name) : " + goName);
            return false;
        }

        // Everything is unselected before the search, so an unmatched name leaves every button off
        // on this page and returns false.
        UnSelectAll(offTexture);

        for (int i = 0; i < listBtnCCInfo.Count; i++)
        {
            if (goName == listBtnCCInfo[i].uiButtonSprite.gameObject.name)
            {
                ccName = goName;
                // Transform.Find returns null when there is no child named "textCC", and the
                // following GetComponent call would then throw.
                string kor = listBtnCCInfo[i].uiButtonSprite.transform.Find("textCC").GetComponent<UILabel>().text;
                ccNameKor = kor;
                ScreenLog.i.Log2(ccNameKor + " : " + ccName);
                listBtnCCInfo[i].uiButtonSprite.mainTexture = onTexture;
                return true;
            }
        }

        Debug.LogError("Error.. public void SelectButton(string name) not find : " + goName);

        return false;
    }
    public void SetCCNameToSceneName(bool useSceneName)
    {
        for (int i = 0; i < listBtnCCInfo.Count; i++)
        {
            // Takes the first UILabel found on the button or its children.
            UILabel lb = listBtnCCInfo[i].uiButtonSprite.gameObject.GetComponentInChildren<UILabel>();
            if (useSceneName)
            {
                lb.text = listBtnCCInfo[i].uiButtonSprite.gameObject.name;
            }
            else
            {
                lb.text = TermModel.GetTermFromKey(listBtnCCInfo[i].uiButtonSprite.gameObject.name);
            }
        }
    }
}

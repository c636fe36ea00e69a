/*
 * Score card panel listing par, score and putts for each hole of UserDataModel.courseData, with
 * totals. SetActive fills the card through SetData and schedules an automatic close: after 6
 * seconds without the OK button, or after 20 seconds with it. The timed close with the OK button
 * also returns to mode selection and the intro screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class UiCourseScoreCard : MonoBehaviour
{
    public static UiCourseScoreCard i;

    /// <summary>
    /// 1 ~ 18
    /// </summary>
    public List<UILabel> listPar;
    /// <summary>
    /// These lists are indexed in parallel with listPar. Clear loops over listPar.Count, so each
    /// list needs at least that many entries.
    /// </summary>
    public List<UILabel> listScore;
    public List<UILabel> listPutting;
    public List<GameObject> listO;
    public List<GameObject> listX;
    public UILabel lblParTotal;
    public UILabel lblScoreTotal;
    public UILabel lblPuttingTotal;

    public UISprite ccFlag;
    public UILabel ccName;
    public UIButton btnOk;

    void Awake()
    {
        i = this;
    }

    private void Start()
    {
        gameObject.SetActive( false );
    }



    public void Hide()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        // Cancels any scheduled Hide so a manual close does not run a second time later.
        CancelInvoke("Hide");
        gameObject.SetActive(false);
    }


    public void HideAndGameMode()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        // Cancels any scheduled call to this method so a click on OK does not run it a second time
        // later.
        CancelInvoke("HideAndGameMode");
        gameObject.SetActive( false );
        UiModeSelect.i.SetActive( true );
        ProjectUI.i.SetActive( ProjectUI.UI.Intro );
    }


    public void SetActive(bool bActive, bool bActiveOKButton = false)
    {
        if (bActive == true)
        {
            SetData();
        }
        gameObject.SetActive(bActive);

        // Cancels any pending Hide before a new one is scheduled.
        CancelInvoke("Hide");
        if(bActiveOKButton == true)
        {
            Invoke("HideAndGameMode", 20);
            btnOk.gameObject.SetActive(true);
        }
        else
        {
            Invoke( "Hide", 6 );
            btnOk.gameObject.SetActive( false );
        }
    }


    public void Clear()
    {
        lblParTotal.text = "";
        lblScoreTotal.text = "";
        lblPuttingTotal.text = "";

        for( int i = 0; i < listPar.Count; i++ )
        {
            listPar[i].text = "";
            listScore[i].text = "";
            listPutting[i].text = "";
            listO[i].SetActive( false );
            listX[i].SetActive( false );
        }
    }

    public void SetData()
    {
        // 임시
        Clear();

        // With no course data, or an empty course id, the card stays cleared.
        if (null == UserDataModel.courseData || "" == UserDataModel.courseData.courseUniqueId )
        {
            return;
        }
        ccName.text = UserDataModel.courseData.courseName ;

        int parTotal = 0;
        int scoreTotal = 0;
        int puttingTotal = 0;

        // Loops to holeCount, so the label and marker lists need at least holeCount entries.
        for (int i = 0; i < UserDataModel.courseData.holeCount; i++)
        {

            // A hole with par 0 stays blank and adds nothing to the par total.
            if (UserDataModel.courseData.par[i] > 0)
            {
                parTotal += UserDataModel.courseData.par[i];
                listPar[i].text = UserDataModel.courseData.par[i].ToString();
            }

            // Only holes that have at least one shot get a score, putts and a marker.
            if (UserDataModel.courseData.shotCount[i] > 0)
            {
                int par = UserDataModel.courseData.par[i];
                int maxShootCount = par * 2;                    // 더블보기 = 타수 제한 길이
                int shotCount = UserDataModel.courseData.shotCount[i];
                int ouput = UserDataModel.courseData.putting[i];
                int pointTotal;

                // The score is capped at double par. Par 4 with 10 shots gives 8 - 4 = 4; par 4
                // with 5 shots gives 1.
                if (shotCount > maxShootCount)
                {
                    pointTotal = maxShootCount - par;
                }
                else
                {
                    pointTotal = shotCount - par;
                }

                // Under Korean or Portuguese the par is added back, so the card shows strokes
                // instead of strokes over par: par 4 with 5 shots shows 5, and a capped hole shows
                // 8.
                if (Application.systemLanguage == SystemLanguage.Korean || Application.systemLanguage == SystemLanguage.Portuguese)
                {
                    pointTotal += par;
                }

                scoreTotal += pointTotal;
                puttingTotal += ouput;

                // The shown value is written back into courseData for each hole.
                UserDataModel.courseData.SetScore( i, pointTotal );      // Hole별 타수 계산
                listScore[i].text = pointTotal.ToString();
                listPutting[i].text = ouput.ToString(); ;

                // Compares the uncapped shot count: under par shows O, over par shows X, and
                // exactly par shows neither.
                if (UserDataModel.courseData.shotCount[i] < UserDataModel.courseData.par[i])
                {
                    listO[i].SetActive(true);
                }
                else if (UserDataModel.courseData.shotCount[i] > UserDataModel.courseData.par[i])
                {
                    listX[i].SetActive(true);
                }
            }
        }

        lblParTotal.text = parTotal.ToString();
        lblScoreTotal.text = scoreTotal.ToString();
        lblPuttingTotal.text = puttingTotal.ToString();
    }

    public void OnClickOk()
    {
        HideAndGameMode();
    }

}

/*
 * Downloads advertisement images listed in a remote index and places them on the intro screen.
 * Start reads the country code and, once NewUIManager.I.vse_updater_type is set,
 * SuccessLoad_VSE_TYPE picks the image folder and index URL; until then Check_VSE_Type polls every
 * 0.1 seconds. DownloadFile reads the index, builds one URL per listed name and starts a
 * GetTexture coroutine for each, retrying the index after 3 seconds on failure. Each loaded
 * texture is kept in listTex, shown through CreateAdTexture and destroyed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using BRAVATIA;
using BRAVATIA.Event;

public class VCAdvertiaement : MonoBehaviour
{
    public string ImageListUrl = "";
    public bool pixelPerfect = true;
    /// <summary>
    /// Full image URLs built from the index; entries are only added, never cleared.
    /// </summary>
    private List<string> listFileName = new List<string>();
    public List<Texture2D> listTex = new List<Texture2D>();
    public static string image_url = "";
    /// <summary>
    /// Counts index retries; RetryDownloadFile stops once it exceeds 3.
    /// </summary>
    private int retry_count = 0;

    /// <summary>
    /// Korea picks a folder by updater type, while any other country gets a folder named after its
    /// code. Always returns true, so for an unrecognised type in Korea the error is only logged and
    /// image_url and ImageListUrl keep their previous values.
    /// </summary>
    public bool SuccessLoad_VSE_TYPE()
    {
        if (CountryCode.country_code == "KR")
        {
            if ("debug" == NewUIManager.I.vse_updater_type.type)
            {
                image_url = "https://image.example/vsa/image/debug/";
                ImageListUrl = image_url + "index.txt";
            }
            else if ("release" == NewUIManager.I.vse_updater_type.type
                || "release_v2" == NewUIManager.I.vse_updater_type.type)
            {
                image_url = "https://image.example/vsa/image/release/";
                ImageListUrl = image_url + "index.txt";
            }
            else if ("release_test" == NewUIManager.I.vse_updater_type.type)
            {
                image_url = "https://image.example/vsa/image/release_test/";
                ImageListUrl = image_url + "index.txt";
            }
            else if ("live" == NewUIManager.I.vse_updater_type.type
                || "live_v2" == NewUIManager.I.vse_updater_type.type)
            {
                image_url = "https://image.example/vsa/image/live/";
                ImageListUrl = image_url + "index.txt";
            }
            else
            {
                Debug.LogError("Error... VCAdvertiaement::SuccessLoad_VSE_TYPE() : " + NewUIManager.I.vse_updater_type.type);
            }
        }
        else
        {
            image_url = "https://image.example/vsa/image/CountryCode/" + CountryCode.country_code + "/";
            ImageListUrl = image_url + "index.txt";
        }
        return true;
    }

    public void Start()
    {
        // Called before SuccessLoad_VSE_TYPE, which branches on CountryCode.country_code.
        CountryCode.GetCountryCode();
        if (NewUIManager.I.vse_updater_type == null)
        {
            // The updater type may be set later, for example by VSE_TypeJson, so this polls every
            // 0.1 seconds, starting after 0.1 seconds, until Check_VSE_Type sees it.
            InvokeRepeating("Check_VSE_Type", 0.1f, 0.1f);
        }
        else
        {
            if (true == SuccessLoad_VSE_TYPE())
            {
                StartCoroutine(DownloadFile(ImageListUrl));
            }
        }
    }

    public void Check_VSE_Type()
    {
        if (NewUIManager.I.vse_updater_type != null)
        {
            if (true == SuccessLoad_VSE_TYPE())
            {
                // Cancelling before starting the download keeps the poll from starting a second
                // download on the next tick.
                CancelInvoke("Check_VSE_Type");
                StartCoroutine(DownloadFile(ImageListUrl));
            }
        }
    }

    IEnumerator DownloadFile(string url)
    {
        UnityWebRequest request = UnityWebRequest.Get(url);
        yield return request.SendWebRequest();

        string textData = string.Empty;
        if (!request.isNetworkError && request.error == null)
        {
            textData = request.downloadHandler.text;

            Debug.Log("imageListData: " + textData);

            // Lines are split on '\n' only; a trailing '\r' from a "\r\n" index is trimmed below.
            string[] splitByName = textData.Split(new[] { '\n' }, System.StringSplitOptions.None);

            // 파일 개수만큼 리스트에 파일명 부터 저장하고 텍스처 다운로드(Coroutine) 로 전환, 텍스처 다운로드 완료 후 리스트에 저장 
            string strNameList = image_url;
            string strEventLog = "VCAdvertiaement Image List: ";
            for (int i = 0; i < splitByName.Length; i++)
            {
                splitByName[i] = splitByName[i].TrimEnd('\r');
                // Lines of length 0 or 1 are skipped, which drops blank lines; a single-character
                // name is dropped too.
                if (1 < splitByName[i].Length)
                {
                    listFileName.Add(strNameList + splitByName[i]);
                    strEventLog += splitByName[i] + " ";
                }
            }

            EventManager.Notify(EventEnum.EVENT_LOG_UNITY, "VSE_Log", strEventLog);

            // One coroutine per name runs concurrently, so textures land in listTex in completion
            // order, not index order.
            for (int i = 0; i < listFileName.Count; i++)
            {
                StartCoroutine(GetTexture(listFileName[i]));
            }
        }
        else
        {
            Debug.LogWarning("VCAdvertiaement Error loading imageListData '" + request.error + "' from " + url);
            EventManager.Notify(EventEnum.EVENT_LOG_UNITY, "VSE_Log", "VCAdvertiaement Error loading imageListData '" + request.error + "' from " + url);
            // Retries go through Invoke rather than looping here, so this coroutine ends and
            // disposes its request first.
            Invoke("RetryDownloadFile", 3f);
        }

        request.Dispose();
    }

    private void RetryDownloadFile()
    {
        // With the check after the increment, retries 1 to 3 run and the fourth call only logs,
        // giving four index attempts in all.
        retry_count++;
        if (retry_count > 3)
        {
            Debug.LogError("VCAdvertiaement::RetryDownloadFile() retry_count : " + retry_count);
            return;
        }
        Debug.LogWarning("RetryDownloadFile(). retry_count : " + retry_count);

        StartCoroutine(DownloadFile(ImageListUrl));
    }

    IEnumerator GetTexture(string path)
    {
        Debug.Log("GetTexture() " + path);

        UnityWebRequest www = UnityWebRequestTexture.GetTexture(path);

        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log("GetTexture() error: " + www.error);
            EventManager.Notify(EventEnum.EVENT_LOG_UNITY, "VSE_Log", "VCAdvertiaement GetTexture() error: " + www.error);
        }
        else
        {
            Texture2D ttt = ((DownloadHandlerTexture)www.downloadHandler).texture;

            if (ttt != null)
            {
                EventManager.Notify(EventEnum.EVENT_LOG_UNITY, "VSE_Log", "VCAdvertiaement GetTexture() listTex[" + listTex.Count + "]: " + www.url);
                listTex.Add(ttt);
                // URLs containing 1600px go to UiIntro: the VSE and textTouchScreen children move
                // up 400 and the image is added at y offset -200, 800 square, depth 1. Each such
                // image repeats the move, so two of them lift those children 800.
                if (www.url.Contains("1600px"))
                {
                    Transform tempTran = UiIntro.i.transform.Find("VSE");
                    if (tempTran != null)
                    {
                        tempTran.localPosition = new Vector3(tempTran.localPosition.x, tempTran.localPosition.y + 400, tempTran.localPosition.z);
                    }
                    tempTran = UiIntro.i.transform.Find("textTouchScreen");
                    if (tempTran != null)
                    {
                        tempTran.localPosition = new Vector3(tempTran.localPosition.x, tempTran.localPosition.y + 400, tempTran.localPosition.z);
                    }
                    CreateAdTexture(UiIntro.i.gameObject, listTex[listTex.Count - 1], -200, 800, 1);
                }
                else if (ProjectUI.i != null)
                {
                    Transform vseTran = ProjectUI.i.goIntro.transform.Find("VSE_logo");
                    Transform textTran = ProjectUI.i.goIntro.transform.Find("UIIntro").gameObject.transform.Find("textTouchScreen");
                    if (vseTran != null)
                    {
                        vseTran.localPosition = new Vector3(vseTran.localPosition.x, vseTran.localPosition.y + 200, vseTran.localPosition.z);
                        UISprite aa = vseTran.GetComponent<UISprite>();
                        aa.width = (int)(aa.width * 0.75f);
                        aa.height = (int)(aa.height * 0.75f);
                    }
                    if (textTran != null)
                    {
                        textTran.localPosition = new Vector3(textTran.localPosition.x, textTran.localPosition.y + 200, textTran.localPosition.z);
                    }
                    CreateAdTexture(ProjectUI.i.goIntro, listTex[listTex.Count - 1], -100, 400, 120);
                }
            }
        }

        www.Dispose();
    }

    /// <summary>
    /// Builds the child inactive and turns it on only after texture, size, position and depth are
    /// set. The square size assigned after MakePixelPerfect replaces the width and height it chose,
    /// and y is added to the child's current local y.
    /// </summary>
    private void CreateAdTexture(GameObject parent, Texture2D tex, int y, int size, int depth)
    {
        GameObject go = NGUITools.AddChild(parent, false);
        go.SetActive(false);
        go.name = "VCAdvertiaement Texture";
        UITexture uiTex = go.AddComponent<UITexture>();
        uiTex.mainTexture = tex;

        if (pixelPerfect)
        {
            uiTex.MakePixelPerfect();
        }
        uiTex.width = uiTex.height = size;

        uiTex.transform.localPosition = new Vector3(uiTex.transform.localPosition.x, uiTex.transform.localPosition.y + y, uiTex.transform.localPosition.z);
        uiTex.depth = depth;
        go.SetActive(true);
    }

    private void OnDestroy()
    {
        // Downloaded textures are Unity objects that outlive this component unless destroyed
        // explicitly, so each one is freed here.
        for (int idx = 0; idx < listTex.Count; idx++)
        {
            if (listTex[idx] != null)
            {
                Destroy(listTex[idx]);
            }
        }
    }
}

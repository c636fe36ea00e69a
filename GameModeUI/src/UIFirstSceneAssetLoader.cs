/*
 * Runs the startup loading screen in two phases. First it compares the application version with a
 * small remote version file. If the two differ, it downloads an installer to the temp folder,
 * opens it and ends the process. If they match, or if the version check or the installer download
 * fails, it starts a chain of coroutines: refresh the asset bundle catalog, query the download
 * size, download the bundles while updating the slider and percent label, then load the
 * mode-selection scene at full screen. Each stage starts the next with StartCoroutine instead of
 * returning to its caller, so this component stays in charge of the whole sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Networking;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class UIFirstSceneAssetLoader : MonoBehaviour
{
    public GameObject vse_logo;
    public UILabel lblText1;
    public UILabel lblText2;
    public UILabel lblVersion;
    public TAssetBundle.SceneAssetRef sceneChooseMode;
    public GameObject assetBundleInfo;
    public UISlider downloadSlider;

    // 업데이트 설치 파일 저장 경로
    string installerSavePath;

    public GameObject ojbIndicator;

    /// <summary>
    /// Handed to TAssetBundles.SetRemoteUrl, but AssetBundleRoutine assigns it again just before
    /// that call, so changing only this initializer does not change the address the library uses.
    /// </summary>
    private string remoteDownloadUrl = "https://assets.example/Download/Assetbundle";
    /// <summary>
    /// CheckAppVersionRoutine appends a tick-based query to this address on every request.
    /// </summary>
    private string versionJsonUrl = "https://assets.example/Check/version.json";

    private void Awake()
    {
        // The loader runs in a small 700x500 window; LoadNextScene switches to 1920x1080
        // full-screen window once loading is done.
        Screen.SetResolution(700, 500, false);
        Screen.fullScreenMode = FullScreenMode.Windowed;

        var args = System.Environment.GetCommandLineArgs();
        foreach (var strArg in args)
        {
            Debug.LogWarning("MAX PATCH ***** UIFirstSceneAssetLoader::Awake() Args : " + strArg);
        }

        // With no extra argument these three empty entries are logged; otherwise only args[1] is
        // split on commas, so an argument "a,b" gives two entries. The values are only logged.
        string[] splitArgs = { "", "", "" };

        if (args.Length > 1)
        {
            splitArgs = args[1].Split(',');
        }

        foreach (var strArg in splitArgs)
        {
            Debug.LogWarning("MAX PATCH ***** UIFirstSceneAssetLoader::Awake() splitArgs : " + strArg);
        }

        // Start sets the same text again.
        lblVersion.text = Application.version;
    }

    // Start is called before the first frame update
    void Start()
    {
        CountryCode.GetCountryCode();

        // Unity's cache directory for downloaded asset bundles.
        var path = Caching.currentCacheForWriting.path;
        Debug.LogWarning("MAX PATCH ***** AssetBundle Path : " + path);

        // If a reset.txt marker exists in the cache, the whole directory is deleted recursively,
        // including the marker itself, so every bundle is downloaded again on this run.
        string resetFilePath = Path.Combine(path, "reset.txt");
        if (File.Exists(resetFilePath))
        {
            Directory.Delete(path, true);
        }

        lblText2.text = "";

        // 🔥 [최초 1회 강제 업데이트 로직 - 우리가 정한 진짜 원본 경로!]
        installerSavePath = Path.Combine(Path.GetTempPath(), "SWINGCADDIEHOMEGOLF_UpdateInstaller.exe");
        // installerSavePath must be assigned before this coroutine starts, because
        // DownloadAndInstallRoutine writes the installer to that path.
        StartCoroutine(CheckAppVersionRoutine());

        lblVersion.text = Application.version;
    }

    // =========================================================================
    // [최초 1회 강제 업데이트 코루틴] JSON 체크 -> 네트워크 다운로드
    // =========================================================================
    IEnumerator CheckAppVersionRoutine()
    {
        lblText1.text = "Checking Application...";
        downloadSlider.value = 0f;

        // 캐시를 무시하고 JSON만 가볍게 툭 가져오기
        string jsonUrl = $"{versionJsonUrl}?t={DateTime.Now.Ticks}";
        // The using block also covers the wait on the installer coroutine below, so the request is
        // disposed only after that routine returns.
        using (UnityWebRequest request = UnityWebRequest.Get(jsonUrl))
        {
            yield return request.SendWebRequest();

            if (request.result == UnityWebRequest.Result.Success)
            {
                // The body is parsed by splitting on double quotes. For {"a":"1.0","b":"u"} the
                // pieces are {, a, :, 1.0, ",", b, :, u, }, so index 3 is the first value (the
                // server version) and index 7 is the second (the installer address).
                string json = request.downloadHandler.text;
                // 7z 의존성 없는 리얼 네이티브 파서! (예: "2026.07.28.18.10")
                string serverVer = json.Split('"')[3];
                string localVer = Application.version;

                Debug.LogWarning("MAX PATCH 버전 체크 : " + localVer + " -> " + serverVer);

                // This is an exact string comparison, so any difference starts an update,
                // including an older server version.
                if (serverVer != localVer)
                {
                    // 서버에서 넘겨온 v3 전용 주소 수령
                    string installerDownloadUrl = json.Split('"')[7];

                    Debug.LogWarning("MAX PATCH 새 버전 발견! 다운로드 시작...");
                    // On success the process is killed inside this call and never comes back here.
                    // On failure the called routine starts the asset bundle chain itself.
                    yield return StartCoroutine(DownloadAndInstallRoutine(installerDownloadUrl));
                }
                else
                {
                    // 통과! 기존 에셋번들 로직 시작
                    StartAssetBundleProcess();
                }
            }
            else
            {
                // 버전 체크 통신 실패 시 무시하고 기본 로직 진행
                Debug.LogWarning("MAX PATCH version.json 확인 불가, 기존 로직으로 진입합니다. 에러: " + request.error);
                // A failed version check does not block startup; the bundle chain starts directly.
                StartAssetBundleProcess();
            }
        }
    }

    // =========================================================================
    // [다운로드 및 무음 설치 전용 코루틴]
    // =========================================================================
    IEnumerator DownloadAndInstallRoutine(string url)
    {
        lblText1.text = "Downloading...";
        downloadSlider.gameObject.SetActive(true);
        downloadSlider.value = 0f;
        bool isDownloadSuccess = false;

        using (UnityWebRequest request = UnityWebRequest.Get(url))
        {
            // DownloadHandlerFile writes the response straight to the temp file instead of holding
            // it in memory, and replaces any earlier installer at that path.
            request.downloadHandler = new DownloadHandlerFile(installerSavePath);
            var operation = request.SendWebRequest();

            // Polled once per frame. For example, a progress of 0.427 sets the slider to 0.427 and
            // the label to "43%".
            while (!operation.isDone)
            {
                float progress = request.downloadProgress;
                downloadSlider.value = progress;
                lblText2.text = $"{progress * 100f:0}%";
                yield return null;
            }

            if (request.result == UnityWebRequest.Result.Success)
            {
                isDownloadSuccess = true;
            }
            else
            {
                Debug.LogError("MAX PATCH 앱 업데이트 다운로드 실패. 기존 로직으로 넘어갑니다. 에러: " + request.error);
                isDownloadSuccess = false;
                // A failed installer download still leads into the normal bundle loading, so the
                // app stays usable on the current version.
                StartAssetBundleProcess();
            }
        }

        // 다운로드에 성공했다면, 탐색기 수동 실행 + 앱 즉시 강제 종료
        if (isDownloadSuccess)
        {
            // The poll loop can end before it shows the final value, so the label is set to 100%
            // here.
            lblText2.text = "100%";
            Debug.LogWarning("MAX PATCH 앱 다운로드 완료. 인스톨러를 실행하고 앱을 종료합니다.");

            // The quotes keep a temp path that contains spaces as a single argument to
            // explorer.exe, which opens the file with its default handler.
            try
            {
                // 🔥 사장님의 기존 코드처럼 인스톨러를 탐색기 권한으로 수동 실행! (따옴표 처리 기필코 완료)
                Process.Start("explorer.exe", "\"" + installerSavePath + "\"");

                // 둥! 창이 포커스를 잡을 틈도 없이 에셋번들/메모리 잠금 다 뿌리치고 즉시 청소 런칭!
                Application.Quit();
                // Application.Quit only asks Unity to shut down after the frame; Kill ends the
                // process at once so nothing else runs after the installer is launched.
                Process.GetCurrentProcess().Kill();
            }
            catch (System.Exception e)
            {
                // If the installer cannot be launched, the app still quits and the bundle chain is
                // not started.
                Debug.LogError("MAX PATCH 설치 파일 실행 취소 또는 에러: " + e.Message);
                Application.Quit();
            }
        }
    }

    // =========================================================================
    // [기존 에셋번들 코루틴 유지 섹션]
    // =========================================================================
    void StartAssetBundleProcess()
    {
        StartCoroutine(AssetBundleRoutine());
    }

    IEnumerator AssetBundleRoutine()
    {
        // 1. 타이틀 및 진행바 초기화
        lblText1.text = "Downloading Resource...";
        downloadSlider.value = 0f;
        lblText2.text = "";

        // 2. 리모트 URL 세팅
        remoteDownloadUrl = "https://assets.example/Download/Assetbundle";
        Debug.LogWarning("MAX PATCH AssetBundle : " + remoteDownloadUrl);
        // The remote URL and both request callbacks are registered before any TAssetBundles
        // request, so they apply to the catalog check, the size query and the download.
        TAssetBundle.TAssetBundles.SetRemoteUrl(remoteDownloadUrl);

        // 3. 네트워크 통신 이벤트 핸들러 등록
        TAssetBundle.TAssetBundles.SetWebRequestBeforeSendCallback(OnWebRequestBeforeSend);
        TAssetBundle.TAssetBundles.SetWebRequestResultCallback(OnWebRequestResult);

        // 4. 네이티브 버전 체크 (5초 타임아웃 가드!)
        bool isCheckDone = false;
        bool isUpdateNeeded = false;

        // The callback only sets flags; the loop below polls them each frame.
        TAssetBundle.TAssetBundles.CheckCatalogUpdateAsync().OnComplete += needUpdate =>
            {
                isUpdateNeeded = needUpdate;
                isCheckDone = true;
            };

        // The timer adds Time.deltaTime, so the limit is 5 seconds of scaled game time. If the
        // callback fires after the limit, its flags are no longer read.
        float timer = 0f;
        while (!isCheckDone && timer < 5f)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        if (!isCheckDone)
        {
            Debug.LogWarning("MAX PATCH 카탈로그 응답 지연 또는 증발! 에러를 무시하고 다운로드 단계로 직행합니다.");
            // After a timeout the catalog update is skipped and the size check and download run
            // against the catalog already on hand.
            CheckDownloadSizeAndStart();
            yield break; // 여기서 코루틴을 우아하게 종료하고 멈추지 않게 방어!
        }

        Debug.Log("MAX PATCH need catalog update - " + isUpdateNeeded);

        // 5. 버전 업그레이드가 필요한 경우 카탈로그 갱신
        if (isUpdateNeeded)
        {
            bool isUpdateDone = false;
            // The result is only logged. The loop below waits for this callback with no time
            // limit, and the next step runs whatever the result.
            TAssetBundle.TAssetBundles.UpdateCatalogAsync().OnComplete += result =>
                {
                    Debug.Log("MAX PATCH update catalog - " + result);
                    isUpdateDone = true;
                };

            while (!isUpdateDone)
            {
                yield return null;
            }

            // 업데이트가 끝나면 즉시 다운로드 용량을 체크하여 넘기기
            CheckDownloadSizeAndStart();
        }
        else
        {
            Debug.Log("MAX PATCH 카탈로그가 이미 최신입니다. 바로 다운로드 단계로 넘어갑니다.");
            CheckDownloadSizeAndStart(); // 최신 상태이므로 바로 체크!
        }
    }

    // =========================================================================
    // [공통 재사용 섹션] 용량 측정 및 실제 다운로드 코루틴
    // =========================================================================

    // 코루틴에서 부를 수 있도록 자신을 코루틴으로 감쌉니다.
    void CheckDownloadSizeAndStart()
    {
        StartCoroutine(DownloadSizeRoutine());
    }

    IEnumerator DownloadSizeRoutine()
    {
        // 용량 쿼리에 10초 타임아웃 가드!
        bool isSizeCheckDone = false;
        // Stays 0 when the query does not answer within the limit.
        long downloadSize = 0;

        // Same flag-and-poll pattern as the catalog check, with a 10-second limit. The size is
        // only logged, and the download starts whether or not the query answered.
        TAssetBundle.TAssetBundles.GetDownloadSizeAsync().OnComplete += size =>
        {
            downloadSize = size;
            isSizeCheckDone = true;
        };

        float timer = 0f;
        while (!isSizeCheckDone && timer < 10f) // 체크 타임아웃 10초
        {
            timer += Time.deltaTime;
            yield return null;
        }

        if (!isSizeCheckDone)
        {
            Debug.LogWarning("MAX PATCH 용량 체크 응답 지연! 에러를 무시하고 다운로드(또는 로딩)를 강제 시작합니다.");
        }
        else
        {
            Debug.Log("MAX PATCH 필요 다운로드 용량: " + downloadSize + " bytes");
        }

        // 다운로드(또는 로컬 캐시 로딩)를 시작하는 리얼 코루틴 호출!
        StartCoroutine(DownloadWaitRoutine());
    }

    /// <summary>
    /// Wraps the download so that it runs in its own coroutine. The flag only keeps this coroutine
    /// alive until completion; OnDownloadComplete performs all the follow-up work.
    /// </summary>
    IEnumerator DownloadWaitRoutine()
    {
        bool isDownloadDone = false;

        var downloadTask = TAssetBundle.TAssetBundles.DownloadAsync();
        downloadTask.OnProgress += this.OnDownloadProgress;
        downloadTask.OnComplete += info =>
                {
                    OnDownloadComplete(info);
                    isDownloadDone = true;
                };

        while (!isDownloadDone)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Wires the same download and callbacks without a waiting coroutine.
    /// </summary>
    void AssetDownload()
    {
        var task = TAssetBundle.TAssetBundles.DownloadAsync();
        task.OnProgress += this.OnDownloadProgress;
        task.OnComplete += this.OnDownloadComplete;
    }

    void OnDownloadProgress(TAssetBundle.AssetBundleDownloadInfo downloadInfo)
    {
        // Ratio of downloaded to total bytes. For example, 3,000,000 of 12,000,000 gives 0.25,
        // which shows as "25%" and sets the slider to 0.25. Until at least one byte has arrived
        // the method returns and leaves the UI unchanged.
        double percent = (double)downloadInfo.DownloadedSize / downloadInfo.TotalDownloadSize;
        if (downloadInfo.DownloadedSize < 1)
        {
            return;
        }

        string percentText = String.Format("{0:0}%", percent * 100);
        lblText2.text = percentText;
        downloadSlider.value = (float)percent;
    }

    void OnDownloadComplete(TAssetBundle.AssetBundleDownloadInfo downloadInfo)
    {
        // All three outcomes are only logged. Every path, a failed download included, goes on to
        // set 100%, load the terms and open the next scene.
        if (downloadInfo.TotalDownloadSize == 0)
        {
            Debug.Log("MAX PATCH don't need to download");
        }
        else if (downloadInfo.IsDownloadComplete())
        {
            Debug.Log("MAX PATCH download complete");
        }
        else
        {
            Debug.Log("MAX PATCH download fail");
        }
        lblText2.text = "100%";
        downloadSlider.value = 1f;
        // The assetBundleInfo prefab is created and the terms are loaded before the scene change.
        // LoadNextScene is called by name through Invoke after 1 second, so renaming that method
        // breaks this call.
        Instantiate(assetBundleInfo);
        TermModel.LoadTerm();
        Invoke("LoadNextScene", 1f);
    }

    void OnWebRequestBeforeSend(UnityWebRequest webRequest, TAssetBundle.WebRequestCommand command)
    {
        // Logs the method and URL of each library request before it is sent.
        Debug.Log("MAX PATCH ### before send [" + webRequest.method + "] - " + webRequest.url);
    }

    void OnWebRequestResult(UnityWebRequest webRequest, TAssetBundle.WebRequestCommand command)
    {
        // Only failed requests are logged, with their URL, HTTP code and error text.
        if (webRequest.result != UnityWebRequest.Result.Success)
        {
            Debug.LogError(string.Format("MAX PATCH error - url:{0} | code:{1} | message:{2}", webRequest.url, webRequest.responseCode, webRequest.error));
        }
    }

    public void LoadNextScene()
    {
        // Hides the loading widgets and switches to a 1920x1080 full-screen window, then has
        // TAssetBundles load the mode-selection scene from bundles.
        vse_logo.SetActive(false);
        lblText1.gameObject.SetActive(false);
        lblText2.gameObject.SetActive(false);
        downloadSlider.gameObject.SetActive(false);
        Screen.SetResolution(1920, 1080, false);
        Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
        TAssetBundle.TAssetBundles.LoadSceneAsync(sceneChooseMode);
    }
}

using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System; // DateTime 파싱을 위해 추가

/// <summary>
/// Stores shot records as JSON in persistentDataPath. It keeps at most 1000, sorted oldest first,
/// plus a filtered list holding only shot types 1 and 7.
/// </summary>
public class LocalShotDataManager : MonoBehaviour
{
	public List<SC4ProShotData> lSaveShotData = new List<SC4ProShotData>();
    public List<SC4ProShotData> lSaveShotData_Real = new List<SC4ProShotData>();
    protected static LocalShotDataManager instance;
    private string strFileName = "SC4ProShotData.json";
    private string strPath;
    // 샷 데이터 최대 보관 개수
    private const int MAX_SHOT_COUNT = 1000;
    public static LocalShotDataManager I
    {
        get
        {
            return GetInstance();
        }
    }

    /// <summary>
    /// Takes an existing manager in the scene if one is present; otherwise it creates a GameObject
    /// that holds a new manager.
    /// </summary>
    protected static LocalShotDataManager GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<LocalShotDataManager>();

            if (instance == null)
                instance = new GameObject(typeof(LocalShotDataManager).Name).AddComponent<LocalShotDataManager>();
        }

        return instance;
    }

    void Start()
    {
        // strPath is only set here. Calls to load or save that come before Start would use a null
        // path.
        strPath = Path.Combine(Application.persistentDataPath, strFileName);
        GetDataFromLocal();
    }

    void Update()
    {

    }

    /// <summary>
    /// 로컬 파일에서 데이터를 로드합니다.
    /// </summary>
    public void GetDataFromLocal()
    {
        lSaveShotData.Clear(); // 기존 리스트 초기화
        lSaveShotData_Real.Clear();
        if (File.Exists(strPath))
        {
            try
            {
                string jsonData = File.ReadAllText(strPath);
                // JsonUtility는 리스트를 직접 받을 수 없으므로 래퍼 클래스를 사용해 역직렬화합니다.
                ShotDataSerializationWrapper deserializationWrapper = JsonUtility.FromJson<ShotDataSerializationWrapper>(jsonData);

                if (deserializationWrapper != null && deserializationWrapper.shotDataList != null)
                {
                    // The loaded list replaces the cleared one. If the file is empty or broken,
                    // the list stays empty but the limit is still applied.
                    lSaveShotData = deserializationWrapper.shotDataList;
                    Debug.Log($"[LocalShotDataManager] 성공적으로 {lSaveShotData.Count}개의 샷 데이터를 불러왔습니다. 경로: {strPath}");
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError("[LocalShotDataManager] 데이터 로드 중 오류 발생: " + e.Message);
                // Keep a copy of the stored file, because the next save replaces it.
                try
                {
                    File.Copy(strPath, strPath + ".bak", true);
                }
                catch (System.Exception copyEx)
                {
                    Debug.LogError("[LocalShotDataManager] 데이터 파일 복사 중 오류 발생: " + copyEx.Message);
                }
            }
        }
        else
        {
            Debug.Log("[LocalShotDataManager] 기존에 저장된 데이터 파일이 없습니다. 새로 시작합니다.");

        }

        // Runs on every path through this method. That sorts the loaded data, trims it and builds
        // lSaveShotData_Real again.
        EnforceShotLimit();
    }

    /// <summary>
    /// 현재 리스트에 있는 데이터를 JSON 형태로 로컬 기기에 저장합니다.
    /// </summary>
    public void SaveDataLocal()
    {
        try
        {
            // 리스트를 JsonUtility가 파싱할 수 있도록 래퍼 클래스에 담아 직렬화(Serialization)합니다.
            ShotDataSerializationWrapper wrapper = new ShotDataSerializationWrapper
            {
                shotDataList = this.lSaveShotData
            };

            // 가독성을 위해 prettyPrint(줄바꿈 및 들여쓰기) 옵션을 true로 설정
            string jsonData = JsonUtility.ToJson(wrapper, true);
            // Writes the whole file again on every save, and any earlier file is replaced.
            File.WriteAllText(strPath, jsonData);

            Debug.Log($"[LocalShotDataManager] {lSaveShotData.Count}개의 데이터를 로컬에 성공적으로 저장했습니다. 경로: {strPath}");
        }
        catch (System.Exception e)
        {
            Debug.LogError("[LocalShotDataManager] 데이터 저장 중 오류 발생: " + e.Message);
        }
    }

    /// <summary>
    /// 새로운 샷 데이터를 리스트에 추가하고 로컬에 즉시 저장합니다.
    /// 만약, strShotDate가 완전히 같은 데이터가 이미 존재하다면 추가하지 않고 무시합니다.
    /// </summary>
    /// <param name="newData">추가할 샷 데이터</param>
    public void AddNewShotData(SC4ProShotData newData)
    {
        // 리스트 내에 strShotDate가 동일한 데이터가 있는지 검사합니다.
        if (lSaveShotData.Exists(shot => shot.strShotDate == newData.strShotDate))
        {
            Debug.LogWarning($"[LocalShotDataManager] 중복된 샷 데이터 감지됨 (시간: {newData.strShotDate}). 추가하지 않고 무시합니다.");
            return; // 중복된 경우 이 메서드를 여기서 종료
        }

        lSaveShotData.Add(newData);
        // The limit is applied before saving, so the file never holds more than 1000 records.
        EnforceShotLimit();
        SaveDataLocal();
    }

	/// <summary>
	/// 새로운 샷 데이터를 리스트에 추가하고 로컬에 즉시 저장합니다.
	/// </summary>
	/// <param name="newData">추가할 샷 데이터</param>
	public void AddNewShotDevice(SC4ProShotInfo deviceData)
	{
		SC4ProShotData tempData = new SC4ProShotData();
        // Here the shot type is taken from the current UI mode.
        tempData.Init(deviceData, (int)NewUIModeSelect.I.mode);

		if (lSaveShotData.Exists(shot => shot.strShotDate == tempData.strShotDate))
		{
			Debug.LogWarning($"[LocalShotDataManager] 중복된 디바이스 샷 데이터 감지됨 (시간: {tempData.strShotDate}). 추가하지 않고 무시합니다.");
			return; // 중복된 경우 이 메서드를 여기서 종료
		}

		lSaveShotData.Add(tempData);
		EnforceShotLimit();
		SaveDataLocal();
	}

	/// <summary>
	/// 샷 데이터가 1000개를 초과할 경우, 오래된 데이터부터 삭제하여 최대 1000개를 유지합니다.
	/// </summary>
	private void EnforceShotLimit()
    {
        if (lSaveShotData.Count == 0) return;

        // C# 날짜 포맷(" MM/dd/yyyy HH:mm:ss ")
        string dateFormat = "MM/dd/yyyy HH:mm:ss";

        // 리스트를 시간 순서대로 정렬 (과거 -> 최신)
        lSaveShotData.Sort((a, b) =>
        {
            // A가 올바른 날짜인지 검사하고 테스트
            if (!DateTime.TryParseExact(a.strShotDate, dateFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime dateA) &&
                !DateTime.TryParse(a.strShotDate, out dateA))
            {
                Debug.LogWarning($"[에러 방어] A 데이터의 날짜 형식이 이상합니다: '{a.strShotDate}'");
                // Dates that cannot be read sort as the oldest, so they are the first ones removed
                // when the list is trimmed.
                dateA = DateTime.MinValue;
            }

            // B가 올바른 날짜인지 검사하고 테스트
            if (!DateTime.TryParseExact(b.strShotDate, dateFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime dateB) &&
                !DateTime.TryParse(b.strShotDate, out dateB))
            {
                Debug.LogWarning($"[에러 방어] B 데이터의 날짜 형식이 이상합니다: '{b.strShotDate}'");
                dateB = DateTime.MinValue;
            }

            return dateA.CompareTo(dateB);
        });

        // 1000개를 초과했다면 가장 오래된 데이터를 제거
        if (lSaveShotData.Count > MAX_SHOT_COUNT)
        {
            // For example, 1003 records gives removeCount 3, and after sorting the three oldest
            // are removed.
            int removeCount = lSaveShotData.Count - MAX_SHOT_COUNT;

            // 리스트의 맨 앞(가장 과거의 데이터)에서 초과된 개수만큼 잘라냄
            lSaveShotData.RemoveRange(0, removeCount);

            Debug.Log($"[LocalShotDataManager] 정렬 후 1000개가 초과되어 가장 오래된 데이터 {removeCount}개를 삭제했습니다.");
        }

        // Built again after the trim, so it only ever holds records that are still in the main
        // list.
        lSaveShotData_Real.Clear();
		for (int i = 0; i < lSaveShotData.Count; i++)
		{
			if (lSaveShotData[i].nShotype == 1 || lSaveShotData[i].nShotype == 7)
				lSaveShotData_Real.Add(lSaveShotData[i]);
		}
	}
}
/// <summary>
/// JsonUtility cannot write a bare list, so the list is stored as a field of this wrapper.
/// </summary>
[Serializable]
public class ShotDataSerializationWrapper
{
    public List<SC4ProShotData> shotDataList;
}

/*
 * Loads the updater type from a VSE_Type.json file into NewUIManager.I.vse_updater_type, the value
 * VCAdvertiaement waits for. GetVseTypeFromJson first checks whether the data folder sits under a
 * folder named Game and, if so, looks two levels above the data folder. Otherwise, or when that
 * file is missing, it looks next to the running executable. It returns true and fills its ref
 * outputs only after a successful deserialize.
 */
using Newtonsoft.Json;
using System.Diagnostics;
using System.IO;
using UnityEngine;


public class VSE_TypeJson : MonoBehaviour
{
    /// <summary>
    /// Runs the lookup for its side effect on NewUIManager; the ref outputs are discarded.
    /// </summary>
    void Start()
    {
        bool bUnderGameDir = false;
        string vseType = string.Empty;
        GetVseTypeFromJson(ref bUnderGameDir, ref vseType);
    }

    public static bool GetVseTypeFromJson(ref bool bUnderGameDir, ref string vseType)
    {
        string[] aaa = Application.dataPath.Split('/');
        for (int idx = 0; idx <= aaa.Length - 1; idx++)
        {
            UnityEngine.Debug.Log(aaa[idx]);
        }
        // The second-to-last path segment is the folder holding the data folder, for example
        // C:/X/Game/App_Data gives Game.
        string aaa_last = aaa[aaa.Length - 2];
        UnityEngine.Debug.Log(aaa_last);

        bool isFile = false;
        string fileName = "VSE_Type.json";
        if ("Game" == aaa_last && 3 <= aaa.Length) // = Game Dir
        {
            // On Windows, going up two levels from C:/X/Game/App_Data yields C:\X\, so the file is
            // read from C:\X\VSE_Type.json.
            string filePath = Path.GetFullPath(Path.Combine(Application.dataPath, @"..\..\")) + fileName;
            UnityEngine.Debug.LogWarning("VSE_Type.json Path : " + filePath);
            isFile = File.Exists(filePath);
            if (false == isFile)
            {
                UnityEngine.Debug.LogError("Error...  Not Find File Game Fold json file : " + filePath);
            }
        }
        if (true == isFile)
        {
            string filePath = Path.GetFullPath(Path.Combine(Application.dataPath, @"..\..\")) + fileName;
            string fileDataGame = File.ReadAllText(filePath);
            // Content of 3 characters or fewer counts as a read failure, which rejects an empty
            // object such as {}.
            if (null != fileDataGame && 3 < fileDataGame.Length)
            {
                // The deserialized value is stored even when null, so a failed parse clears any
                // type set earlier.
                NewUIManager.I.vse_updater_type = JsonConvert.DeserializeObject<NewUIManager.VSE_UPDATER_TYPE>(fileDataGame);
                if (NewUIManager.I.vse_updater_type != null)
                {
                    UnityEngine.Debug.Log("### Game Dir --- VSE_Type Json : " + (NewUIManager.I.vse_updater_type?.ToString()));
                    bUnderGameDir = true;
                    vseType = NewUIManager.I.vse_updater_type.type;
                    return true;
                }
                else
                {
                    UnityEngine.Debug.Log("Error...Game/  Json DeserializeObject : " + fileDataGame);
                }
            }
            else
            {
                UnityEngine.Debug.Log("Error... Game/ Json File Read : " + filePath);
            }
        }

        else if (File.Exists(Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), fileName))) // 실행파일 폴더
        {
            // Reached when not under Game or when the Game-level file is missing.
            string fileData = File.ReadAllText(Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), fileName));
            if (null != fileData && 3 < fileData.Length)
            {
                NewUIManager.I.vse_updater_type = JsonConvert.DeserializeObject<NewUIManager.VSE_UPDATER_TYPE>(fileData);
                if (NewUIManager.I.vse_updater_type != null)
                {
                    UnityEngine.Debug.Log("### Non Game Dir --- VSE_Type Json : " + (NewUIManager.I.vse_updater_type?.ToString()));
                    bUnderGameDir = false;
                    vseType = NewUIManager.I.vse_updater_type.type;
                    return true;
                }
                else
                {
                    UnityEngine.Debug.Log("Error... Json DeserializeObject : " + fileData);
                }
            }
            else
            {
                UnityEngine.Debug.Log("Error... Json File Read : " + fileName);
            }
        }
        return false;
    }
}

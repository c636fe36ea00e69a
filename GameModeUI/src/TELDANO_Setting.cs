/*
 * VSE_Setting is a lazily created singleton that holds one TELDANO_SettingData, read from and
 * written to TELDANO_Setting.json in the persistent data path. LoadData must run first, because it
 * sets both vse_data and filePath, and SaveSettingData depends on both. Most setters change the
 * in-memory object and then rewrite the whole file, which raises VSE_SettingDataChange. The screen
 * offset is kept as coarse steps worth 25 and fine steps worth 5, and the move methods keep their
 * sum within ±250.
 */
using UnityEngine;
using UnityEngine.UI;

using BRAVATIA.Event;

/// <summary>
/// Persisted as JSON by TELDANO_Setting; -1 and -999 initial values mark fields absent from an
/// older file, so LoadData can detect them and reset to defaults.
/// </summary>
public class TELDANO_SettingData
{
    /// <summary>
    /// Coarse offset steps, each worth 25 in GetScreenMoveLength.
    /// </summary>
    public int ScreenLeftRight;       // 스크린/레이저 화면 좌/우 이동
    public int ClubImageColor;
    public int CameraFrame;
    public int CameraFrameBack;
    public int TELDANOLogo_Ratio = 1;         // TELDANO 로고 1280x720 = 1, 4:3비율 1280x960 = 2..  
    /// <summary>
    /// Fine offset steps, each worth 5; any value below -900 triggers the default reset in
    /// LoadData.
    /// </summary>
    public int ScreenLeftRight2 = -999;       // 스크린/레이저 화면 좌/우 이동  add  5 px
    public int RealGame_18_Flag = 1;     // 18홀 버튼 비활성 ... 1 이면 18홀  0이면 9홀
    /// <summary>
    /// A negative delay triggers the default reset; the default is 0.05.
    /// </summary>
    public float PioIronDelayTime = -999f;
    public float PioDriverDelayTime = -999f;
    /// <summary>
    /// In LoadData, 0 turns bXdworksLog off and any other value turns it on.
    /// </summary>
    public int XdworksLog = 1; // xdWorks log 파일 저장. 0:OFF, 1:ON
    public int Meter_Yard = -1;  // 미터(YARD) m,yd
    public int Speed = -1;       // 스피드 km/s, mile/h
    public int backSpinType = -1;  // 백스핀 자동/실측
    public int coursePlayerMax = -1;  // 코스화면 
    public int accessServer = -1; // 서버접근
    public int playSpeed = -1;
    public float ReplayTime = -999f;
    /// <summary>
    /// Not checked or reset by the repair branch in LoadData; only a fresh default object sets it
    /// explicitly.
    /// </summary>
    public int videoSaveDay = 1;  // 저장일수. 1,7,30,100,500
    //밝기
    public int drLightColor = -1; // 255
    public float drLightIntens = -1; // 2.5
    public int ccLightColor = -1; // 255
    public float ccLightIntens = -1; // 0.6
    public float concede = -999; // 컨시드
    public int camera = -999;    // 카메라모드

    // Tee 위치
    public int TeeHeight_OnOff = -1;        // 1 on,  0 off
}

/// <summary>
/// Lazily created singleton holding the current settings; teldano_data stays null until LoadData
/// runs, so most accessors check it first.
/// </summary>
public class VSE_Setting
{
    static VSE_Setting instance = null;


    public TELDANO_SettingData vse_data;


    /// <summary>
    /// This flag and the ones below belong to this object rather than to the saved data, so they
    /// last only for the session.
    /// </summary>
    public bool bAutoReplay = true;

    public bool bSecretMode = false;
    public bool bShotTimeSecretMode = false;
    /// <summary>
    /// LoadData reads this to choose a ReplayTime of 3.0 instead of 2.5, so it must be set before
    /// LoadData runs.
    /// </summary>
    public bool bTorchCpu = false;

    public bool bXdworksLog = true;

    bool bIsPromode = false;               // 프로모드 활성화 여부

    // File Path
    string filePath;

    #region Get
    /// <summary>
    /// The instance is created on first access and is never replaced afterwards.
    /// </summary>
    public static VSE_Setting i
    {
        get
        {
            if (instance == null)
            {
                instance = new VSE_Setting();
            }
            return instance;
        }
    }
    #endregion

    /// <summary>
    /// Example: ScreenLeftRight 3 and ScreenLeftRight2 -2 give 75 - 10 = 65.
    /// </summary>
    public int GetScreenMoveLength()
    {
        if (null == vse_data)
        {
            Debug.LogError("Error... GetScreenMoveLength()...  if(null == teldano_data)..");
            return 0;
        }
        return vse_data.ScreenLeftRight * 25 + vse_data.ScreenLeftRight2 * 5;
    }

    #region SettingData
    /// <summary>
    /// Reads the settings file, or builds defaults when it is missing, shorter than 11 characters,
    /// unparsable or deserializes to null; every path ends with teldano_data set.
    /// </summary>
    public void LoadData()
    {
        Debug.Log("TELDANO_Setting.i.bTorchCpu: " + bTorchCpu);

        // filePath is assigned only here, which is why saving relies on LoadData having run first.
        filePath = System.IO.Path.Combine(Application.persistentDataPath, "TELDANO_Setting.json");
        if (System.IO.File.Exists(filePath))
        {
            // File InputStream
            try
            {
                string fileContents = System.IO.File.ReadAllText(filePath);
                // Content of 10 characters or fewer is treated like a missing file and falls
                // through to the defaults.
                if (null != fileContents && 10 < fileContents.Length)
                {
                    // Fields missing from the JSON keep their initializers (-1 or -999), which the
                    // check below detects.
                    vse_data = Newtonsoft.Json.JsonConvert.DeserializeObject<TELDANO_SettingData>(fileContents);
                    if (null != vse_data)
                    {
                        // V1.04.66 add
                        EventManager.Notify(EventEnum.VSE_SettingDataChange);


                        // A single invalid field resets most fields to defaults, including valid
                        // units and lighting values. coursePlayerMax, concede, camera and
                        // TeeHeight_OnOff keep valid values, while RealGame_18_Flag, XdworksLog
                        // and videoSaveDay are never touched.
                        if (vse_data.CameraFrame == 0 || vse_data.CameraFrameBack == 0 || vse_data.ClubImageColor == 0 ||
                            vse_data.PioIronDelayTime < 0 || vse_data.PioDriverDelayTime < 0 || vse_data.Meter_Yard < 0 || vse_data.Speed < 0 || vse_data.ReplayTime < 0 ||
                             vse_data.backSpinType < 0 ||
                             vse_data.coursePlayerMax < 0 || vse_data.accessServer < 0 || vse_data.playSpeed < 0
                            || vse_data.drLightColor < 0
                            || vse_data.ScreenLeftRight2 < -900
                            || vse_data.concede < 0 || vse_data.camera < 0 || vse_data.TeeHeight_OnOff < 0)
                        {
                            vse_data.TELDANOLogo_Ratio = SettingInfo.Instance.ProjectorWH;
                            vse_data.ScreenLeftRight = 0;
                            vse_data.CameraFrame = 120;
                            vse_data.CameraFrameBack = 120;
                            vse_data.ClubImageColor = 180;
                            vse_data.PioIronDelayTime = 0.05f;
                            vse_data.PioDriverDelayTime = 0.05f;
                            vse_data.backSpinType = 0;
                            if (vse_data.coursePlayerMax < 0) { vse_data.coursePlayerMax = 1; }
                            vse_data.accessServer = 0; // 0 허용  , 1 보안
                            vse_data.playSpeed = 1; // 0:1.5배, 1:2배, 2:3배
                            vse_data.drLightColor = 255;
                            vse_data.drLightIntens = 2.5f;
                            vse_data.ccLightColor = 255;
                            vse_data.ccLightIntens = 0.6f;
                            vse_data.ScreenLeftRight2 = 0;
                            if (vse_data.concede < 0) { vse_data.concede = 2; }
                            if (vse_data.camera < 0) {  vse_data.camera = 2; }
                            vse_data.Meter_Yard = 1;
                            vse_data.Speed = 2;
                            vse_data.ReplayTime = 2.5f;
                            if (bTorchCpu) { vse_data.ReplayTime = 3.0f; }

                            if (vse_data.TeeHeight_OnOff < 0) { vse_data.TeeHeight_OnOff = 1; }  // 기본 ON

                            // Writing the repaired data back lets the next load pass the check.
                            SaveSettingData();
                        }

                        // Unit choices are copied into UiOptionDR only when the system language is
                        // not Korean.
                        if (Application.systemLanguage != SystemLanguage.Korean)
                        {
                            UiOptionDR.Meter_Yard = (UiOptionDR.MeterYard)vse_data.Meter_Yard;
                            UiOptionDR.Speed_Unit = (UiOptionDR.SpeedUnit)vse_data.Speed;
                        }

                        if (vse_data.XdworksLog == 0) { bXdworksLog = false; }
                        else { bXdworksLog = true; }

                        // backSpinType
                        if (1 == vse_data.backSpinType)
                            HWSensor.bUseSEM = true;    // 백스핀 - Auto
                        else
                            HWSensor.bUseSEM = false;   // 백스핀 - Manual
                        // Returning here skips the default block below, which runs only after a
                        // failed or rejected read.
                        return;
                    }

                }
            }
            catch
            {
                // The exception is only logged; control continues to the defaults, which then
                // overwrite the file.
                Debug.LogError("try catch Error...  LoadData().. file read.. TELDANO_Setting.json");
            }
        }

        // Reached when the file is missing, too short, deserializes to null, or throws while being
        // read.
        vse_data = new TELDANO_SettingData();
        vse_data.TELDANOLogo_Ratio = SettingInfo.Instance.ProjectorWH;
        vse_data.ScreenLeftRight = 0;
        vse_data.CameraFrame = 120;
        vse_data.CameraFrameBack = 120;
        vse_data.ClubImageColor = 180;
        vse_data.PioIronDelayTime = 0.05f;
        vse_data.PioDriverDelayTime = 0.05f;
        vse_data.ReplayTime = 2.5f;
        vse_data.backSpinType = 0;
        vse_data.coursePlayerMax = 1;
        vse_data.accessServer = 0; // 0 허용  , 1 보안
        vse_data.playSpeed = 1; // 0:1.5배, 1:2배, 2:3배
        vse_data.videoSaveDay = 1; // 저장일자
        vse_data.drLightColor = 255;
        vse_data.drLightIntens = 2.5f;
        vse_data.ccLightColor = 255;
        vse_data.ccLightIntens = 0.6f;
        vse_data.ScreenLeftRight2 = 0;
        vse_data.concede = 2;
        vse_data.camera = 2;

        vse_data.TeeHeight_OnOff = 1;
        if (bTorchCpu) { vse_data.ReplayTime = 3.0f; }


        vse_data.Meter_Yard = 1;
        vse_data.Speed = 2;   // miles/h

        if (Application.systemLanguage != SystemLanguage.Korean)
        {
            UiOptionDR.Meter_Yard = (UiOptionDR.MeterYard)vse_data.Meter_Yard;
            UiOptionDR.Speed_Unit = (UiOptionDR.SpeedUnit)vse_data.Speed;
        }

        // This save also raises VSE_SettingDataChange.
        SaveSettingData();
    }

    /// <summary>
    /// Deletes any existing file and then writes the whole object as one JSON line. An exception is
    /// logged, and the change event is raised only when no exception occurs.
    /// </summary>
    public void SaveSettingData()
    {        
        if (System.IO.File.Exists(filePath))
        {
            System.IO.File.Delete(filePath);
        }
        try
        {
            System.IO.StreamWriter sw = System.IO.File.CreateText(filePath);
            if (null != sw)
            {
                string jsonData = Newtonsoft.Json.JsonConvert.SerializeObject(vse_data);
                sw.WriteLine(jsonData);
                sw.Close();
            }

            EventManager.Notify(EventEnum.VSE_SettingDataChange);  // V1.04.66  add  
        }

        catch
        {
            Debug.LogError("try catch Error..  SaveSettingData().. file write.. TELDANO_Setting.json");
        }
    }
    #endregion
    public void ScreenMoveInit()
    {
        if(null == vse_data)
        {
            Debug.LogError("Error...  ScreenMoveLeft()..  if(null == teldano_data)");
            return;
        }
        vse_data.ScreenLeftRight = 0;
        vse_data.ScreenLeftRight2 = 0;
        SaveSettingData();
    }

    public void ScreenMoveLeft()
    {
        if (null == vse_data) {
            Debug.LogError("Error...  ScreenMoveLeft()..  if(null == teldano_data)");
            return;
        }
        vse_data.ScreenLeftRight--;
        // Example: at (-10, -1) the offset is -250 - 5 = -255, which is under -250 and snaps to
        // (-10, 0) = -250. A further coarse step left from (-10, 0) gives -275 and also snaps
        // back, so -250 is the floor.
        if (vse_data.ScreenLeftRight * 25 + vse_data.ScreenLeftRight2 * 5  < -250)
        {
            vse_data.ScreenLeftRight = -10;
            vse_data.ScreenLeftRight2 = 0;
        }
        SaveSettingData();
    }
    public void ScreenMoveLeftSmall()
    {
        if (null == vse_data)
        {
            Debug.LogError("Error...  ScreenMoveLeft()..  if(null == teldano_data)");
            return;
        }
        vse_data.ScreenLeftRight2--;
        // Fine steps move 5 at a time. From (-9, -5) = -250, one more step gives -255, which snaps
        // to (-10, 0).
        if ((vse_data.ScreenLeftRight*25) + (vse_data.ScreenLeftRight2*5)   < -250)
        {
            vse_data.ScreenLeftRight = -10;
            vse_data.ScreenLeftRight2 = 0;
        }
        SaveSettingData();
    }
    public void ScreenMoveRight()
    {
        if (null == vse_data)
        {
            Debug.LogError("Error...  ScreenMoveRight()..  if(null == teldano_data)");            
            return;
        }
        vse_data.ScreenLeftRight++;

        // Mirrors the left clamp: any sum above 250 snaps to (10, 0) = 250.
        if (vse_data.ScreenLeftRight * 25 + vse_data.ScreenLeftRight2 * 5  > 250)
        {
            vse_data.ScreenLeftRight = 10;
            vse_data.ScreenLeftRight2 = 0;
        }
        SaveSettingData();
    }
    public void ScreenMoveRightSmall()
    {
        if (null == vse_data)
        {
            Debug.LogError("Error...  ScreenMoveRight()..  if(null == teldano_data)");
            return;
        }
        vse_data.ScreenLeftRight2++;

        if (vse_data.ScreenLeftRight * 25 + vse_data.ScreenLeftRight2 * 5   > 250)
        {
            vse_data.ScreenLeftRight = 10;
            vse_data.ScreenLeftRight2 = 0;
        }
        SaveSettingData();
    }

    public bool GetSecretMode()
    {
        return bSecretMode;
    }
    /// <summary>
    /// Not saved to the file, but it still raises the change event so listeners can react.
    /// </summary>
    public void SetSecretMode(bool active)
    {
        bSecretMode = active;
        EventManager.Notify(EventEnum.VSE_SettingDataChange);
    }

    public int GetRealGame_18_Flag()
    {
        if (null == vse_data)
        {
            Debug.LogError("Error... GetRealGame_18_Flag()...  if(null == teldano_data)..");
            // Before loading, this falls back to 1, the 18-hole setting.
            return 1;       // 평소에는 1   0이면 9홀
        }
        return vse_data.RealGame_18_Flag;
    }

    public bool GetAutoReplay()
    {
        return bAutoReplay;
    }

    public void SetAutoReplay(bool active)
    {
        bAutoReplay = active;
    }

    /// <summary>
    /// The index is stored unchecked. UiOptionDR is not updated here; in this class that happens
    /// only in LoadData.
    /// </summary>
    public void SetMeterYard(int idx)
    {
        if (null == vse_data)
        {
            Debug.LogError("Error...  SetMeterYard()..  if(null == teldano_data)");
            return;
        }
        else
        {
            vse_data.Meter_Yard = idx;
        }
        SaveSettingData();
    }

    public void SetSpeed(int idx)
    {
        if (null == vse_data)
        {
            Debug.LogError("Error...  SetSpeed()..  if(null == teldano_data)");
            return;
        }
        else
        {
            vse_data.Speed = idx;
        }
        SaveSettingData();
    }

    public Define.CAMERA_MODE GetCameraMode()
    {
        // Unlike the other accessors, this has no null check, so it requires LoadData to have run.
        return (Define.CAMERA_MODE)vse_data.camera;
    }


    /// <summary>
    /// Changes only memory; the value reaches the file only when a later call saves.
    /// </summary>
    public void SetCameraMode(int nMode)
    {
        vse_data.camera = nMode;
    }

    public void SetProMode(bool bIsOn)
    {
        // Mirrored into the static Define.bIsPromode so code reading it sees the same state;
        // neither copy is saved.
        bIsPromode = bIsOn;
        Define.bIsPromode = bIsOn;
    }

    public bool GetProModeOn()
    { 
        return bIsPromode;
    }
}

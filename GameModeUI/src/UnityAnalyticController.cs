/*
 * Keeps a daily tally of played games in PlayerPrefs. Each game is a GameDataDaily record of mode,
 * name and player count, written as comma-separated fields and joined with '/' into one string,
 * next to a running player total. LoadAllData reads both back, and SaveAllData appends a record
 * and rewrites both keys. SendAllDataAndInit counts records by their display key and then empties
 * the tally.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;

public class UnityAnalyticController
{
    private struct GameDataDaily
    {
        public Define.GameMode gameMode;
        public string ccName;
        public int playerCount;

        private static readonly char[] splitSmall = new char[] { ',' };
        /// <summary>
        /// Shared by all GetString calls, which clear it by setting Length to 0, so its content
        /// holds only until the next call.
        /// </summary>
        private static StringBuilder builder = new StringBuilder();

        /// <summary>
        /// Reads the fields in the order GetString writes them; e.g. "2,abc,4" gives mode value 2,
        /// ccName "abc" and 4 players. Fewer than three fields throws.
        /// </summary>
        public static UnityAnalyticController.GameDataDaily Parse(string str)
        {
            int idx = 0;
            string[] strs = str.Split(splitSmall);

            UnityAnalyticController.GameDataDaily gameData = new UnityAnalyticController.GameDataDaily();
            gameData.gameMode = (Define.GameMode)int.Parse(gameData.GetValue(idx++, strs));
            gameData.ccName = gameData.GetValue(idx++, strs);
            gameData.playerCount = int.Parse(gameData.GetValue(idx++, strs));

            return gameData;
        }

        /// <summary>
        /// The result ends with a trailing comma because bLast is never passed; Parse reads only
        /// the first three fields, so the extra empty one is ignored.
        /// </summary>
        public string GetString()
        {
            builder.Length = 0;
            this.AddValue(builder, ((int)this.gameMode).ToString());
            this.AddValue(builder, this.ccName);
            this.AddValue(builder, this.playerCount.ToString());

            return builder.ToString();
        }

        private string GetValue(int idx, string[] values)
        {
            return values[idx];
        }

        private void AddValue(StringBuilder builder, string data, bool bLast = false)
        {
            builder.Append(data);

            if (!bLast)
            {
                builder.Append(",");
            }
        }

        /// <summary>
        /// Grouping key for counting; e.g. a record with name abc and 4 players gives the mode's
        /// enum name followed by " - abc - 4P".
        /// </summary>
        public string GetKeyValue()
        {
            return this.gameMode.ToString() + " - " + this.ccName + " - " + this.playerCount.ToString() + "P";
        }
    }

    /// <summary>
    /// Separates whole records in the stored string, while splitSmall separates fields within one.
    /// </summary>
    private static readonly char[] splitBig = new char[] { '/' };

    private int totalPlayerCountDaily;
    private List<GameDataDaily> dailyDataList;

    public void SendLog(Define.GameMode gameMode, string ccName, int playerCount)
    {
        if (!this.IsRightProjectToSave())
        {
            return;
        }
    }

    private bool IsRightProjectToSave() {
        return true;
    }

    /// <summary>
    /// Returns true, and stores the current date, when no date was saved or the day of the month
    /// differs; e.g. stored 5th and now 6th counts as a change.
    /// </summary>
    private bool IsChangedDay()
    {
        bool bChanged = true;
        if (PlayerPrefs.HasKey(Define.lastSavedDailyDateKey))
        {
            DateTime lastTime = DateTime.Parse(PlayerPrefs.GetString(Define.lastSavedDailyDateKey));
            if (Mathf.Abs(DateTime.Now.Day - lastTime.Day) <= 0)
            {
                bChanged = false;
            }
            else
            {
                PlayerPrefs.SetString(Define.lastSavedDailyDateKey, DateTime.Now.ToString());
            }
        }
        else
        {
            PlayerPrefs.SetString(Define.lastSavedDailyDateKey, DateTime.Now.ToString());
        }

        return bChanged;
    }


    /// <summary>
    /// Must run before SaveAllData or SendAllDataAndInit, because dailyDataList starts null.
    /// </summary>
    private void LoadAllData()
    {
        this.totalPlayerCountDaily = this.LoadTotalPlayerCountDaily();
        this.dailyDataList = this.LoadGameDataDailyList();

        OutputDebug.Log("Load All Log Data");
    }

    private void SaveAllData(Define.GameMode gameMode, string ccName, int playerCount)
    {
        this.totalPlayerCountDaily += playerCount;
        this.dailyDataList.Add(new GameDataDaily()
        {
            gameMode = gameMode,
            ccName = ccName,
            playerCount = playerCount
        });

        // The whole list is rewritten on each save, with records joined by '/' and no trailing
        // separator.
        string str = "";
        for (int idx = 0, count = this.dailyDataList.Count; idx < count; idx++)
        {
            str += this.dailyDataList[idx].GetString();

            if (idx < count - 1)
            {
                str += UnityAnalyticController.splitBig[0];
            }
        }

        PlayerPrefs.SetInt(Define.lastSavedDailyCountKey, this.totalPlayerCountDaily);
        PlayerPrefs.SetString(Define.lastSavedDailyGameDataKey, str);
        // Writes both keys to disk together.
        PlayerPrefs.Save();

        OutputDebug.Log("Save All Log Data");
    }

    private void SendAllDataAndInit()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("UID", SystemInfo.deviceUniqueIdentifier);
        dic.Add("DailyPlayer", this.totalPlayerCountDaily);

        OutputDebug.Log("Send All Data And Init");

        Dictionary<string, int> gameDic = new Dictionary<string, int>();
        // Each value is the number of matching records; e.g. three matching records give 3.
        for (int idx = 0, count = dailyDataList.Count; idx < count; idx++)
        {
            string key = this.dailyDataList[idx].GetKeyValue();
            if (!gameDic.ContainsKey(key))
            {
                gameDic.Add(key, 1);
            }
            else
            {
                gameDic[key]++;
            }
        }

        foreach (var pair in gameDic)
        {
            dic.Add(pair.Key, pair.Value);
        }



        // Resets only the in-memory tally; the PlayerPrefs keys keep their last saved values until
        // SaveAllData rewrites them.
        this.totalPlayerCountDaily = 0;
        this.dailyDataList.Clear();
    }


    /// <summary>
    /// Returns 0 when no total was ever saved.
    /// </summary>
    private int LoadTotalPlayerCountDaily()
    {
        if (!PlayerPrefs.HasKey(Define.lastSavedDailyCountKey))
        {
            return 0;
        }

        return PlayerPrefs.GetInt(Define.lastSavedDailyCountKey);
    }

    private List<GameDataDaily> LoadGameDataDailyList()
    {
        if (!PlayerPrefs.HasKey(Define.lastSavedDailyGameDataKey))
        {
            return new List<GameDataDaily>();
        }

        List<GameDataDaily> datas = new List<GameDataDaily>();
        string[] strs = PlayerPrefs.GetString(Define.lastSavedDailyGameDataKey).Split(splitBig);
        for (int idx = 0, count = strs.Length; idx < count; idx++)
        {
            // Entries are parsed in stored order, so the list keeps the order in which games were
            // saved.
            GameDataDaily gameData = GameDataDaily.Parse(strs[idx]);

            datas.Add(gameData);

        }


        return datas;
    }
}

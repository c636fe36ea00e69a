using System;
using System.IO;
using UnityEngine;

/// <summary>
/// A data folder of a test's own for the time of one call: root/Program_Data with root/XML beside it
/// holding a copy of the shipped XML files, and root/persistent as the persistent data path. The
/// settings file is loaded there first, as ProjectUI does at start.
/// </summary>
public static class GameFiles
{
    public static void Use(Action<string> test)
    {
        string root = Path.Combine(Path.GetTempPath(), "game_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(root + "/XML");
        Directory.CreateDirectory(root + "/persistent");
        foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XML")))
            File.Copy(file, root + "/XML/" + Path.GetFileName(file));
        StandIn.DataPath = root + "/Program_Data";
        StandIn.PersistentDataPath = root + "/persistent";
        try
        {
            VSE_Setting.i.LoadData();
            test(root);
        }
        finally
        {
            StandIn.DataPath = null;
            StandIn.PersistentDataPath = null;
            UtilUnit.Meter_Yard = 0;
            UtilUnit.Speed_Unit = 0;
            Define.bIsPromode = false;
            Directory.Delete(root, true);
        }
    }

    /// <summary>
    /// The round and its players read from the folder in use, as Stroke loads them.
    /// </summary>
    public static void LoadRound(int players)
    {
        new RoundInfo();
        RoundInfo.Load().TheNumberOfPlayer = players;
        PlayerInfo.Instance = null;
        PlayerInfo.Load(players);
    }
}

using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// Part 006's GSPI tee and keypad: the keypad's object as a scene holds it, its port from
// XML/autoteeup.xml, the device played on a pty pair.
[Collection("Engine")]
public class KeypadTeeTests
{
    [Fact]
    public void KeysCallTheTopCallbackAndTeeHeightsGoToTheDevice()
    {
        GameFiles.Use(root =>
        {
            using (new GameHost(withServer: false))
            using (var pair = new SerialPair("gspi_tee"))
            {
                string xml = root + "/XML/autoteeup.xml";
                File.WriteAllText(xml, File.ReadAllText(xml).Replace("COM3", pair.ProgramPort));
                GameFiles.LoadRound(1);
                var pressed = new List<string>();
                foreach (AutoTee.KeyType key in System.Enum.GetValues(typeof(AutoTee.KeyType)))
                    AutoTee.SetInputCallback(key, () => pressed.Add(key.ToString()));
                AutoTee.AddInputCallback(AutoTee.KeyType.Up, () => pressed.Add("Up on top"));

                var keypad = new GameObject("AutoTee").AddComponent<AutoTee_GSPI>();
                StandIn.Frame();
                // Connected, the device's own mode is turned off.
                Assert.Equal("\u0002O000\u0003", pair.Read(6));
                void Press(string keys, int count)
                {
                    pair.Device.Write(keys);
                    Assert.True(StandIn.RunUntil(() => { Thread.Sleep(20); return pressed.Count == count; }, 300));
                }
                foreach (char key in "123456")
                    Press(key.ToString(), pressed.Count + 1);
                AutoTee.RemoveInputCallback(AutoTee.KeyType.Up);
                Press("2", 7);
                Assert.Equal(new[] { "Grid", "Up on top", "Down", "Left", "Right", "Function", "Up" }, pressed);

                // Heights 0..50 are steps 5..10.
                AutoTee.SetTeeHeight(0);
                AutoTee.SetTeeHeight(35);
                AutoTee.SetTeeHeight(50);
                Assert.Equal("\u0002L005\u0003\u0002L008\u0003\u0002L010\u0003", pair.Read(18));

                // The bottom bar's tee buttons step the player's height by 10 (within 0..50) and show it.
                var bottom = new GameObject("UI_Basic_Bottom").AddComponent<UI_Basic_Bottom>();
                StandIn.Wire(bottom);
                RoundInfo.Instance.NowPlayer = 1;
                PlayerInfo.Instance.SetTeeHeight(1, 25);
                bottom.OnClickTeeUp();
                bottom.OnClickTeeDown();
                Assert.Equal(25, PlayerInfo.Instance.GetTeeHeight(1));
                Assert.Equal("25mm", bottom.transform.Find("teeHeightLabel").GetComponent<UILabel>().text);
                Assert.Equal("\u0002L008\u0003\u0002L007\u0003", pair.Read(12));

                // Leaving, the device's own mode is turned back on.
                Object.Destroy(keypad.gameObject);
                StandIn.Frame();
                Assert.Equal("\u0002C000\u0003", pair.Read(6));
            }
        });
    }
}

using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Part 006's GSPI tee and keypad, held by the game scene (2.Strokes) with its port from XML/autoteeup.xml, the device
// played on a pty pair: a round's strokes answer its keys and send it their tee heights.
[Collection("Engine")]
public class KeypadTeeTests
{
    [Fact]
    public void ARoundTeesUpOnTheDeviceAndAnswersItsKeys()
    {
        GameModeTests.InGameFolder(game =>
        {
            using (var pair = new SerialPair("gspi_tee"))
            {
                string xml = Application.dataPath + "/../XML/autoteeup.xml";
                File.WriteAllText(xml, File.ReadAllText(xml).Replace("COM3", pair.ProgramPort));
                Stroke round = GameSelectTests.StartGame(game, 0);
                // Connected, the device's own mode is turned off; the tee-up raises the tee to the player's 30 mm (step 8 of 5..10).
                // The home game played before had it too, and turned its mode back on at its end.
                Assert.Equal(30, PlayerInfo.Instance.GetTeeHeight(1));
                Assert.EndsWith("\u0002C000\u0003\u0002O000\u0003\u0002L008\u0003", pair.Sent(36));

                // The up key moves the aim; the function key tees the ball up again.
                pair.Device.Write("2");
                Assert.True(StandIn.RunUntil(() => { Thread.Sleep(5); return game.Logged("SAM MoveIP CurrentIP"); }, 300));
                pair.Device.Write("6");
                Assert.Equal("\u0002L008\u0003", pair.Sent(6));

                // The round finished from its menu, the GUI scene comes alone and the device's own mode is turned back on.
                round.forceOnClickMenuButton();
                UICamera.Click(GUIManager.Instance.GetUI<UI_Menu>().transform.Find("OnFinishRoundBtn").gameObject);
                UICamera.Click(GUIManager.Instance.GetUI<UI_Common_Popup>().transform.Find("OkBtn").gameObject);
                Assert.Equal("\u0002C000\u0003", pair.Sent(6));
                Assert.Equal("3.GUI", SceneManager.GetActiveScene().name);
            }
        });
    }
}

/*
 * Checks the settings store end to end through its file: the defaults written at first use, the
 * setters' values surviving a reload from disk, the clamp on the screen offset, and the repair of
 * old or broken files. Each test runs inside GameFiles.Use, whose callback receives the root
 * folder that holds the persistent file.
 */
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

// Part 006's own settings (VSE_Setting): JSON in the persistent data path, written with defaults when
// missing, changed by the option screens' setters and read back at the next start.
[Collection("Engine")]
public class GameSettingTests
{
    [Fact]
    public void TheSettingsAreWrittenWithDefaultsChangedAndReadBack()
    {
        GameFiles.Use(root =>
        {
            string file = root + "/persistent/TELDANO_Setting.json";
            VSE_Setting setting = VSE_Setting.i;
            // Reading the JSON straight from disk shows that first access to the instance wrote
            // the file, not just filled the object.
            Assert.Equal(1, (int)JObject.Parse(File.ReadAllText(file))["Meter_Yard"]);
            Assert.Equal(2, setting.vse_data.Speed);
            Assert.Equal(2f, setting.vse_data.concede);

            setting.SetMeterYard(0);
            setting.SetSpeed(1);
            // The assertions fit a 25 px step and a 5 px small step: 2 × 25 − 3 × 5 = 35, the
            // length read back after the reload.
            setting.ScreenMoveRight();
            setting.ScreenMoveRight();
            setting.ScreenMoveLeftSmall();
            setting.ScreenMoveLeftSmall();
            setting.ScreenMoveLeftSmall();
            setting.SetProMode(true);
            setting.SetSecretMode(true);
            Assert.True(Define.bIsPromode);

            // LoadData reads the file again, so the checks below prove that each setter saved its
            // value.
            setting.LoadData();
            Assert.Equal(0, setting.vse_data.Meter_Yard);
            Assert.Equal(1, setting.vse_data.Speed);
            Assert.Equal(35, setting.GetScreenMoveLength());
            // Loading also pushes the units into the static UiOptionDR and UtilUnit fields.
            Assert.Equal(UiOptionDR.MeterYard.Meter, UiOptionDR.Meter_Yard);
            Assert.Equal(1, UtilUnit.Speed_Unit);
            Assert.True(setting.GetProModeOn());
            Assert.True(setting.GetSecretMode());
        });
    }

    [Fact]
    public void TheScreenMovesNoFurtherThan250PixelsEitherWay()
    {
        GameFiles.Use(root =>
        {
            VSE_Setting setting = VSE_Setting.i;
            setting.ScreenMoveLeftSmall();
            for (int i = 0; i < 10; i++)
                setting.ScreenMoveLeft();
            // −5 and then ten steps of −25 would reach −255, so the value stops at −250.
            Assert.Equal(-250, setting.GetScreenMoveLength());
            Assert.Equal(0, setting.vse_data.ScreenLeftRight2);

            setting.ScreenMoveRightSmall();
            for (int i = 0; i < 19; i++)
                setting.ScreenMoveRight();
            // −250 + 5 + 19 × 25 = 230; one more step would reach 255, which is held at 250.
            Assert.Equal(230, setting.GetScreenMoveLength());
            setting.ScreenMoveRight();
            Assert.Equal(250, setting.GetScreenMoveLength());
            Assert.Equal(0, setting.vse_data.ScreenLeftRight2);

            setting.ScreenMoveInit();
            Assert.Equal(0, setting.GetScreenMoveLength());
        });
    }

    [Fact]
    public void AnOlderOrEmptyFileIsRepairedWithDefaults()
    {
        GameFiles.Use(root =>
        {
            string file = root + "/persistent/TELDANO_Setting.json";
            // A file from before the camera and tee-height settings: the rest is reset, but the
            // kept values stay.
            File.WriteAllText(file, "{\"Meter_Yard\":0,\"Speed\":0,\"CameraFrame\":60,\"CameraFrameBack\":60,\"ClubImageColor\":10," +
                "\"ScreenLeftRight\":3,\"ScreenLeftRight2\":1,\"concede\":1.5,\"coursePlayerMax\":4,\"videoSaveDay\":30,\"XdworksLog\":0}");
            VSE_Setting setting = VSE_Setting.i;
            setting.LoadData();
            // Meter_Yard, CameraFrame and the screen offset fall back to their defaults, while
            // concede, coursePlayerMax and videoSaveDay keep the file's values.
            Assert.Equal(1, setting.vse_data.Meter_Yard);
            Assert.Equal(120, setting.vse_data.CameraFrame);
            Assert.Equal(0, setting.GetScreenMoveLength());
            Assert.Equal(2, setting.vse_data.camera);
            Assert.Equal(1, setting.vse_data.TeeHeight_OnOff);
            Assert.Equal(1.5f, setting.vse_data.concede);
            Assert.Equal(4, setting.vse_data.coursePlayerMax);
            Assert.Equal(30, setting.vse_data.videoSaveDay);
            Assert.False(setting.bXdworksLog);
            // The repaired settings are written back to disk, now with the camera field added.
            Assert.Equal(2, (int)JObject.Parse(File.ReadAllText(file))["camera"]);

            // A file that cannot be read is written anew with the defaults.
            File.WriteAllText(file, "{\"Speed\":0,\"concede\":");
            setting.LoadData();
            // The truncated file's Speed of 0 is lost and the default 2 is used.
            Assert.Equal(2, setting.vse_data.Speed);
            Assert.Equal(2f, (float)JObject.Parse(File.ReadAllText(file))["concede"]);
        });
    }
}

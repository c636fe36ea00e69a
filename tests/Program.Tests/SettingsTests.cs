/*
 * Checks how settings, the client conf file, units, texts and course tables are read and written.
 * Tests that write files go through InDataFolder, which points StandIn.DataPath at a fresh
 * temporary folder so the code reads and writes there instead of the shipped data. Tests that
 * change global state (UtilUnit's unit choice, the thread's culture) put it back in a finally
 * block, so tests that run later see the defaults.
 */
using System;
using System.IO;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

// Part 006's settings: Setting.xml (SettingInfo), the client conf file (ClientConfig through Config),
// the unit choice (UtilUnit), and the text and course tables (TextLoader, CCInfo).
[Collection("Engine")]
public class SettingsTests
{
    // A data folder of its own (root/Program_Data, with root/XML beside it) for the time of one call.
    private static void InDataFolder(Action<string> test)
    {
        // A GUID-named root keeps each call's files apart. The Data folder is made beforehand
        // because the conf file is written there, as the later File.Exists check expects.
        string root = Path.Combine(Path.GetTempPath(), "settings_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(root + "/XML");
        Directory.CreateDirectory(root + "/Program_Data/StreamingAssets/Data");
        // From here on, Setting.xml is looked up in root/XML, beside the data path, and the conf
        // file under root/Program_Data/StreamingAssets/Data.
        StandIn.DataPath = root + "/Program_Data";
        try
        {
            test(root);
        }
        finally
        {
            // The data path is reset before the recursive delete, so later tests read the shipped
            // files again.
            StandIn.DataPath = null;
            Directory.Delete(root, true);
        }
    }

    [Fact]
    public void TheShippedSettingAndClientFilesAreRead()
    {
        // No data folder is set here, so these values come from the shipped files.
        SettingInfo setting = SettingInfo.Instance;
        Assert.Equal(Define.SENSOR_TYPE.SENSOR_DEFAULT, setting.sensor);
        Assert.Equal(Define.Language.ENG, setting.language);
        Assert.Equal(1, setting.ProjectorWH);
        Assert.Equal(1, setting.AutoTeeUp);

        // LoadConfig fills ClientConfig's static fields, so it has to run before they are read.
        ClientConfig.LoadConfig();
        Assert.Equal(1, ClientConfig.Version);
        Assert.Equal("node.server.example", ClientConfig.API_Server);
        Assert.Equal(3014, ClientConfig.API_Port);
        Assert.Equal("127.0.0.1", ClientConfig.Local_Server);
        Assert.Equal(3015, ClientConfig.Local_Port);
        Assert.Equal("", ClientConfig.SerialNumber);
    }

    [Fact]
    public void MissingSettingsAreWrittenWithTheirDefaultsAndReadBack()
    {
        InDataFolder(root =>
        {
            string xml = root + "/XML/Setting.xml";
            // AutoTeeUp is missing, so constructing SettingInfo both returns its default of 1 and
            // writes that node into the file, as the next assert checks.
            File.WriteAllText(xml, "<Setting><Sensor>4</Sensor><Language>1</Language><ProjectorWH>2</ProjectorWH></Setting>");
            Assert.Equal(1, new SettingInfo().AutoTeeUp);
            Assert.Equal("1", XDocument.Load(xml).Root.Element("AutoTeeUp").Value);

            // An empty node is replaced, not joined by a second one.
            File.WriteAllText(xml, "<Setting><Sensor>1</Sensor><AutoTeeUp /><Language>2</Language><ProjectorWH>1</ProjectorWH></Setting>");
            Assert.Equal(1, new SettingInfo().AutoTeeUp);
            // The empty node is removed and the new one is added at the end, which gives this
            // exact order.
            Assert.Equal("<Setting><Sensor>1</Sensor><Language>2</Language><ProjectorWH>1</ProjectorWH><AutoTeeUp>1</AutoTeeUp></Setting>",
                XDocument.Load(xml).ToString(SaveOptions.DisableFormatting));

            // The conf file's defaults (its read fallback for Local_Server differs).
            ClientConfig.LoadConfig();
            // With no conf file in the temporary folder, LoadConfig writes one with its defaults;
            // Version comes back as 0.
            Assert.Equal(0, ClientConfig.Version);
            Assert.Equal("192.168.0.2", ClientConfig.Local_Server);
            Assert.Equal("", ClientConfig.SerialNumber);
            Assert.True(File.Exists(root + "/Program_Data/StreamingAssets/Data/ClientConfig.conf"));
        });
    }

    [Fact]
    public void ConfigValuesAreReadByTheirTypeAndFallBackWhenMissingOrEmpty()
    {
        string file = Path.Combine(Path.GetTempPath(), "config_" + Guid.NewGuid().ToString("N") + ".conf");
        // Each line covers one case: 1, 0 and "true" as booleans, "1F" as hex, a quoted string, an
        // empty value and a repeated key.
        File.WriteAllText(file, "Sound = 1\nMute = 0\nNight = true\nColor = 1F\nName = \"Lake\"\nPort =\nLevel = 2\nLevel = 3\n");
        try
        {
            var cfg = new Config(file);
            Assert.True(cfg.Read("Sound", false));
            Assert.False(cfg.Read("Mute", true));
            Assert.True(cfg.Read("Night", false));
            // With the third argument true, "1F" is read as hex: 1×16 + 15 = 31.
            Assert.Equal(31, cfg.Read("Color", 0, true));
            Assert.Equal("Lake", cfg.Read("Name", ""));
            // "Port =" has no value, so the default 3015 is returned.
            Assert.Equal(3015, cfg.Read("Port", 3015));
            // The last line wins.
            Assert.Equal(3, cfg.Read("Level", 0));
            Assert.Equal(7, cfg.Read("Missing", 7));
            // A file that does not exist also gives the default rather than an error.
            Assert.Equal(7, new Config(file + ".none").Read("Level", 7));
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void UnitsFollowTheOptionsChoice()
    {
        // Meter_Yard and Speed_Unit are static, so the finally block sets both back to 0 for other
        // tests.
        try
        {
            // Metres and m/s, as the options start.
            UtilUnit.Meter_Yard = 0;
            UtilUnit.Speed_Unit = 0;
            // In metres every conversion returns its input unchanged, e.g. 150 stays 150.
            Assert.Equal(150f, UtilUnit.GetRangeUI(150f));
            Assert.Equal("m", UtilUnit.GetRangeUnit());
            Assert.Equal(10f, UtilUnit.GetFeetHeight(10f));
            Assert.Equal("m", UtilUnit.GetHeightUnit());
            Assert.Equal(50f, UtilUnit.GetSpeed(50f));
            Assert.Equal("m/s", UtilUnit.GetSpeedUnit());

            // Yards (heights in feet) and mph, then km/h.
            UtilUnit.Meter_Yard = 1;
            UtilUnit.Speed_Unit = 2;
            // 150 m × 1.09361 = 164.04 yd, compared to two decimals.
            Assert.Equal(164.04f, UtilUnit.GetRange(150f), 2);
            Assert.Equal("yd", UtilUnit.GetRangeUnit());
            Assert.True(UtilUnit.GetVector2(new Vector2(10f, 100f)) == new Vector2(10.9361f, 109.361f));
            // With 0 passed, the vector comes back unchanged even though Meter_Yard is 1.
            Assert.True(UtilUnit.GetVector2(new Vector2(10f, 100f), 0) == new Vector2(10f, 100f));
            // 10 m × 3.2808 = 32.81 ft.
            Assert.Equal(32.81f, UtilUnit.GetFeetHeight(10f), 2);
            Assert.Equal("ft", UtilUnit.GetHeightUnit());
            // 50 m/s × 2.237 = 111.85 mph; after the switch to 1, 50 × 3.6 = 180 km/h.
            Assert.Equal(111.85f, UtilUnit.GetSpeed(50f), 2);
            Assert.Equal("mph", UtilUnit.GetSpeedUnit());
            UtilUnit.Speed_Unit = 1;
            Assert.Equal(180f, UtilUnit.GetSpeed(50f), 3);
            Assert.Equal("km/h", UtilUnit.GetSpeedUnit());

            // Putting lengths: yards to feet, and feet and inches from metres or yards.
            Assert.Equal(15f, UtilUnit.GetFeet(5f));
            // 2.8 m is 9.19 ft: 9 ft, and 0.19 × 12 ≈ 2 in. With true, 3.5 yd is 10.5 ft, shown as
            // 10ft 6in.
            Assert.Equal("9ft 2in", UtilUnit.GetFeetInchUI(2.8f, false));
            Assert.Equal("10ft 6in", UtilUnit.GetFeetInchUI(3.5f, true));
        }
        finally
        {
            UtilUnit.Meter_Yard = 0;
            UtilUnit.Speed_Unit = 0;
        }
    }

    [Fact]
    public void TextsAndACourseAreReadForTheSetLanguage()
    {
        Assert.Equal("Green", TextLoader.Get(20049));
        Assert.Equal("Green", TextLoader.GetAttributeText(Define.GroundAttributes.green));
        Assert.Equal("Green", TextLoader.GetAttributeText(Define.GroundAttributes.green));

        // The course file is StreamingAssets/CCInfo/Wingedfoot/Wingedfoot.xml. holeData is indexed
        // by hole number, so index 18 is valid with a count of 18.
        CCInfo cc = CCInfo.Load("Wingedfoot");
        Assert.Equal("Wingedfoot", cc.CCName);
        Assert.Equal(3, cc.Level);
        Assert.Equal(18, cc.TheNumberOfHole);
        Assert.Equal(18, cc.holeData.Count);
        Assert.Equal(4, cc.holeData[1].Par);
        Assert.Equal(3, cc.holeData[3].Par);
        Assert.Equal(5, cc.holeData[18].Par);
        Assert.Equal(225f, cc.windAngle);
        Assert.Equal(3.5f, cc.windSpeed);
        Assert.Equal(Define.WindType.Normal, cc.windType);
    }

    [Fact]
    public void ASettingsFileNamedThroughTwoParentFoldersIsMadeInTheFolderThatTheyReach()
    {
        // The root does not exist yet, so LoadFile has to create the folders itself.
        string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        try
        {
            // a/b/../.. leads back to the root, so the file is made in root/c. No folder a is
            // made, which shows the path is resolved before any folder is created.
            XMLBase.LoadFile(root + "/a/b/../../c/f.xml");
            Assert.True(File.Exists(root + "/c/f.xml"));
            Assert.False(Directory.Exists(root + "/a"));
        }
        finally
        {
            Directory.Delete(root, true);
        }
    }

    [Fact]
    public void UnderACommaDecimalCultureTheCoursesWindAndThePhysicsTablesReadAsShipped()
    {
        // Drag, lift and side at 40 m/s and 2000 rpm, from the P_C?_0.dat tables read as shipped.
        float cd, cl, cs, deCd, deCl, deCs;
        // These values are read under the current culture and serve as the reference for the de-DE
        // reads below.
        new Foundation.Coefficient().SpinCoefficient_Interpolation(new Vector3(40f, 0f, 0f), new Vector3(2000f, 0f, 0f), out cd, out cl, out cs);
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        try
        {
            // "3.5" would read as 35 with the dot as the thousands separator.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            Assert.Equal(3.5f, CCInfo.Load("Wingedfoot").windSpeed);
            string course = Application.streamingAssetsPath + "/CCInfo/Wingedfoot/Wingedfoot.xml";
            Assert.Equal(3.5f, XMLBase.LoadFile(course).GetFloat("CCInfo/WindSpeed", 0));
            // The same inputs must give the same coefficients under de-DE, so the tables are
            // parsed independently of the culture.
            new Foundation.Coefficient().SpinCoefficient_Interpolation(new Vector3(40f, 0f, 0f), new Vector3(2000f, 0f, 0f), out deCd, out deCl, out deCs);
            Assert.Equal(cd, deCd);
            Assert.Equal(cl, deCl);
            float rolling = 1f;
            // Get_CF sets rolling through the ref argument; 1.15 is the expected value under
            // de-DE.
            new Foundation.PhysicalMaterial().Get_CF(1.25f, ref rolling);
            Assert.Equal(1.15f, rolling, 4);
        }
        finally
        {
            // CurrentCulture belongs to the thread, so it is restored for the tests that run after
            // this one.
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void EveryGroundNameHasItsTextAndOthersTheDefault()
    {
        // Several grounds share one text: treetrunk, concrete and Building all give "Obstacle",
        // while outofbound and apron give "Other".
        Assert.Equal("Tee", TextLoader.GetAttributeText(Define.GroundAttributes.teeground));
        Assert.Equal("Bunker", TextLoader.GetAttributeText(Define.GroundAttributes.bunker));
        Assert.Equal("Fairway", TextLoader.GetAttributeText(Define.GroundAttributes.fairway));
        Assert.Equal("Light Rough", TextLoader.GetAttributeText(Define.GroundAttributes.lightrough));
        Assert.Equal("Rough", TextLoader.GetAttributeText(Define.GroundAttributes.heavyrough));
        Assert.Equal("Water Hazard", TextLoader.GetAttributeText(Define.GroundAttributes.waterhazard));
        Assert.Equal("Hazard", TextLoader.GetAttributeText(Define.GroundAttributes.Hazard));
        Assert.Equal("Obstacle", TextLoader.GetAttributeText(Define.GroundAttributes.treetrunk));
        Assert.Equal("Obstacle", TextLoader.GetAttributeText(Define.GroundAttributes.concrete));
        Assert.Equal("Obstacle", TextLoader.GetAttributeText(Define.GroundAttributes.Building));
        Assert.Equal("Other", TextLoader.GetAttributeText(Define.GroundAttributes.outofbound));
        Assert.Equal("Other", TextLoader.GetAttributeText(Define.GroundAttributes.apron));
        // An unknown key returns a message that contains the key rather than throwing.
        Assert.Equal("There is no KEY : 1", TextLoader.Get(1));
    }

    [Fact]
    public void ANextCourseReplacesTheHolesAndItsWindTurnsWithinACircle()
    {
        // Wingedfoot is loaded first, so the Lake load has to replace its 18 holes rather than add
        // to them.
        Assert.Equal(18, CCInfo.Load("Wingedfoot").holeData.Count);
        InDataFolder(root =>
        {
            string folder = root + "/Program_Data/StreamingAssets/CCInfo/Lake";
            Directory.CreateDirectory(folder);
            // WindDir -90 is expected as windAngle 270 (-90 + 360), and WindRandomType 0 as
            // WindType.None.
            File.WriteAllText(folder + "/Lake.xml", "<CCInfo><CCName>Lake</CCName><Text>0</Text><Level>1</Level><Intro>0</Intro>" +
                "<WindDir>-90</WindDir><WindSpeed>0</WindSpeed><WindRandomType>0</WindRandomType><Course><TheNumberOfHole>2</TheNumberOfHole>" +
                "<Hole1><Par>3</Par></Hole1><Hole2><Par>5</Par></Hole2></Course></CCInfo>");
            CCInfo cc = CCInfo.Load("Lake");
            Assert.Equal(2, cc.holeData.Count);
            Assert.Equal(5, cc.holeData[2].Par);
            Assert.Equal(270f, cc.windAngle);
            Assert.Equal(Define.WindType.None, cc.windType);
        });
    }
}

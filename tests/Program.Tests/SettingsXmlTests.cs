/*
 * Exercises XMLBase, which opens a settings file by path, creating it if absent, and reads or
 * writes values by slash-separated element paths with a fallback for missing or unparsable text.
 * It also covers XMLParser, which reads text by '>'-separated paths.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Xunit;

// Part 004's settings files read and written by xpath, and its parser of xml text.
public class SettingsXmlTests
{
    [Fact]
    public void AMissingFileIsCreatedAndTheValuesSetAreSavedAndReadBack()
    {
        // A fresh folder name for each run keeps runs apart, and the whole folder is deleted
        // afterwards.
        string root = Path.Combine(Path.GetTempPath(), "xml_" + Guid.NewGuid().ToString("N"));
        // Named from the data folder, as the game names its settings.
        string path = root + "/Program_Data/../XML/Option.xml";
        try
        {
            XMLBase xml = XMLBase.LoadFile(path);
            // The ".." cancels Program_Data, so the file is created at root/XML/Option.xml.
            Assert.True(File.Exists(root + "/XML/Option.xml"));
            // A newly created file has no value yet, so the fallback 5 comes back.
            Assert.Equal(5, xml.GetInt("Option/Sound/Volume", 5));

            xml.SetValue("Option/Sound/Volume", 7);
            // A leading slash reaches the same root: the saved text has Mute under the same Sound
            // element.
            xml.SetValue("/Option/Sound/Mute", true);
            xml.SetValue("Option/Scale", 1.5f);
            // Setting Volume again replaces its value rather than adding a second element.
            xml.SetValue("Option/Sound/Volume", 8);
            xml.SaveAndClose();

            // Booleans are written as "True" and the float as "1.5".
            Assert.Equal("<Option><Sound><Volume>8</Volume><Mute>True</Mute></Sound><Scale>1.5</Scale></Option>",
                XDocument.Load(root + "/XML/Option.xml").ToString(SaveOptions.DisableFormatting));
            XMLBase saved = XMLBase.LoadFile(path);
            Assert.Equal(8, saved.GetInt("Option/Sound/Volume"));
            Assert.True(saved.GetBoolean("Option/Sound/Mute"));
            Assert.Equal(1.5f, saved.GetFloat("Option/Scale"));
        }
        finally
        {
            Directory.Delete(root, true);
        }
    }

    [Fact]
    public void AFileIsReadByPathAndTextNotOfTheTypeGivesTheFallback()
    {
        string path = Path.Combine(Path.GetTempPath(), "xml_" + Guid.NewGuid().ToString("N") + ".xml");
        File.WriteAllText(path, "<CCInfo Id=\"7\"><CCName>Lake</CCName><Par>ten</Par><WindDir/><Night>1</Night></CCInfo>");
        try
        {
            XMLBase xml = XMLBase.LoadFile(path);
            Assert.Equal("Lake", xml.GetString("CCInfo/CCName"));
            Assert.Equal("7", xml.GetAttribute("CCInfo", "Id"));
            Assert.Null(xml.GetAttribute("CCInfo", "Level"));
            // "ten" is not an integer, so the fallback 4 is returned.
            Assert.Equal(4, xml.GetInt("CCInfo/Par", 4));
            // An empty element also gives the fallback.
            Assert.Equal(90f, xml.GetFloat("CCInfo/WindDir", 90f));
            // Only "true" or "false" is a boolean.
            Assert.False(xml.GetBoolean("CCInfo/Night"));
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void ParserReadsTheTextAfterItsFirstCharacterByArrowPaths()
    {
        // The first character, here a byte-order mark, is skipped before parsing.
        XMLNode node = new XMLParser().Parse("\uFEFF<Shot><Ball><Speed>70</Speed></Ball></Shot>");
        Assert.Equal("70", node.GetValue("Shot>Ball>Speed"));
        Assert.Null(node.GetValue("Shot>Club"));
    }
}

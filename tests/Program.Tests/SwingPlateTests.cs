using System.IO;
using UnityEngine;
using Xunit;
using eUI = NewUIManager.eUI;

// Part 006's swing plate, held by the game scene (2.Strokes) with its port from XML/SwingPlate.xml, its tilts sent
// through part 004's plate driver to the device played on a pty pair.
[Collection("Engine")]
public class SwingPlateTests
{
    [Fact]
    public void TheTeeUpLevelsThePlateTheLieTiltsItAndLeavingLevelsIt()
    {
        GameModeTests.InGameFolder(game =>
        {
            using (var pair = new SerialPair("swing_plate"))
            {
                string xml = Application.dataPath + "/../XML/SwingPlate.xml";
                File.WriteAllText(xml, File.ReadAllText(xml).Replace("false", "true").Replace("COM4", pair.ProgramPort));
                // The range tees up for the driver: the plate is levelled.
                GameModeTests.StartDrivingRange(game);
                Assert.Equal("\u0002INIT\u0003", pair.Sent(6));

                // Ground rising 1 in 8 ahead (+z) and 1 in 16 to the left (+x), away from the range.
                var data = new TerrainData { heightmapResolution = 33, size = new Vector3(32f, 8f, 32f) };
                var heights = new float[33, 33];
                for (int z = 0; z < 33; z++)
                    for (int x = 0; x < 33; x++)
                        heights[z, x] = z / 32f * 0.5f + x / 32f * 0.25f;
                data.SetHeights(0, 0, heights);
                var terrain = new GameObject("Terrain");
                terrain.transform.position = new Vector3(984f, 0f, -16f);
                terrain.AddComponent<Terrain>().terrainData = data;
                terrain.AddComponent<TerrainCollider>();
                StandIn.Frame();
                // Pitch atan(0.25 / 2) = 7.1 and roll atan(0.125 / 2) = 3.6 degrees: both outside the
                // dead band, so front-left by (7 + 3) × rate 5.
                SwingPlate.SetPlate(new Vector3(1000f, 3f, 0f), Vector3.forward);
                Assert.Equal("\u0002NE050\u0003", pair.Read(7));
                // Aimed the other way, down the slope and to the right.
                SwingPlate.SetPlate(new Vector3(1000f, 3f, 0f), Vector3.back);
                Assert.Equal("\u0002SW050\u0003", pair.Read(7));

                // Leaving the game, the plate is levelled.
                NewUIManager.I.ShowUI(eUI.GoHomePopup);
                HomeProgramTests.Click(eUI.GoHomePopup, "OK");
                Assert.Equal("\u0002INIT\u0003", pair.Sent(6));
            }
        });
    }
}

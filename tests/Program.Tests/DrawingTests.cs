using System.Collections.Generic;
using System.Reflection;
using GestureRecognizer;
using UnityEngine;
using Vectrosity;
using Xunit;

// Part 006's replay-screen pen (DrawingTouch), as the kiosk scene holds it: lines drawn with the mouse, the drawing
// menu's buttons, and shapes matched by the gesture recognizer and redrawn.
[Collection("Engine")]
public class DrawingTests
{
    private static List<Vector2> Triangle()
    {
        var points = new List<Vector2>();
        Vector2[] corners = { new Vector2(400, 200), new Vector2(600, 200), new Vector2(500, 400), new Vector2(400, 200) };
        for (int c = 0; c < 3; c++)
            for (int s = 0; s < 10; s++)
                points.Add(Vector2.Lerp(corners[c], corners[c + 1], s / 10f));
        points.Add(corners[3]);
        return points;
    }

    private static void Drag(List<Vector2> points)
    {
        StandIn.MoveMouse(points[0]);
        StandIn.PressKey(KeyCode.Mouse0);
        StandIn.Frame();
        foreach (Vector2 p in points)
        {
            StandIn.MoveMouse(p);
            StandIn.Frame();
        }
        StandIn.ReleaseKey(KeyCode.Mouse0);
        StandIn.Frame();
    }

    [Fact]
    public void DrawnLinesUndoRedoAndClearAndATriangleIsRecognisedAndRedrawn()
    {
        KioskTests.Kiosk(game =>
        {
            // A guest's range at the kiosk, with its in-game overlay, whose replay pen draws while it shows.
            KioskTests.StartRegistered(game);
            KioskTests.GuestAtTheMenu();
            UICamera.Click(UiModeSelect.i.transform.Find("1_btnDrivingRange").gameObject);
            Assert.True(StandIn.RunUntil(() => DrivingRange.i != null && DrivingRange.i._CurrentState == "READYTOSHOT", 900));
            UiRoot.ShowUI(UiRoot.UI.InGame, true);
            StandIn.Frame();
            DrawingTouch drawing = DrawingTouch.i;
            Transform menu = UiInGame.i.rootDrawingSubMenu.transform;
            var lines = (List<VectorLine>)typeof(DrawingTouch).GetField("listVecLine", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(drawing);

            // A stroke with one bend keeps its ends and the point where the sharpest turn's segment starts.
            var stroke = new List<Vector2>();
            for (int s = 0; s <= 10; s++) stroke.Add(new Vector2(100 + 20 * s, 100));
            for (int s = 1; s <= 10; s++) stroke.Add(new Vector2(300, 100 + 20 * s));
            Drag(stroke);
            Assert.Single(lines);
            Assert.Equal(new[] { new Vector2(100, 100), new Vector2(280, 100), new Vector2(300, 300) }, lines[0].points2);

            // A closed stroke with corners is matched (on a worker thread) and redrawn as a triangle.
            Drag(Triangle());
            Assert.True(StandIn.RunUntil(() => { System.Threading.Thread.Sleep(10); return game.Logged("] Triangle"); }, 100));
            Assert.Equal(2, lines.Count);
            Assert.Equal(new[] { new Vector2(500, 400), new Vector2(400, 200), new Vector2(600, 200), new Vector2(500, 400) }, lines[1].points2);

            // Undo hides the last line and redo shows it again; clear removes all.
            UICamera.Click(menu.Find("3_btnUndo").gameObject);
            Assert.Equal(0, lines[1].color.a);
            UICamera.Click(menu.Find("4_btnRedo").gameObject);
            Assert.Equal(255, lines[1].color.a);
            var first = lines[0];
            UICamera.Click(menu.Find("2_btnClear").gameObject);
            Assert.Empty(lines);
            Assert.True(first.isDestroyed);
        }, withAssets: true);
    }
}

using System.Collections.Generic;
using GestureRecognizer;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The side jobs the scenes hold where their callers look for them: in the game scene (2.Strokes) the
    /// keypad tee (AutoTee_GSPI, port from XML/autoteeup.xml) and the swing plate (SwingPlate_GSPI,
    /// XML/SwingPlate.xml) that the strokes drive, and the swing recorder's link (SwingMovie) on the object
    /// that takes the mode's manager, with the swing-motion screen it opens; in the kiosk scene (Intro) the
    /// replay pen's clear, undo and redo buttons and the shapes its recognizer knows.
    /// </summary>
    public static class SideJobScenes
    {
        // Called with the game scene's GUI manager before it wakes (it registers the screens under it then).
        public static void Strokes(Transform gui)
        {
            var screen = new GameObject(typeof(UI_Game_SwingMotion).Name);
            screen.SetActive(false);
            screen.transform.SetParent(gui);
            screen.AddComponent<UI_Game_SwingMotion>();
            new GameObject("AutoTee").AddComponent<AutoTee_GSPI>();
            new GameObject("SwingPlate").AddComponent<SwingPlate_GSPI>();
            Object.FindObjectOfType<SceneLoader>().gameObject.AddComponent<SwingMovie>();
        }

        // The pen's menu items 2 to 4 (the digit first, as the pen's handler reads it), and the shapes by the names it redraws.
        public static void Kiosk()
        {
            UiInGame inGame = Object.FindObjectOfType<UiInGame>(true);
            DrawingTouch drawing = inGame.GetComponentInChildren<DrawingTouch>(true);
            foreach (string name in new[] { "2_btnClear", "3_btnUndo", "4_btnRedo" })
            {
                var button = new GameObject(name).AddComponent<UIButton>();
                button.transform.SetParent(inGame.rootDrawingSubMenu.transform);
                button.onClick.Add(new EventDelegate(drawing, "btnDrawingMenu_FromReplayUi", button.gameObject));
            }
            var circle = new List<Vector2>();
            for (int n = 0; n < 24; n++)
                circle.Add(new Vector2(Mathf.Sin(n * Mathf.PI / 12f), Mathf.Cos(n * Mathf.PI / 12f)));
            drawing.recognizer.patterns.AddRange(new[]
            {
                Shape("Triangle", new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0.5f, 1f)),
                Shape("Square", new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(1f, 1f), new Vector2(0f, 1f)),
                Shape("Square1", new Vector2(0.5f, 0f), new Vector2(1f, 0.5f), new Vector2(0.5f, 1f), new Vector2(0f, 0.5f)),
                Shape("Circle", circle.ToArray()),
            });
        }

        // A closed line through the corners, ten points along each side.
        private static GesturePattern Shape(string id, params Vector2[] corners)
        {
            var line = new GestureLine();
            for (int c = 0; c < corners.Length; c++)
                for (int s = 0; s < 10; s++)
                    line.points.Add(Vector2.Lerp(corners[c], corners[(c + 1) % corners.Length], s / 10f));
            line.points.Add(corners[0]);
            var pattern = new GesturePattern { id = id };
            pattern.gesture.lines.Add(line);
            return pattern;
        }
    }
}

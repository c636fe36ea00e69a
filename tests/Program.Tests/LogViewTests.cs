using System.Collections.Generic;
using BRAVATIA.Event;
using UnityEngine;
using Xunit;

// Part 006's debug views: the error log viewer (LogUI, which no scene or call names: built alone), the six screen-log
// lines (ScreenLog, as the game scene holds it) and the debug hotkeys (TestCoder, which nothing calls).
[Collection("Engine")]
public class LogViewTests
{
    // A component on an object that starts inactive, wired as a scene gives it, then enabled.
    private static T InScene<T>(string name) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        StandIn.Wire(component);
        go.SetActive(true);
        return component;
    }

    private static string Label(Component owner, string field) { return owner.transform.Find(field).GetComponent<UILabel>().text; }

    [Fact]
    public void TheLogViewerShowsLoggedErrorsAndPagesThroughThem()
    {
        using (new GameHost(withServer: false))
        {
            var view = InScene<LogUI>("LogUI");
            Debug.Log("only a note");
            Debug.LogError("first error");
            Debug.LogException(new System.InvalidOperationException("second"));
            Assert.Equal("first error", Label(view, "logStringLabel"));
            Assert.Equal("1/2", Label(view, "countLabel"));
            view.NextLog();
            Assert.Contains("second", Label(view, "logStringLabel"));
            Assert.Equal("Exception", Label(view, "logTypeLabel"));
            Assert.Equal("2/2", Label(view, "countLabel"));
            view.Delete();
            Assert.Equal("1/1", Label(view, "countLabel"));
            view.DeleteAll();
            Assert.False(view.transform.Find("uiRoot").gameObject.activeSelf);

            // Disabled, it hears nothing.
            view.gameObject.SetActive(false);
            Debug.LogError("unseen");
            view.gameObject.SetActive(true);
            Debug.LogError("seen");
            Assert.Equal("seen", Label(view, "logStringLabel"));
            Assert.Equal("1/1", Label(view, "countLabel"));
        }
    }

    [Fact]
    public void ScreenLogLinesAreSetByEventAndHotkeysCallTheirCallbacks()
    {
        GameModeTests.InGameFolder(game =>
        {
            // The range's ball tells the game scene's screen log its ground values as it starts; indexes past the six are ignored.
            GameModeTests.StartDrivingRange(game);
            ScreenLog screen = ScreenLog.i;
            Assert.StartsWith("cf : ", screen.logo2.text);
            EventManager.Notify(EventEnum.ScreenLog, 6, "dropped");
            screen.Log5("five");
            Assert.Equal("five", screen.logo5.text);

            var called = new List<string>();
            System.Action f1 = () => called.Add("F1");
            TestCoder.Instance.SetCallback(KeyCode.F1, f1);
            // One callback a key and one key a callback: later ones are ignored.
            TestCoder.Instance.SetCallback(KeyCode.F1, () => called.Add("other"));
            TestCoder.Instance.SetCallback(KeyCode.F2, f1);
            TestCoder.Instance.SetCallback(KeyCode.F3, () => called.Add("F3"));
            foreach (KeyCode key in new[] { KeyCode.F1, KeyCode.F2, KeyCode.F3 })
            {
                StandIn.PressKey(key);
                StandIn.Frame();
                StandIn.ReleaseKey(key);
                StandIn.Frame();
            }
            TestCoder.Instance.RemoveCallback(KeyCode.F3);
            StandIn.PressKey(KeyCode.F3);
            StandIn.Frame();
            Assert.Equal(new[] { "F1", "F3" }, called);
            TestCoder.Destroy();
        });
    }
}

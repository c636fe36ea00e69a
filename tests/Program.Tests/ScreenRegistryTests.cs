using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Part 006's three screen registries (NewUIManager, UiRoot, GUIManager), each with a few of the
// program's screens under it as a scene holds them.
[Collection("Engine")]
public class ScreenRegistryTests
{
    private static T Child<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go.AddComponent<T>();
    }

    private static GameObject Button(GameObject parent, string name, MonoBehaviour target, string method, params object[] args)
    {
        var button = Child<UIButton>(parent, name);
        button.onClick.Add(new EventDelegate(target, method, args));
        return button.gameObject;
    }

    private static void LoadScene(string name, System.Action build)
    {
        StandIn.RegisterScene(name, build);
        StandIn.LoadFirstScene(name);
        StandIn.Frame();
    }

    [Fact]
    public void NewUIManagerSwitchesTheScreensThatRegisteredThemselves()
    {
        using (var host = new GameHost(withServer: false))
        {
            NewUIManager manager = null;
            LoadScene("NewUI", () =>
            {
                manager = new GameObject("NewUIManager").AddComponent<NewUIManager>();
                Child<NewUILoading>(manager.gameObject, "Loading");
                Child<NewUIExitPopup>(manager.gameObject, "ExitPopup");
                Child<NewUIPowerOffPopup>(manager.gameObject, "PowerOffPopup");
            });
            var ui = manager.dicUi;
            Assert.Same(manager, NewUIManager.I);
            Assert.Equal(new[] { NewUIManager.eUI.Loading, NewUIManager.eUI.ExitPopup, NewUIManager.eUI.PowerOffPopup }, ui.Keys.ToArray());
            Assert.All(ui.Values, go => Assert.False(go.activeSelf));

            manager.ShowUI(NewUIManager.eUI.Loading);
            Assert.True(ui[NewUIManager.eUI.Loading].activeSelf && manager.bIsLoading);
            manager.ShowUI(NewUIManager.eUI.ExitPopup, hideAll: true);
            Assert.False(ui[NewUIManager.eUI.Loading].activeSelf || manager.bIsLoading);
            Assert.True(ui[NewUIManager.eUI.ExitPopup].activeSelf);
            manager.UISetActive(NewUIManager.eUI.ExitPopup, false);
            Assert.False(ui[NewUIManager.eUI.ExitPopup].activeSelf);

            // The power-off popup registered, but ShowUI has no case for it.
            manager.ShowUI(NewUIManager.eUI.PowerOffPopup);
            Assert.False(ui[NewUIManager.eUI.PowerOffPopup].activeSelf);
            Assert.True(host.Logged("Error...  ShowUI() : PowerOffPopup"));
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The mode-select scene that the first scene loads ("1.ChooseMode"): the projector screen, the
    /// screen registry and the home program's screens (intro, device connection and settings, sign-in,
    /// mode menu, course and players, the in-game bar and its popups), the device link and the game's
    /// data models. Each screen is a root under "UI Root" named as its NewUIManager.eUI key; its
    /// buttons are children named as the code reads them, with the handler the scene binds.
    /// </summary>
    public static class ChooseModeScene
    {
        public const string Name = "1.ChooseMode";

        public static void Register()
        {
            StandIn.RegisterScene(Name, Build);
        }

        private static void Build()
        {
            new GameObject("NewUIManager").AddComponent<NewUIManager>();
            new GameObject("VSEBLEManager").AddComponent<VSEBLEManager>();
            new GameObject("GameDataModel").AddComponent<GameDataModel>();
            new GameObject("UserDataModel").AddComponent<UserDataModel>();
            new GameObject("LocalShotDataManager").AddComponent<LocalShotDataManager>();
            // The projector screen, its in-game part off until a game has loaded (that part wants the game's GUI manager).
            GameObject prefab;
            if (StandIn.TryGetPrefab("Assets/Prefabs/ProjectUI.prefab", out prefab))
            {
                var holder = new GameObject("ProjectUIHolder");
                holder.SetActive(false);
                GameObject projectUI = Object.Instantiate(prefab, holder.transform);
                projectUI.name = "ProjectUI";
                projectUI.GetComponent<ProjectUI>().goInGame.SetActive(false);
                projectUI.transform.SetParent(null);
                Object.Destroy(holder);
            }
            var root = new GameObject("UI Root").transform;
            Screen<UiTooltipCloseBtn>(root, "TooltipCloseBtn");

            // The popups first: the intro opens the device-connect popup as it comes up.
            var powerOff = Screen<NewUIPowerOffPopup>(root, "PowerOffPopup");
            Button(powerOff, "PowerOff", "btnPowerOff");
            Button(powerOff, "ExitVSA", "btnExitVSA");
            Button(powerOff, "Update", "btnUpdate");
            Button(powerOff, "Cancel", "btnCancel");
            Screen<NewUIKioskInputBlock>(root, "InputBlock");
            Screen<NewUILoading>(root, "Loading");
            var connect = Screen<UIDeviceConnect>(root, "DeviceConnect", s => s.deviceItem = DeviceRows(s.transform));
            Button(connect, "ReScan", "btnReScan");
            Button(connect, "ShutDown", "btnShotDown");
            var settings = Screen<UIDeviceSettings>(root, "DeviceSettings", s => s.deviceItem = DeviceRows(s.transform));
            Button(settings, "ReFresh", "btnReFresh");
            Button(settings, "Disconnect", "BtnDisconnect");
            Button(settings, "Update", "BtnUpdate");
            Button(settings, "OK", "btnOK");
            Button(Screen<NewUIReConeect>(root, "DeviceReConnect"), "OK", "btnOk");
            Button(Screen<NewUIStatusDashboard>(root, "StatusDR"), "Back", "OnBtnBack");
            Screen<NewUIBattery>(root, "DeviceBattery");
            Button(Screen<NewUIDeviceUpdate>(root, "DeviceUpdate"), "Update", "BtnUpdate");

            var login = Screen<NewUILogin>(root, "Login");
            Button(login, "LogIn", "btnLogIn");
            Button(login, "ShutDown", "btnShotDown");

            var modes = Screen<NewUIModeSelect>(root, "ModeSelect", ModeButtons);
            Button(modes, "Stats", "btnStats");
            Button(modes, "Setting", "btnSetting");
            Button(modes, "DeviceSettings", "btnDeviceSettings");

            var intro = Screen<NewUIIntro>(root, "Intro");
            Button(intro, "Screen", "btnScreen");
            Button(intro, "ShutDown", "btnShotDown");
        }

        // A screen's root under the UI root: its fields set before it wakes, as the scene holds them.
        private static T Screen<T>(Transform root, string name, System.Action<T> wire = null) where T : MonoBehaviour
        {
            var go = new GameObject(name);
            go.SetActive(false);
            go.transform.SetParent(root);
            T screen = go.AddComponent<T>();
            wire?.Invoke(screen);
            go.SetActive(true);
            return screen;
        }

        // A button under the screen whose onClick calls the screen's handler (with the button itself
        // for a handler that takes the pressed object).
        private static GameObject Button(MonoBehaviour screen, string name, string method, bool passSelf = false)
        {
            var go = new GameObject(name);
            go.transform.SetParent(screen.transform);
            go.AddComponent<UISprite>();
            var button = go.AddComponent<UIButton>();
            button.onClick.Add(passSelf ? new EventDelegate(screen, method, go) : new EventDelegate(screen, method));
            return go;
        }

        // The ten rows of found devices; a row's click connects its device.
        private static UIScanDeviceItem[] DeviceRows(Transform screen)
        {
            var rows = new UIScanDeviceItem[10];
            for (int i = 0; i < rows.Length; i++)
            {
                var go = new GameObject("Device" + i);
                go.transform.SetParent(screen);
                rows[i] = go.AddComponent<UIScanDeviceItem>();
                go.AddComponent<UIButton>().onClick.Add(new EventDelegate(rows[i], "OnclickConnect"));
            }
            return rows;
        }

        // The seven mode buttons, named by their mode's number first as btnMode reads them.
        private static void ModeButtons(NewUIModeSelect menu)
        {
            string[] names = { "1.DrivingRange", "2.GreenAttack", "3.CourseTeeShot", "4.Course", "5.Putting", "6.Pro", "7.FieldTraining" };
            foreach (string name in names)
            {
                var entry = new NewUIModeSelect.CModeButton { button = Button(menu, name, "btnMode", true).GetComponent<UIButton>() };
                entry.On = Child(entry.button.transform, "On");
                entry.Off = Child(entry.button.transform, "Off");
                entry.Text = Child(entry.button.transform, "Text");
                menu.listBtnMode.Add(entry);
            }
        }

        private static GameObject Child(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            return go;
        }
    }
}

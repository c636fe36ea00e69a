using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using static Player.Scenes;

namespace Player
{
    /// <summary>
    /// The mode-select scene that the first scene loads ("1.ChooseMode"): the projector screen, the
    /// screen registry and the home program's screens (intro, device connection and settings, sign-in,
    /// mode menu, course and players, the in-game bar and its popups), the device link and the game's
    /// data models. Each screen is a root under "UI Root" named after its NewUIManager.eUI key; its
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
            var manager = new GameObject("NewUIManager").AddComponent<NewUIManager>();
            manager.gameObject.AddComponent<VSE_TypeJson>();
            new GameObject("VSEBLEManager").AddComponent<VSEBLEManager>();
            new GameObject("GameDataModel").AddComponent<GameDataModel>();
            new GameObject("UserDataModel").AddComponent<UserDataModel>();
            new GameObject("LocalShotDataManager").AddComponent<LocalShotDataManager>();
            // The GUI manager, awake before the projector screen, whose shot labels reach it in their Awake.
            new GameObject("GUIManager").AddComponent<GUIManager>();
            // The projector screen with its in-game HUD (the HUD's parts find the in-game bar as they wake).
            GameObject projectUI;
            if (StandIn.TryGetPrefab("Assets/Prefabs/ProjectUI.prefab", out projectUI))
                Object.Instantiate(projectUI).name = "ProjectUI";
            // What every shot's end reaches (Stroke.ShotEnd): the result screen's records and the shot upload (after the
            // projector screen, which reads the settings the upload's server is chosen by).
            new GameObject("UiResult").AddComponent<UiResult>();
            new GameObject("VCHttp").AddComponent<VCHttp>();
            // The screens sit under the registry's object, which outlives the scene (NewUIManager.Awake).
            var root = new GameObject("UI Root").transform;
            root.SetParent(manager.transform);
            Screen<UiTooltipCloseBtn>(root, "TooltipCloseBtn");

            // The popups first: the intro opens the device-connect popup as it comes up.
            var powerOff = Screen<NewUIPowerOffPopup>(root, "PowerOffPopup", s =>
            {
                s.bExitVSE = Button(s, "ExitVSA", "btnExitVSA").GetComponent<UIButton>();
                s.bUpdate = Button(s, "Update", "btnUpdate").GetComponent<UIButton>();
            });
            Button(powerOff, "PowerOff", "btnPowerOff");
            Button(powerOff, "Cancel", "btnCancel");
            Screen<UiPopupOkCancel>(root, "PopupOkCancel", s =>
            {
                s._2OkButton = Button(s, "Ok", "btnOk").GetComponent<UIButton>();
                s._2CancelButton = Button(s, "Cancel", "btnCancel").GetComponent<UIButton>();
            });
            Screen<UiNoticePowerOff>(root, "NoticePowerOff");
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
            Button(modes, "LogOut", "btnLogOut", true);

            InGameScreens(root);

            CourseScreens(root);

            Intro(root);
        }

        // The intro (its start connects the launch monitor) with its touch and power buttons.
        private static void Intro(Transform root)
        {
            var intro = Screen<NewUIIntro>(root, "Intro");
            Button(intro, "Screen", "btnScreen");
            Button(intro, "ShutDown", "btnShotDown");
        }

        // The course pickers (one course, or a round for several players) and the players' slots.
        private static void CourseScreens(Transform root)
        {
            new GameObject("ScreenLog").AddComponent<ScreenLog>();
            var course = Screen<NewUIModeSelectCourse>(root, "ModeSelectCourse", s =>
            {
                var info = new NewUIModeSelectCourse.btnCCInfo { uiButton = Button(s, "1.Wingedfoot", "btnCC", true).GetComponent<UIButton>() };
                info.uiButton.gameObject.AddComponent<UITexture>();
                s.listBtnCCInfo.Add(info);
                for (int i = 1; i <= 2; i++)
                    s.listBtnHoleCount.Add(Button(s, s.transform, i + "Holes", "btnHoleCount", true).GetComponent<UIButton>());
                for (int i = 1; i <= 4; i++)
                    s.listBtnTeePos.Add(Button(s, s.transform, i + "Tee", "btnTeePos", true).GetComponent<UIButton>());
            });
            Button(course, "OK", "btnOK");
            Button(course, "Return", "btnReturn");

            // Three pages of course buttons, each named by its course's scene.
            var round = Screen<NewUIModeSelectCourseMultiPlay>(root, "ModeSelectCourseMultiPlay", s =>
            {
                string[][] pages = { new[] { "Wingedfoot", "DrivingrangeNew" }, new[] { "Course3" }, new[] { "Course4" } };
                foreach (string[] names in pages)
                {
                    var page = Child(s.transform, "Page" + s.listCourseList.Count).AddComponent<UiModeSelectCourseList>();
                    s.listCourseList.Add(page);
                    foreach (string name in names)
                    {
                        var button = Button(s, page.transform, name, "btnCC", true);
                        Child(button.transform, "textCC").AddComponent<UILabel>().text = name;
                        page.listBtnCCInfo.Add(new UiModeSelectCourseList.btnCCInfo { uiButtonSprite = button.AddComponent<UITexture>() });
                    }
                }
                for (int i = 1; i <= 4; i++)
                {
                    var hole = Button(s, s.transform, i + "Holes", "btnHoleCount", true);
                    hole.AddComponent<UITexture>();
                    s.listBtnHoleCount.Add(hole.GetComponent<UIButton>());
                    s.listBtnTeePos.Add(Button(s, s.transform, i + "Tee", "btnTeePos", true).GetComponent<UIButton>());
                }
            });
            foreach (string handler in new[] { "btnOK", "btnReturn", "btnCCLeft", "btnCCRight", "btnPopupOK" })
                Button(round, handler.Substring(3), handler);

            // The six player slots: a name input, a tee and a mulligan list, add and delete.
            Screen<NewUIPlayerSettingVC>(round.transform, "PlayerSetting", s =>
            {
                var slots = new List<NewUIPlayerSettingItemVC>();
                for (int i = 0; i < 6; i++)
                {
                    var slot = Child(s.transform, "Player" + (i + 1)).AddComponent<NewUIPlayerSettingItemVC>();
                    Set(slot, "guestNameInput", Child(slot.transform, "NameInput").AddComponent<UIInput>());
                    Set(slot, "teePosScr", Child(slot.transform, "TeePos").AddComponent<UI_CustomScroll_VC>());
                    Set(slot, "mulliganScr", Child(slot.transform, "Mulligan").AddComponent<UI_CustomScroll_VC>());
                    Button(slot, "AddGuest", "OnClickAddGuestBtn");
                    Button(slot, "Delete", "OnClickDeleteBtn");
                    slots.Add(slot);
                }
                Set(s, "playerItemList", slots);
            });
        }

        // A field the scene sets that the script keeps private ([SerializeField]).
        // The in-game bar and the screens it opens.
        private static void InGameScreens(Transform root)
        {
            var bar = Screen<NewUIInGame>(root, "InGame", s =>
            {
                s.listRoot.Add(Child(s.transform, "RootDR"));
                s.listRoot.Add(Child(s.transform, "RootRange"));
                s.rootArrowKeys = Child(s.transform, "ArrowKeys");
                for (int i = 1; i <= 4; i++)
                    Child(s.rootArrowKeys.transform, i.ToString()).AddComponent<UIButton>();
            });
            foreach (string handler in new[] { "btnMode", "btnAttackRange", "btnAiming", "btnMulligan", "btnClub", "btnOption", "btnResult", "btnScore" })
                Button(bar, handler.Substring(3), handler);

            var clubs = Screen<NewUIClubSelectDR>(root, "ClubSetting", s => s.tfRootButton = Child(s.transform, "Clubs").transform);
            foreach (string club in new[] { "Driver", "W3", "W4", "W5", "W6", "W7", "U2", "U3", "U4", "U5", "U7", "I3", "I4", "I5", "I6", "I7", "I8", "I9", "PW", "GW", "SW", "LW", "PUTTER" })
                Button(clubs, clubs.tfRootButton, club, "onClickClub", true);
            Button(clubs, "OK", "btnOK");
            Hidden(clubs);

            var options = Screen<NewUIOptionDR>(root, "OptionSetting", s =>
            {
                Transform length = Child(s.transform, "Length").transform, speed = Child(s.transform, "Speed").transform;
                for (int i = 0; i < 2; i++)
                    s.listBtnLenght.Add(Button(s, length, i.ToString(), "onClickLength", true).GetComponent<UIButton>());
                for (int i = 0; i < 3; i++)
                    s.listBtnSpeed.Add(Button(s, speed, i.ToString(), "onClickSpeed", true).GetComponent<UIButton>());
            });
            Button(options, "OK", "btnOK");
            Button(options, "Back", "btnBack");
            Button(options, "StatusDashboard", "onClickStatusDashboard");
            Button(options, "DeviceSettings", "btnDeviceSettings");
            Hidden(options);

            // The distance pickers: one button per distance, named by it.
            var greenAttack = Screen<NewUIGreenAttackRangeSelect>(root, "GA_RangeSelect", s =>
            {
                s.rootButton = Child(s.transform, "Ranges");
                for (int d = 40; d <= 200; d += 10)
                    Child(Button(s, s.rootButton.transform, d.ToString(), "btnSelectRange", true).transform, "Label").AddComponent<UILabel>();
            });
            Button(greenAttack, "OK", "btnOK");
            FieldTrainingPicker(root);
            // The putting practice's lengths, which the green's manager reads as it wakes (the screen hides itself).
            Screen<UiPuttingSetting>(root, "PuttingSetting");

            var goHome = Screen<NewUIGoHomePopup>(root, "GoHomePopup");
            Button(goHome, "OK", "btnOk");
            Button(goHome, "Cancel", "btnCancel");
            var exit = Screen<NewUIExitPopup>(root, "ExitPopup");
            Button(exit, "OK", "btnOk");
            Button(exit, "Cancel", "btnCancel");
            Button(exit, "Result", "btnResult");

            // The shot history: a row of twelve labels, copied into the list as it fills.
            var result = Screen<NewUIResult>(root, "Result", s =>
            {
                s.objItemPrefab = Child(s.transform, "ResultItem");
                s.objItemPrefab.SetActive(false);
                s.objItemPrefab.AddComponent<ResultItem>();
            });
            Button(result, "Home", "btnHome", true);
            Hidden(result);
        }

        // Field training's distance picker, which the mode reads at each tee-up.
        internal static void FieldTrainingPicker(Transform root)
        {
            var fieldTraining = Screen<NewUIFieldTrainingRangeSelect>(root, "FT_RangeSelect", s =>
            {
                s.rootButton = Child(s.transform, "Ranges");
                for (int d = 30; d <= 220; d += 10)
                {
                    var group = Child(Button(s, s.rootButton.transform, d.ToString(), "btnSelectRange", true).transform, "TextGroup");
                    group.AddComponent<UITable>();
                    Child(group.transform, "Label").AddComponent<UILabel>();
                    Child(group.transform, "Unit").AddComponent<UILabel>();
                }
            });
            Button(fieldTraining, "OK", "btnOK");
        }

        // A screen that does not hide itself is off once the scene has woken (and it has registered).
        private static void Hidden(MonoBehaviour screen)
        {
            UnityAction<Scene, LoadSceneMode> hide = null;
            hide = (scene, mode) =>
            {
                SceneManager.sceneLoaded -= hide;
                if (screen != null)
                    screen.gameObject.SetActive(false);
            };
            SceneManager.sceneLoaded += hide;
        }

        // A screen's root under the UI root: its fields set before it wakes, as the scene holds them.
        private static T Screen<T>(Transform root, string name, System.Action<T> wire = null) where T : MonoBehaviour
        {
            var go = new GameObject(name);
            go.transform.SetParent(root);
            T screen = go.AddComponent<T>();
            wire?.Invoke(screen);
            return screen;
        }

        // A button under the screen whose onClick calls the screen's handler (with the button itself
        // for a handler that takes the pressed object).
        private static GameObject Button(MonoBehaviour screen, string name, string method, bool passSelf = false)
        {
            return Button(screen, screen.transform, name, method, passSelf);
        }

        private static GameObject Button(MonoBehaviour screen, Transform parent, string name, string method, bool passSelf = false)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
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

using System;
using System.Collections.Generic;
using UnityEngine;
using static Player.Scenes;

namespace Player
{
    /// <summary>
    /// The kiosk build's first scene, "Intro" (the scene the code loads after starting the camera program,
    /// ExcuteCam): the kiosk's managers (network, user data, game data, tee device), the projector screen and
    /// the touch screen's Ui* screens under one UI root, with the buttons the screens read and click.
    /// </summary>
    public static class KioskScenes
    {
        public const string Scene = "Intro";

        public static void Register()
        {
            StandIn.RegisterPrefab("Assets/Prefabs/QRCode.prefab", () => new GameObject("QRCode").AddComponent<QRCodeEncodeController>().gameObject);
            StandIn.RegisterScene(Scene, IntroScene);
        }

        private static GameObject Part(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go;
        }

        private static T Part<T>(GameObject parent, string name) where T : Component
        {
            return Part(parent, name).AddComponent<T>();
        }

        // A button with its label child; a click calls target's method, with the button when passButton.
        private static UIButton Button(GameObject parent, string name, MonoBehaviour target = null, string method = null, bool passButton = true, string label = "Label")
        {
            var button = Part<UIButton>(parent, name);
            Part<UILabel>(button.gameObject, label);
            if (target != null)
                button.onClick.Add(passButton ? new EventDelegate(target, method, button.gameObject) : new EventDelegate(target, method));
            return button;
        }

        private static List<UIButton> Buttons(GameObject parent, MonoBehaviour target, string method, string label, params string[] names)
        {
            var list = new List<UIButton>();
            foreach (string name in names)
                list.Add(Button(parent, name, target, method, true, label));
            return list;
        }

        // A private serialized field, set as the scene file sets it.

        private static string[] Names(int from, int to, int step)
        {
            var names = new List<string>();
            for (int n = from; n <= to; n += step)
                names.Add(n.ToString());
            return names.ToArray();
        }

        private static void IntroScene()
        {
            // The game's assets, from the cache the asset loader (0.AssetLoader) filled on an earlier start.
            StandIn.TryGetPrefab("Assets/Prefabs/AssetBundleInfo.prefab", out GameObject assets);
            UnityEngine.Object.Instantiate(assets);
            // The screen registry, whose object outlives the scene with the screens under it, and the launch monitor's link.
            var manager = new GameObject("NewUIManager");
            manager.AddComponent<NewUIManager>();
            new GameObject("VSEBLEManager").AddComponent<VSEBLEManager>();
            // The kiosk's GUI manager with the kiosk score board, awake before the projector screen's shot labels, which reach it in theirs.
            var gui = new GameObject("GUIManager");
            gui.SetActive(false);
            var scoreCard = Part<UI_Game_ScoreCard18_View_VC>(gui, "ScoreCard18");
            scoreCard.kiosk_ui = true;
            var holes = new List<UILabel>();
            for (int hole = 1; hole <= 18; hole++)
                holes.Add(Part<UILabel>(scoreCard.gameObject, "Hole" + hole));
            Set(scoreCard, "holeCountLabel", holes);
            gui.AddComponent<GUIManager>();
            gui.AddComponent<GUIManagerKiosk>();
            gui.SetActive(true);

            StandIn.TryGetPrefab("Assets/Prefabs/ProjectUI.prefab", out GameObject projectUi);
            // The projector's intro: the logo and the touch-screen text, which the adverts move up.
            GameObject projectIntro = ((GameObject)UnityEngine.Object.Instantiate(projectUi)).GetComponent<ProjectUI>().goIntro;
            Part<UISprite>(projectIntro, "VSE_logo");
            Part(Part(projectIntro, "UIIntro"), "textTouchScreen");

            var managers = new GameObject("Managers");
            managers.AddComponent<VCHttp>();
            managers.AddComponent<UserDataModel>();
            managers.AddComponent<GameDataModel>();
            managers.AddComponent<AutoTeeUpWrapper>();
            managers.AddComponent<VSE_TypeJson>();
            managers.AddComponent<VCAdvertiaement>();
            new GameObject("LogText").AddComponent<LogText>();
            new GameObject("ScreenLog").AddComponent<ScreenLog>();

            var root = Part(manager, "UI Root");
            // The sensor network warning: one text per problem (socket, sensor IP, speed, socket while filming).
            var tooltip = Part<UiTooltipCloseBtn>(root, "TooltipCloseBtn");
            tooltip.listText = new List<GameObject>();
            for (int text = 0; text < 4; text++)
                tooltip.listText.Add(Part(tooltip.gameObject, "text" + text));
            Part<UiStatusDashboard>(root, "StatusDashboard");
            var popup = Part<UiPopupOkCancel>(root, "PopupOkCancel");
            popup._2OkButton = Button(popup.gameObject, "btnOk", popup, "btnOk", false);
            Part<UiProjectIntro>(root, "ProjectIntro");
            Part<UiRemainTimeAndShotCount>(root, "RemainTimeAndShotCount");
            SerialRegister(Part<UiSerialRegister>(root, "SerialRegister"));
            ScoreCard(Part<UiCourseScoreCard>(root, "CourseScoreCard"));
            var sleep = Part<UiSensorSleep>(root, "SensorSleep");
            sleep.tRestartWait = Part(Part(sleep.gameObject, "RestartWait"), "spinner").transform;
            sleep.btn_OK = Button(sleep.gameObject, "btnOK", sleep, "btnOK", false);

            // The touch intro is also the one a session's end returns to (eUI.Intro), which connects the launch monitor as it shows.
            var intro = Part<UiIntro>(root, "Intro");
            intro.gameObject.AddComponent<NewUIIntro>();
            Button(intro.gameObject, "btnScreen", intro, "btnScreen", false);
            Button(intro.gameObject, "btnShotDown", intro, "btnShotDown", false);

            var loginGo = Part(root, "Login");
            var login = loginGo.AddComponent<UiLogin>();
            login.btnGuestLogin = Button(loginGo, "btnGuestLogin", login, "btnLoginNotMember", false, "label");
            StandIn.TryGetPrefab("Assets/Prefabs/QRCode.prefab", out login.pfQRCode);

            var modeSelect = Part<UiModeSelect>(root, "ModeSelect");
            foreach (string mode in new[] { "1_btnDrivingRange", "2_btnGreenAttack", "3_btnCourseTeeShot", "4_btnCourse", "5_btnPutting", "6_btnPro", "7_btnFieldTraining" })
                Button(modeSelect.gameObject, mode, modeSelect, "btnMode", true, "Text");
            Button(modeSelect.gameObject, "btnLogOut", modeSelect, "btnLogOut");
            // Home hides the menu for the exit popup (UiRoot.btnHome, given the menu); return goes back to the game.
            modeSelect.buttonHome = Button(modeSelect.gameObject, "btnHome");
            modeSelect.buttonHome.onClick.Add(new EventDelegate(modeSelect, "btnHome", modeSelect.gameObject));
            modeSelect.buttonRetrun = Button(modeSelect.gameObject, "btnReturn", modeSelect, "btnReturn", false);
            Button(modeSelect.gameObject, "btnStats", modeSelect, "btnStats", false);
            Button(modeSelect.gameObject, "btnSetting", modeSelect, "btnSetting", false);
            // The mode the game's strokes read (NewUIModeSelect.I.mode), which this menu writes.
            Part<NewUIModeSelect>(root, "NewUIModeSelect");

            var course = Part<UiModeSelectCourse>(root, "ModeSelectCourse");
            course.listBtnHoleCount = Buttons(course.gameObject, course, "btnHoleCount", "Label", "1_9Hole", "2_18Hole");
            course.listBtnTeePos = Buttons(course.gameObject, course, "btnTeePos", "Label", "1_Tee", "2_Tee", "3_Tee");

            var multi = Part<UiModeSelectCourseMultiPlay>(root, "ModeSelectCourseMultiPlay");
            multi.listBtnHoleCount = Buttons(multi.gameObject, multi, "btnHoleCount", "Label", "1Hole", "2Hole", "3Hole", "4Hole");
            multi.listBtnTeePos = Buttons(multi.gameObject, multi, "btnTeePos", "Label", "1_Tee", "2_Tee", "3_Tee");
            foreach (UIButton b in multi.listBtnHoleCount)
                b.gameObject.AddComponent<UITexture>();
            for (int page = 0; page < 3; page++)
                multi.listCourseList.Add(Part<UiModeSelectCourseList>(multi.gameObject, "CourseList" + page));
            // The first page holds the course the game ships (CCInfo/Wingedfoot); a button is named after its course.
            var wingedfoot = Button(multi.listCourseList[0].gameObject, "Wingedfoot", multi, "btnCC", true, "textCC");
            multi.listCourseList[0].listBtnCCInfo.Add(new UiModeSelectCourseList.btnCCInfo { uiButtonSprite = wingedfoot.gameObject.AddComponent<UITexture>() });
            Button(multi.gameObject, "btnOK", multi, "btnOK", false);
            PlayerSetting(Part(multi.gameObject, "PlayerSetting"));

            InGame(Part(root, "InGame"));
            // The in-game bar that the shot screen (UiShotInfo) and a round's strokes reach: its menus of the range and the game.
            var bar = Part(root, "NewUIInGame");
            bar.SetActive(false);
            var newInGame = bar.AddComponent<NewUIInGame>();
            newInGame.listRoot.Add(Part(bar, "RootDR"));
            newInGame.listRoot.Add(Part(bar, "RootRange"));
            bar.SetActive(true);
            Part<UiClubSelectDR>(root, "ClubSelectDR");

            var option = Part<UiOptionDR>(root, "OptionDR");
            option.listBtnLenght = Buttons(option.gameObject, option, "onClickLength", "Label", "0", "1");
            option.listBtnSpeed = Buttons(option.gameObject, option, "onClickSpeed", "Label", "0", "1", "2");
            option.listBtnSecretMode = Buttons(option.gameObject, option, "onClickSecretMode", "Label", "0", "1");
            option.listBtnAutoReplay = Buttons(option.gameObject, option, "onClickAutoReplay", "Label", "0", "1");
            option.listBtnBallType = new List<UIButton> { Button(option.gameObject, "2pc", option, "onClickBallType_2pc", false), Button(option.gameObject, "3pc", option, "onClickBallType_3pc", false) };

            var greenAttack = Part(root, "GreenAttackRangeSelect");
            var greenButtons = Part(greenAttack, "rootButton");
            greenAttack.AddComponent<UiGreenAttackRangeSelect>().rootButton = greenButtons;
            Buttons(greenButtons, greenAttack.GetComponent<UiGreenAttackRangeSelect>(), "btnSelectRange", "Label", Names(10, 200, 10));

            var fieldTraining = Part(root, "FieldTrainingRangeSelect");
            var fieldButtons = Part(fieldTraining, "rootButton");
            fieldTraining.AddComponent<UiFieldTrainingRangeSelect>().rootButton = fieldButtons;
            Buttons(fieldButtons, fieldTraining.GetComponent<UiFieldTrainingRangeSelect>(), "btnSelectRange", "Label", Names(10, 230, 10));
            // The picker field training reads through the registry at each tee-up.
            ChooseModeScene.FieldTrainingPicker(root.transform);

            var putting = Part<UiPuttingSetting>(root, "PuttingSetting");
            putting.listBtnLenght = Buttons(putting.gameObject, putting, "btnRange", "label", Names(5, 30, 5));
            putting.listBtnSpeed = Buttons(putting.gameObject, putting, "btnSpeedLevel", "label", Names(1, 5, 1));

            var exit = Part<UiExitPopup>(root, "ExitPopup");
            Button(exit.gameObject, "btnOk", exit, "btnOk", false);
            Button(exit.gameObject, "btnCancel", exit, "btnCancel", false);

            var power = Part<UiPowerOffPopup>(root, "PowerOffPopup");
            power.bPowerOff = Button(power.gameObject, "btnPowerOff", power, "btnPowerOff", false);
            power.bUpdate = Button(power.gameObject, "btnUpdate", power, "btnUpdate", false);
            Button(power.gameObject, "btnCancel", power, "btnCancel", false);
            Button(option.gameObject, "btnStatusDashboard", option, "onClickStatusDashboard", false);

            var result = Part<UiResult>(root, "Result");
            for (int tab = 0; tab < 3; tab++)
            {
                result.listResultRoot.Add(Part(result.gameObject, "root" + tab));
                result.listResultRootSelect.Add(Part(result.gameObject, "rootSelect" + tab));
            }
            // The plots' guide lines (range, green attack, putting) as the touch screen's camera sees them, with the
            // metres each spans, and the putting plots' distance marks.
            result.uiCamera = Part<Camera>(root, "Camera");
            result.uiCamera.orthographic = true;
            result.uiCamera.orthographicSize = 1f;
            result.dummyDrivingRange = Guide(result.listResultRoot[0], 300f);
            result.dummyGreenAttack = Guide(result.listResultRoot[1], 10f);
            result.dummyPutting = Guide(result.listResultRoot[2], 2f);
            result.rangePutting1 = Part(result.listResultRoot[2], "rangePutting1");
            result.rangePutting2 = Part(result.listResultRoot[2], "rangePutting2");
            foreach (string mark in new[] { "0.5", "1", "1.5", "2" })
                Part<UILabel>(result.rangePutting1, mark);
            foreach (string mark in Names(1, 4, 1))
                Part<UILabel>(result.rangePutting2, mark);

            foreach (Type screen in new[]
            { typeof(UiLoding), typeof(UiNotice), typeof(UiNoticePowerOff), typeof(UiGoHomePopup),
            })
                Part(root, screen.Name.Substring(2)).AddComponent(screen);
            SideJobScenes.Kiosk();
        }

        // A plot's guide line: its base at the plot's foot, its end near the top, and the metres it spans.
        private static UiResult.ResultUiDummyInfo Guide(GameObject plot, float metres)
        {
            var guide = new UiResult.ResultUiDummyInfo { dummyBase = Part(plot, "dummyBase").transform, dummyEnd = Part(plot, "dummyEnd").transform, length = metres };
            guide.dummyBase.position = new Vector3(0f, -0.8f, 0f);
            guide.dummyEnd.position = new Vector3(0f, 0.8f, 0f);
            return guide;
        }

        // The course's player slots (six), each with its tee position and mulligan lists; the slots are set before the panel wakes.
        private static void PlayerSetting(GameObject go)
        {
            go.SetActive(false);
            var panel = go.AddComponent<UI_PlayerSetting_VC>();
            var items = new List<UI_PlayerSettingItem_VC>();
            for (int slot = 1; slot <= 6; slot++)
            {
                var item = Part<UI_PlayerSettingItem_VC>(go, "Player" + slot);
                Set(item, "teePosScr", Part<UI_CustomScroll_VC>(item.gameObject, "TeePos"));
                Set(item, "mulliganScr", Part<UI_CustomScroll_VC>(item.gameObject, "Mulligan"));
                items.Add(item);
            }
            Set(panel, "playerItemList", items);
            go.SetActive(true);
        }

        // The course score card: par, score and putts, and the O and X marks of each of the 18 holes.
        private static void ScoreCard(UiCourseScoreCard card)
        {
            card.listPar = new List<UILabel>();
            card.listScore = new List<UILabel>();
            card.listPutting = new List<UILabel>();
            card.listO = new List<GameObject>();
            card.listX = new List<GameObject>();
            for (int hole = 1; hole <= 18; hole++)
            {
                card.listPar.Add(Part<UILabel>(card.gameObject, "par" + hole));
                card.listScore.Add(Part<UILabel>(card.gameObject, "score" + hole));
                card.listPutting.Add(Part<UILabel>(card.gameObject, "putting" + hole));
                card.listO.Add(Part(card.gameObject, "O" + hole));
                card.listX.Add(Part(card.gameObject, "X" + hole));
            }
        }

        // The serial and licence key form: each input copies its text to its label, the confirm button sends them.
        private static void SerialRegister(UiSerialRegister form)
        {
            UIInput Input(string name, string onChange)
            {
                var input = Part<UIInput>(form.gameObject, name);
                input.onChange.Add(new EventDelegate(form, onChange));
                return input;
            }
            form.inputSerialNumber = Input("inputSerialNumber", "OnInputChange_Serial");
            form.inputLicenseKey1 = Input("inputLicenseKey1", "OnInputChange_LicenseKey1");
            form.inputLicenseKey2 = Input("inputLicenseKey2", "OnInputChange_LicenseKey2");
            form.inputLicenseKey3 = Input("inputLicenseKey3", "OnInputChange_LicenseKey3");
            form.inputLicenseKey4 = Input("inputLicenseKey4", "OnInputChange_LicenseKey4");
            form.btnConfirm = Button(form.gameObject, "btnConfirm", form, "OnBtnConfirm", false);
            form.btnBack = Button(form.gameObject, "btnBack", form, "OnBtnBack", false);
        }

        // The in-game overlay: the replay slider (its background and thumb), the cursors, the drawing and coach sub-menus.
        private static void InGame(GameObject go)
        {
            var inGame = go.AddComponent<UiInGame>();
            var slider = Part<UISlider>(go, "sldReplay");
            Part(slider.gameObject, "sprite_bg");
            slider.thumb = Part<UISprite>(slider.gameObject, "thumb").transform;
            Part(slider.thumb.gameObject, "draging");
            inGame.uiSldReplay = slider;
            inGame.rootDrawingSubMenu = Part(go, "rootDrawingSubMenu");
            // The replay's pen: its two pens and the colour list (its background, the chosen colour, then the four colours).
            var drawing = Part<GestureRecognizer.DrawingTouch>(go, "Drawing");
            drawing.recognizer = drawing.gameObject.AddComponent<GestureRecognizer.Recognizer>();
            Button(inGame.rootDrawingSubMenu, "0_btnPen", drawing, "btnDrawingMenu_FromReplayUi");
            Button(inGame.rootDrawingSubMenu, "1_btnPen", drawing, "btnDrawingMenu_FromReplayUi");
            var colors = Part<UISprite>(inGame.rootDrawingSubMenu, "btnColor").gameObject;
            Part<UISprite>(colors, "bg").gameObject.SetActive(false);
            Part<UISprite>(colors, "choice");
            foreach (string color in new[] { "5_btnWhite", "6_btnBlue", "7_btnGreen", "8_btnYellow" })
                Button(colors, color, drawing, "btnDrawingMenu_FromReplayUi").gameObject.AddComponent<RectTransform>();
            var ai = Part(go, "rootSubMenuAi");
            inGame.listRectSubMenuAi = new List<RectTransform>();
            for (int n = 0; n < 5; n++)
            {
                var item = Part(ai, n + "_btnAi");
                inGame.listRectSubMenuAi.Add(item.AddComponent<RectTransform>());
                item.AddComponent<UIButton>();
            }
            // The tooltip rests beside the screen's right edge.
            inGame.rectTooltip = Part(go, "tooltip").AddComponent<RectTransform>();
            inGame.rectTooltip.anchoredPosition = new Vector2(400f, 0f);
            // The menus of the practice and game modes, the replay and the swing analysis, and the aim arrows (1 to 4: up, down, left, right).
            for (int root = 0; root < 3; root++)
                inGame.listRoot.Add(Part(go, "root" + root));
            foreach (string menu in new[] { "btnMode", "btnClub", "btnOption", "btnResult", "btnAiming", "btnMulligan", "btnPuttingSetting" })
                Button(inGame.listRoot[0], menu, inGame, menu, false);
            // The arrows stand beside the overlay, which hides itself in its Awake before it lists them.
            inGame.rootArrowKeys = Part(go.transform.parent.gameObject, "rootArrowKeys");
            foreach (string arrow in Names(1, 4, 1))
                Part<UIButton>(inGame.rootArrowKeys, arrow);
            inGame.uiBtnUpload = Part<UIButton>(go, "btnUpload");
            Part<UISprite>(inGame.uiBtnUpload.gameObject, "icon");
        }
    }
}

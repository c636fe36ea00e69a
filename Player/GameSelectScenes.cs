using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static Player.Scenes;

namespace Player
{
    /// <summary>
    /// The game select scene (SelectGameScene) and the GUI scene (3.GUI) that a game returns to: the GUI
    /// manager with the select screens (mode, game type, player setup with its login window, course
    /// choice), the login and data holders, what the game code calls in every program (the kiosk link,
    /// the result screen, the range's club picker, the in-game bar), and in the GUI scene the admin
    /// login popup and its manager.
    /// </summary>
    public static class GameSelectScenes
    {
        public static void Register()
        {
            StandIn.RegisterScene("SelectGameScene", () => SelectScene(null));
            StandIn.RegisterScene("3.GUI", () => SelectScene(AdminLoginPopup));
        }

        private static void SelectScene(Action<Transform> morePopups)
        {
            new GameObject("APIHandle").AddComponent<APIHandle>();
            var publicHandle = new GameObject("PublicConnection").AddComponent<PublicHandle>();
            publicHandle.gameObject.AddComponent<PublicConnection>();
            // The game's data models, which the game started from here keeps its players and shots in.
            new GameObject("GameDataModel").AddComponent<GameDataModel>();
            new GameObject("UserDataModel").AddComponent<UserDataModel>();
            new GameObject("LocalShotDataManager").AddComponent<LocalShotDataManager>();
            // What the shared game code calls with every shot and at a round's end: the kiosk link and the result screen.
            new GameObject("VCHttp").AddComponent<VCHttp>();
            new GameObject("UiResult").AddComponent<UiResult>();
            ClubPicker();
            // The in-game bar a round's strokes reach (NewUIInGame.I): the one kept with the screen registry from the home
            // program, else one of its own under the registry's object (NewUIManager.I), which outlives the scene loads.
            if (UnityEngine.Object.FindObjectOfType<NewUIInGame>(true) == null)
                InGameBar(NewUIManager.I.transform);
            var gui = new GameObject("GUIManager");
            gui.SetActive(false);
            SelectGameMode(Screen<UI_SelectGameMode>(gui.transform));
            SelectGameType(Screen<UI_SelectGameType>(gui.transform));
            PlayerSetting(Screen<UI_PlayerSetting>(gui.transform));
            CCSetting(Screen<UI_CCSetting>(gui.transform));
            morePopups?.Invoke(gui.transform);
            // No projector screen here: the field is left empty, which the engine reads as a destroyed object.
            var none = new GameObject("None");
            UnityEngine.Object.DestroyImmediate(none);
            gui.AddComponent<GUIManager>()._ProjectUI = none;
            gui.SetActive(true);
            new GameObject("SelectGameScene").AddComponent<SelectGameScene>();
            if (morePopups != null)
                Set(new GameObject("AdminFeatureManager").AddComponent<AdminFeatureManager>(), "WarningObject", Child<UILabel>(gui.transform, "Warning").gameObject);
        }

        // The range's club picker, closed: a button per club, named as the picker reads them, and its OK (the range on a
        // course map sets it to the driver).
        private static void ClubPicker()
        {
            var picker = new GameObject("ClubSelectDR").AddComponent<UiClubSelectDR>();
            picker.tfRootButton = new GameObject("Clubs").transform;
            picker.tfRootButton.SetParent(picker.transform);
            foreach (string club in new[] { "Driver", "W3", "W4", "W5", "W6", "W7", "U2", "U3", "U4", "U5", "U7", "I3", "I4", "I5", "I6", "I7", "I8", "I9", "PW", "GW", "SW", "LW", "PUTTER" })
                Button(picker.tfRootButton, club, picker, "onClickClub", true);
            Button(picker.transform, "OK", picker, "btnOK");
        }

        // The in-game bar with its two roots (the range's and the practice ranges'), which a round shows and whose
        // mulligan count it updates.
        private static void InGameBar(Transform registry)
        {
            var bar = new GameObject("InGame");
            bar.transform.SetParent(registry);
            var inGame = bar.AddComponent<NewUIInGame>();
            foreach (string root in new[] { "RootDR", "RootRange" })
                inGame.listRoot.Add(Child<UIWidget>(bar.transform, root).gameObject);
        }

        private static T Screen<T>(Transform gui) where T : IGUI
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            go.transform.SetParent(gui);
            var screen = go.AddComponent<T>();
            var move = Child<MoveAnimation>(go.transform, "MoveAnim");
            Set(move, "target", go.transform);
            Set(screen, "moveAnim", move);
            Set(screen, "changeColorAnim", Child<ChangeColorUISpriteAnimation>(go.transform, "ColorAnim"));
            return screen;
        }

        private static void SelectGameMode(UI_SelectGameMode screen)
        {
            var items = new List<GameModeItem>();
            for (int i = 0; i < 4; i++)
                items.Add(Child<GameModeItem>(screen.transform, "Mode" + i));
            Set(screen, "gameModeItemList", items);
        }

        // Five game slots on a body that scrolls one slot per page button, an intro box per slot.
        private static void SelectGameType(UI_SelectGameType screen)
        {
            var body = new GameObject("MoveBody").transform;
            body.SetParent(screen.transform);
            var items = new List<GameTypeItem>();
            Type introType = typeof(UI_SelectGameType).GetNestedType("Intro", BindingFlags.NonPublic);
            var intros = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(introType));
            for (int i = 0; i < 5; i++)
            {
                items.Add(Child<GameTypeItem>(body, "Game" + i));
                object intro = Activator.CreateInstance(introType);
                var box = new GameObject("Intro" + i);
                box.transform.SetParent(screen.transform);
                Set(intro, "body", box);
                Set(intro, "introTitle", Child<UILabel>(box.transform, "Title"));
                Set(intro, "introText", Child<UILabel>(box.transform, "Text"));
                Set(intro, "introImage", Child<UISprite>(box.transform, "Image"));
                intros.Add(intro);
            }
            Set(screen, "itemList", items);
            Set(screen, "tempItem", Child<GameTypeItem>(body, "TempGame"));
            Set(screen, "introPanel", intros);
            Set(screen, "moveBody", body);
            Set(screen, "prePage", Button(screen.transform, "PrePage", screen, "OnClickPrePage"));
            Set(screen, "nextPage", Button(screen.transform, "NextPage", screen, "OnClickNextPage"));
            Button(screen.transform, "PreMenu", screen, "OnClickPreMenu");
            foreach (var name in new[] { "preScrollAnim", "nextScrollAnim" })
            {
                var scroll = Child<MoveAnimation>(screen.transform, name);
                Set(scroll, "target", body);
                scroll.SetPosition(Vector3.zero, new Vector3(name == "preScrollAnim" ? 300 : -300, 0, 0));
                Set(screen, name, scroll);
            }
        }

        // Six player slots, each with its add panel (guest, login) and its player panel (name, the six value lists, delete).
        private static void PlayerSetting(UI_PlayerSetting screen)
        {
            var hideRoot = new GameObject("HideItemRoot").transform;
            hideRoot.SetParent(screen.transform);
            var scrollItem = new GameObject("ScrollItem");
            scrollItem.SetActive(false);
            scrollItem.transform.SetParent(hideRoot);
            scrollItem.AddComponent<UI_CustomScrollItem>();
            Set(screen, "hideItemRoot", hideRoot);
            Set(screen, "scrollItemPfb", scrollItem);
            Set(screen, "nextBtn", Button(screen.transform, "NextBtn", screen, "OnClickNextBtn"));
            Button(screen.transform, "PreBtn", screen, "OnClickPreBtn");
            Button(screen.transform, "HomeBtn", screen, "OnClickHome");

            var login = new GameObject("UI_PlayerLogin");
            login.SetActive(false);
            login.transform.SetParent(screen.transform);
            // The ID input shows what is typed in its label, which the login sends.
            var id = Child<UILabel>(login.transform, "lbl_ID");
            id.gameObject.AddComponent<UIInput>().label = id;
            Child<UIInput>(login.transform, "input_Password");
            Button(login.transform, "LoginBtn", login.AddComponent<Login_General>(), "OnLoginButtonHit");
            Set(screen, "UI_PlayerLogin", login);

            var items = new List<UI_PlayerSettingItem>();
            for (int i = 0; i < 6; i++)
            {
                var item = Child<UI_PlayerSettingItem>(screen.transform, "Player" + i);
                var add = new GameObject("AddPanel");
                add.transform.SetParent(item.transform);
                Button(add.transform, "AddGuestBtn", item, "OnClickAddGuestBtn");
                Button(add.transform, "LoginBtn", screen, "ShowLoginWindow");
                var panel = new GameObject("PlayerPanel");
                panel.transform.SetParent(item.transform);
                Set(item, "addUIPanel", add);
                Set(item, "playerUIPanel", panel);
                Set(item, "randomNameBtn", Button(panel.transform, "RandomNameBtn", item, "OnClickRandomName"));
                Button(panel.transform, "DeleteBtn", item, "OnClickDeleteBtn");
                foreach (var list in new[] { "Level", "TeePos", "TeeHeight", "Mulligan", "Concede", "PuttingLv" })
                {
                    Button(panel.transform, list + "Btn", item, "OnShow" + list + "Scroll");
                    Set(item, char.ToLower(list[0]) + list.Substring(1) + "Scr", Child<UI_CustomScroll>(panel.transform, list + "Scroll"));
                }
                items.Add(item);
            }
            Set(screen, "playerItemList", items);
        }

        private static void CCSetting(UI_CCSetting screen)
        {
            var items = new List<UI_CCItem>();
            for (int i = 0; i < 4; i++)
            {
                var item = Child<UI_CCItem>(screen.transform, "Course" + i);
                var level = Child<UICCLevel>(item.transform, "Level");
                var stars = new List<UISprite>();
                for (int s = 0; s < 5; s++)
                    stars.Add(Child<UISprite>(level.transform, "Star" + s));
                Set(level, "starList", stars);
                Set(item, "ccLevel", level);
                items.Add(item);
            }
            Set(screen, "itemList", items);
            Button(screen.transform, "StartBtn", screen, "OnClickStartBtn");
        }

        // The admin password popup: the password input that AdminLogin finds by name, and its OK and close buttons.
        private static void AdminLoginPopup(Transform gui)
        {
            var go = new GameObject("AdminLogin");
            go.SetActive(false);
            go.transform.SetParent(gui);
            var login = go.AddComponent<AdminLogin>();
            Set(login, "uiType", GUIManager.UIType.Popup);
            Child<UIInput>(go.transform, "input_Password");
            Button(go.transform, "OkBtn", login, "OnAdminLogin");
            Button(go.transform, "CloseBtn", login, "CloseLoginWindow");
        }

        // The round HUD screens of the game scene's GUI manager: the player list (a row per player), the menu popups of the
        // round, the short games and the long drive (scorecard, mulligan, skip hole, quit) with the menu button, the bottom
        // bars of the rounds and short games, the confirm popup the menus' choices open, and the scorecard popups of 6, 9
        // and 18 holes they open, the hole's result banner, and the long drive's scorecard, bottom bar (with its menu
        // button), start banner (a distance per drive) and player list (the near-pin contest's screens are in CourseScenes).
        public static void RoundHud(Transform gui)
        {
            var list = RoundScreen<UI_PlayerInfo>(gui, GUIManager.UIType.GUI);
            var rows = new List<UI_PlayerInfo_Item>();
            for (int i = 0; i < 6; i++)
                rows.Add(Child<UI_PlayerInfo_Item>(list.transform, "Player" + (i + 1)));
            Set(list, "playerList", rows);
            Menu<UI_Menu>(gui);
            Menu<UI_ShortGame_Menu>(gui);
            Menu<UI_LongDrive_Menu>(gui);
            // The menu button: its click asks the mode's manager, which the scene loader's object takes on as a game starts,
            // to open the mode's menu.
            var menuButton = Child<UIButtonMessage>(gui, "MenuBtn");
            menuButton.target = UnityEngine.Object.FindObjectOfType<SceneLoader>().gameObject;
            menuButton.functionName = "forceOnClickMenuButton";
            RoundScreen<UI_Basic_Bottom>(gui, GUIManager.UIType.GUI);
            RoundScreen<UI_Round_Bottom>(gui, GUIManager.UIType.GUI);
            RoundScreen<UI_Short_Bottom>(gui, GUIManager.UIType.GUI);
            var confirm = RoundScreen<UI_Common_Popup>(gui, GUIManager.UIType.Popup);
            Button(confirm.transform, "OkBtn", confirm, "OnClickOKBtn");
            Button(confirm.transform, "CancelBtn", confirm, "OnClickCancelBtn");
            foreach (var card in new UI_Game_ScoreCard[] { ScoreCard<UI_Game_ScoreCard6_Popup>(gui, 6),
                ScoreCard<UI_Game_ScoreCard9_PopUp>(gui, 9), ScoreCard<UI_Game_ScoreCard18_Popup>(gui, 18) })
                Button(card.transform, "CloseBtn", card, "OnCloseBtn");
            ContestCard<UI_ScoreCard_LongDrive, Item_ScoreCard_LongDrive>(gui, "shotList", 5);
            var bottom = RoundScreen<UI_LongDrive_Bottom>(gui, GUIManager.UIType.GUI);
            Button(bottom.transform, "MenuBtn", bottom, "OnClickMenu");
            var drives = RoundScreen<UI_LongDrive_Start>(gui, GUIManager.UIType.GUI);
            Set(drives, "distanceLabel", Rows<UILabel>(drives.transform, "Drive").GetRange(0, 5));
            Set(drives, "playerColorWidget", Rows<UIWidget>(drives.transform, "Player"));
            var drivers = RoundScreen<UI_LongDrive_PlayerInfo>(gui, GUIManager.UIType.GUI);
            Set(drivers, "playerUI", Rows<Item_PlayerInfo_LongDrive>(drivers.transform, "Player").ConvertAll(row => (Item_PlayerInfo)row));
            // The hole's result banner: an image per score term.
            var result = RoundScreen<UI_Result_Score>(gui, GUIManager.UIType.GUI);
            var images = new List<UI_Result_Score.Score>();
            foreach (Define.ScoreType term in Enum.GetValues(typeof(Define.ScoreType)))
                images.Add(new UI_Result_Score.Score { type = term, body = Child<UISprite>(result.transform, term.ToString()).gameObject });
            Set(result, "scoreImage", images);
        }

        // A menu popup with its choices (scorecard, mulligan, skip hole, quit) and its close button.
        private static void Menu<T>(Transform gui) where T : UI_Menu
        {
            var menu = RoundScreen<T>(gui, GUIManager.UIType.Popup);
            foreach (var choice in new[] { "OnScoreBtn", "OnMuliganBtn", "OnSkipHoleBtn", "OnFinishRoundBtn", "OnClose" })
                Button(menu.transform, choice, menu, choice);
        }

        // A contest's scorecard popup: a column per drive, and a row per player with a distance and a best mark for each.
        private static void ContestCard<TCard, TItem>(Transform gui, string columns, int count) where TCard : ScoreCard where TItem : ScoreCardItem
        {
            var card = RoundScreen<TCard>(gui, GUIManager.UIType.Popup);
            var titles = new List<UILabel>();
            for (int c = 0; c < count; c++)
                titles.Add(Child<UILabel>(card.transform, "Column" + (c + 1)));
            Set(card, columns, titles);
            Type cellType = typeof(TItem).GetNestedType("Hole", BindingFlags.NonPublic);
            var items = new List<ScoreCardItem>();
            for (int p = 1; p <= 6; p++)
            {
                var item = Child<TItem>(card.transform, "Player" + p);
                Set(item, "playerIdx", p);
                var cells = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(cellType));
                for (int c = 0; c < count; c++)
                {
                    object cell = Activator.CreateInstance(cellType);
                    var distance = Child<UILabel>(item.transform, "Column" + (c + 1));
                    Set(cell, "distance", distance);
                    Set(cell, "bestIcon", Child<UISprite>(distance.transform, "Best").gameObject);
                    cells.Add(cell);
                }
                Set(item, columns, cells);
                items.Add(item);
            }
            Set(card, "itemList", items);
            Button(card.transform, "CloseBtn", card, "CloseUI");
        }

        // A scorecard popup of up to holes holes: the hole and par rows, and a row per player with a cell per hole.
        private static T ScoreCard<T>(Transform gui, int holes) where T : UI_Game_ScoreCard
        {
            var card = RoundScreen<T>(gui, GUIManager.UIType.Popup);
            Set(card, "maxHoleCount", holes);
            var holeLabels = new List<UILabel>();
            var parLabels = new List<UILabel>();
            for (int h = 0; h < holes; h++)
            {
                holeLabels.Add(Child<UILabel>(card.transform, "Hole" + (h + 1)));
                parLabels.Add(Child<UILabel>(card.transform, "Par" + (h + 1)));
            }
            Set(card, "holeCountLabel", holeLabels);
            Set(card, "parCountLabel", parLabels);
            var players = new List<UI_ScorePlayer_Item>();
            for (int i = 0; i < 6; i++)
            {
                var player = Child<UI_ScorePlayer_Item>(card.transform, "Player" + (i + 1));
                var cells = new List<UI_ScoreHole_Item>();
                for (int h = 0; h < holes; h++)
                    cells.Add(Child<UI_ScoreHole_Item>(player.transform, "Hole" + (h + 1)));
                Set(player, "holeList", cells);
                players.Add(player);
            }
            Set(card, "playerList", players);
            return card;
        }

        private static List<T> Rows<T>(Transform parent, string name) where T : Component
        {
            var rows = new List<T>();
            for (int i = 1; i <= 6; i++)
                rows.Add(Child<T>(parent, name + i));
            return rows;
        }

        private static T RoundScreen<T>(Transform gui, GUIManager.UIType type) where T : IGUI
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            go.transform.SetParent(gui);
            var screen = go.AddComponent<T>();
            Set(screen, "uiType", type);
            return screen;
        }

        private static T Child<T>(Transform parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            return go.AddComponent<T>();
        }

        // A button whose click calls the target's handler (with the button's object for a handler that takes the pressed object).
        internal static GameObject Button(Transform parent, string name, MonoBehaviour target, string method, bool passSelf = false)
        {
            var button = Child<UIButton>(parent, name);
            button.onClick.Add(passSelf ? new EventDelegate(target, method, button.gameObject) : new EventDelegate(target, method));
            return button.gameObject;
        }
    }
}

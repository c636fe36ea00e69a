/*
 * First game-selection screen: it fills mode buttons from SelectGameScene's mode table and, on a
 * click, slides out to the left and opens the next screen. Init makes the move animation the hide
 * animation and registers OnUI plus a setup step as the open callback. The show animations are
 * added on the first open, with the slide starting from the left. Clicking a mode that has one
 * game sets that game and opens player setup or camera control, while a mode with several games
 * opens UI_SelectGameType. Screens that return here set the slide direction with
 * SetUIMoveAnimDirection before showing it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BRAVATIA;
using BRAVATIA.Event;

public class UI_SelectGameMode : IGUI
{
	[SerializeField]
	private List<GameModeItem> gameModeItemList;
	[SerializeField]
	private UILabel titleLabel;
	[SerializeField]
	private MoveAnimation moveAnim;
	[SerializeField]
	private ChangeColorUISpriteAnimation changeColorAnim;
	[SerializeField]
	private UISprite background;

	private readonly Vector3 rightPos = new Vector3(1920, 0, 0);
	private readonly Vector3 leftPos = new Vector3(-1920, 0, 0);

	List<SelectDetailGameItem> detailItemList = new List<SelectDetailGameItem>();

	private Dictionary<int, GameModeUI.ModeData> modeDataDic;

	string backgroundName;

	public override void Init()
	{
		base.Init();

		detailItemList.Clear();
		showUIAnim = new List<IAnimation>();
		hideUIAnim = new List<IAnimation>
		{
			{ moveAnim }
		};

		// The show animations are added only on the first open, which is the one time this
		// callback sets the slide from leftPos to centre; later opens use whatever direction
		// callers set.
		SetOpenCallback(OnUI, () =>
		{
			if(showUIAnim.Count <= 0) {
				moveAnim.SetPosition(leftPos, Vector3.zero);
				showUIAnim.Add(moveAnim);
				showUIAnim.Add(changeColorAnim);
			}
		});

		// Remembers the starting background sprite so OnUI can restore it when the screen reopens.
		backgroundName = background.spriteName;
	}

	private void OnUI()
	{
		modeDataDic = SelectGameScene.Instance.modeDataDic;

		titleLabel.text = TextLoader.Get(1300); // GAME 유형 선택

		int gameModeItemMax = gameModeItemList.Count;
		// Buttons whose index has no entry in the mode table are not initialized and keep their
		// previous state.
		for (int i = 0; i < gameModeItemMax; ++i) {
			if (modeDataDic.ContainsKey(i)) {
				gameModeItemList[i].Init(i, modeDataDic[i], OnClickItem);
			}
		}

		if (background.spriteName != backgroundName) {
			background.spriteName = backgroundName;
		}
	}

	private void OnClickItem(GameModeItem item)
	{
		var gameModeList = SelectGameScene.Instance.modeDataDic[item.idx].gameModeList;
		// A mode with no games ignores the click: no state change, animation or sound.
		if(gameModeList.Count == 0) {
			return;
		}

		// 어떤 아이템인지 임시저장
		SelectGameScene.Instance.SetModeType(item.idx);

		// The close callback runs after the hide animation and chooses the next screen by the
		// mode's game count.
		SetCloseCallback(null, () =>
		{
			if(SelectGameScene.Instance.modeDataDic[item.idx].gameModeList.Count == 1) {
				var data = SelectGameScene.Instance.modeDataDic[item.idx].gameModeList[0];

				SelectGameScene.Instance.SetGameData(data);

				if(data.bPartyPlay)
				{
					GUIManager.Instance.GetUI<UI_PlayerSetting>().SetUIMoveAnimDirection(rightPos, Vector3.zero);
					GUIManager.Instance.ShowUI<UI_PlayerSetting>();
				}
				else
				{
					// A game without party play always gets a single basic player at index 0.
					SelectGameScene.Instance.SetPlayerData(new List<GameModeUI.PlayerData> { GameModeUI.PlayerData.BasicData(0) });

					GUIManager.Instance.GetUI<UI_CCSetting>().SetUIMoveAnimDirection(rightPos, Vector3.zero);
					GUIManager.Instance.ShowUI<UI_CCSetting>();
				}
			}
			else
			{
				GUIManager.Instance.GetUI<UI_SelectGameType>().SetUIMoveAnimDirection(rightPos, Vector3.zero);
				GUIManager.Instance.ShowUI<UI_SelectGameType>();
			}
		});
		
		// Slides out from centre to the left before the screen is hidden.
		moveAnim.SetPosition(Vector3.zero, leftPos);
		GUIManager.Instance.HideUI<UI_SelectGameMode>();

		Singleton<SoundManager>.Instance.PlayClickUI();
	}

	public void SetUIMoveAnimDirection(Vector3 first, Vector3 last)
	{
		moveAnim.SetPosition(first, last);
	}
}

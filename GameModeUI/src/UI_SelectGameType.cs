/*
 * Second selection screen: it lists the open games of the chosen mode five at a time, shows an
 * intro panel while an item is hovered, and pages with a slide animation. A click stores the game
 * and opens player setup or camera control. OnUI reads the mode table and the selected mode from
 * SelectGameScene, keeps only the open games in dataList, resets to offset 0, hides the intros and
 * sets the labels. A page step disables the listed colliders and places a temporary item just
 * outside the visible row. It then plays the scroll animation, and AfterStopScrollAnimation
 * restores the colliders and redraws. pageIdx is a game offset, not a page number, so each step
 * moves the row by one game.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using BRAVATIA;

public class UI_SelectGameType : IGUI
{
	[SerializeField]
	private UILabel titleLabel;
	[SerializeField]
	private List<GameTypeItem> itemList;
	[SerializeField]
	private GameTypeItem tempItem;
	[SerializeField]
	private GameObject prePage;
	[SerializeField]
	private GameObject nextPage;
	[SerializeField]
	private GameTypeItem detailItemPfb;
    /// <summary>
    /// One panel per item slot, indexed by the hovered item's itemIdx.
    /// </summary>
    [Serializable]
    private class Intro
    {
		public UILabel introTitle;
		public UILabel introText;
		public UISprite introImage;
		public GameObject body;
	}
	[SerializeField]
	private List<Intro> introPanel;
	[SerializeField]
	private IAnimation preScrollAnim;
	[SerializeField]
	private IAnimation nextScrollAnim;
	[SerializeField]
	private Transform moveBody;
    [SerializeField]
    private List<BoxCollider> activeColliderOnScrollingList;
    [SerializeField]
    private UISprite background;

    [SerializeField]
    private UILabel subMenuLabl;
    [SerializeField]
    private UILabel playerMenuLabel;
    [SerializeField]
    private UILabel ccMenuLabel;

    [SerializeField]
    private MoveAnimation moveAnim;
    [SerializeField]
    private ChangeColorUISpriteAnimation changeColorAnim;

    private readonly Vector3 rightPos = new Vector3(1920, 0, 0);
	private readonly Vector3 leftPos  = new Vector3(-1920, 0, 0);

	/// <summary>
	/// Horizontal spacing between item slots in local units.
	/// </summary>
	private const float itemDistance = 300;
	private const int itemMaxCount = 5;

	private List<GameModeUI.GameModeData> dataList = new List<GameModeUI.GameModeData>();
	private Dictionary<int, GameModeUI.ModeData> modeDataDic;

	private int nowSelectedModeType;
	
	/// <summary>
	/// Index in dataList of the first visible game.
	/// </summary>
	private int pageIdx = 0;

	private Vector3 basicMoveBodyPos;

    public override void Init()
	{
		base.Init();

		// Recorded once so SetItemList can put the body back after a scroll animation has moved
		// it.
		basicMoveBodyPos = moveBody.localPosition;

		SetOpenCallback(OnUI, null);

		// By default the screen slides in from the right; SetUIMoveAnimDirection can override this
		// before showing.
		moveAnim.SetPosition(rightPos, Vector3.zero);
		showUIAnim = new List<IAnimation>
		{
			moveAnim,
			changeColorAnim
		};

		hideUIAnim = new List<IAnimation>
		{
			moveAnim,
		};
	}

	private void OnUI()
	{
		modeDataDic = SelectGameScene.Instance.modeDataDic;
		nowSelectedModeType = SelectGameScene.Instance.nowSelectedModeType;

		// An unknown mode logs an error and leaves the previous contents on screen.
		if(!modeDataDic.ContainsKey(nowSelectedModeType)) {
			Debug.LogError("something is wrong : no key - " + nowSelectedModeType);
			return;
		}

		SetGameDataList(modeDataDic[nowSelectedModeType]);

		// ChangePage(0) resets the offset, updates the arrows and lays out the first five games.
		ChangePage(0);
		HideAllIntroBox();
		UpdateUI();
	}

	private void UpdateUI()
	{
		titleLabel.text = TextLoader.Get(modeDataDic[nowSelectedModeType].modeTextIdx);

		var background = modeDataDic[nowSelectedModeType].background;
        if (this.background.spriteName != background)
        {
			this.background.spriteName = background;
		}

        subMenuLabl.text = TextLoader.Get(1106);    // SUB MENU
        playerMenuLabel.text = TextLoader.Get(1107);    // PLAYER MENU
        ccMenuLabel.text = TextLoader.Get(1108);    // CAMERA CONTROL

    }

    private void SetGameDataList(GameModeUI.ModeData modeData)
	{
		// Only games marked bOpen are kept, in their original order.
		dataList.Clear();

		int gameCount = modeData.gameModeList.Count;
		for(int i = 0; i < gameCount; ++i) {
			if (modeData.gameModeList[i].bOpen) {
				dataList.Add(modeData.gameModeList[i]);
			}
		}
	}

	private void SetItemList(int pageIdx, List<GameModeUI.GameModeData> dataList)
	{
		int dataCount = dataList.Count;
		// The number of visible games, used for centring: with 7 games at offset 2, this gives 5.
		int maxItemCount = Mathf.Min(dataCount - pageIdx, itemMaxCount);

		for (int i = 0; i < itemMaxCount; ++i) {
			int gameDataIdx = i + pageIdx;
			// Slots past the end of the data are hidden.
			if(gameDataIdx < dataCount) {
				itemList[i].gameObject.SetActive(true);
				itemList[i].Init(i, gameDataIdx, dataList[gameDataIdx], ClickGameItem, SelectGameItem);
				Vector3 pos = itemList[i].transform.localPosition;
				pos.x = GetItemPositionX(i, maxItemCount);
				itemList[i].transform.localPosition = pos;
			}
			else {
				itemList[i].gameObject.SetActive(false);
			}
		}

		// Resets the body after the scroll animation moved it, so the redrawn row sits in its
		// normal place.
		moveBody.localPosition = basicMoveBodyPos;

		tempItem.gameObject.SetActive(false);
	}

	private float GetItemPositionX(int idx, int maxCount)
	{
		// Centres the row on zero: three items sit at -300, 0 and 300, and five at -600 to 600;
		// slot -1 or 5 of a five-item row lands at -900 or 900.
		return itemDistance * (maxCount - 1) * -0.5f + idx * itemDistance;
	}

	private void SelectGameItem(GameTypeItem item, bool bOver)
	{
		// The slot's panel is shown while the pointer is over the item and hidden when it leaves;
		// text and image are filled only on entry.
		introPanel[item.itemIdx].body.SetActive(bOver);

		if(bOver) {
			introPanel[item.itemIdx].introTitle.text = TextLoader.Get(dataList[item.dataIdx].textIdx);
			introPanel[item.itemIdx].introText.text = TextLoader.Get(dataList[item.dataIdx].introIdx);
			introPanel[item.itemIdx].introImage.spriteName = dataList[item.dataIdx].introImage;
		}
	}

	private void HideAllIntroBox()
	{
		int count = introPanel.Count;
		for(int i = 0; i < count; ++i) {
			introPanel[i].body.SetActive(false);
		}
	}

	private void ClickGameItem(GameTypeItem item)
	{
		Singleton<SoundManager>.Instance.PlayClickUI();

		GameModeUI.GameModeData gameData = null;

		if(modeDataDic.ContainsKey(nowSelectedModeType)) {
			// Searches every game in the mode, including closed ones, for the clicked gameTypeIdx;
			// if several match, the last one wins, and each match resets the par-3 flag.
			int modeIdx = modeDataDic[nowSelectedModeType].gameModeList.Count;
			for(int i = 0; i < modeIdx; ++i) {
				if(modeDataDic[nowSelectedModeType].gameModeList[i].gameTypeIdx == item.gameTypeIdx) {
					// 미니골프에서 파3 정규 골프가 선택된 경우
					if(nowSelectedModeType == (int)Define.GameMode.MinigolfSubmode && item.gameTypeIdx ==(int)Define.GolfType.DailyPar3Golf)
					{
						Singleton<GameSystem>.Instance.IsPar3Game = true;
					}
					else
					{
						Singleton<GameSystem>.Instance.IsPar3Game = false;
					}

					gameData = modeDataDic[nowSelectedModeType].gameModeList[i];
				}
			}
		}

		// With no match the click logs and stops after the click sound, with no transition.
		if(gameData == null) {
			Debug.LogError("no game");
			return;
		}

		SetCloseCallback(null, () =>
		{
			SelectGameScene.Instance.SetGameData(gameData);
			// The play style is always set to single game without sub money on this path.
			SelectGameScene.Instance.SetGameStyle(Define.PlayStyle.SingleGameNoSubMoney);

			if (gameData.bPartyPlay) {
				GUIManager.Instance.GetUI<UI_PlayerSetting>().SetUIMoveAnimDirection(rightPos, Vector3.zero);
				GUIManager.Instance.ShowUI<UI_PlayerSetting>();
			}
			else 
			{
				SelectGameScene.Instance.SetPlayerData(new List<GameModeUI.PlayerData> { GameModeUI.PlayerData.BasicData(0) });

				GUIManager.Instance.GetUI<UI_CCSetting>().SetUIMoveAnimDirection(rightPos, Vector3.zero);
				GUIManager.Instance.ShowUI<UI_CCSetting>();
			}
		});

		moveAnim.SetPosition(Vector3.zero, leftPos);
		GUIManager.Instance.HideUI<UI_SelectGameType>();
	}

	/// <summary>
	/// Going back slides this screen out to the right and then brings the mode screen in from the
	/// left.
	/// </summary>
	public void OnClickPreMenu()
	{
		Singleton<SoundManager>.Instance.PlayClickUI();

		SetCloseCallback(null, () =>
		{
			GUIManager.Instance.GetUI<UI_SelectGameMode>().SetUIMoveAnimDirection(leftPos, Vector3.zero);
			GUIManager.Instance.ShowUI<UI_SelectGameMode>();
		});

		moveAnim.SetPosition(Vector3.zero, rightPos);
		GUIManager.Instance.HideUI<UI_SelectGameType>();
	}

	private void OnDisable()
	{

	}

	private void ChangePage(int page)
	{
		UpdatePageButton(page);
		// UpdatePageButton clamps the requested page into pageIdx before SetItemList reads it, so
		// this order must be kept.
		SetItemList(pageIdx, dataList);
	}

	private void UpdatePageButton(int page)
	{
		int dataCount = dataList.Count;

		// The offset is limited to 0 through count minus five: with 7 games, a request for 5
		// becomes 2.
		if (page < 0) {
			page = 0;
		}
		else if (page > dataCount - itemMaxCount) {
			page = Mathf.Max(0, dataCount - itemMaxCount);
		}
		pageIdx = page;

		if(dataCount <= itemMaxCount) {
			prePage.SetActive(false);
			nextPage.SetActive(false);
		}
		else {
			// The back arrow shows above offset 0, and the next arrow shows while games remain
			// past the visible five.
			prePage.SetActive(pageIdx > 0);
			nextPage.SetActive(pageIdx + itemMaxCount < dataCount);
		}
	}

	private void UpdatePage()
	{
		ChangePage(pageIdx);
	}

	public void OnClickPrePage()
	{
		ActiveAllColliders(false);

		// The current visible count places the temporary item on the same spacing grid as the row.
		int maxItemCount = Mathf.Min(dataList.Count - pageIdx, itemMaxCount);
		// Slot -1 holds the game just before the row (pageIdx - 1), one spacing left of the first
		// slot, so it slides into view.
		SetTempItem(pageIdx, -1, maxItemCount);

		// The offset drops by one, and UpdatePageButton then clamps it and updates the arrows.
		--pageIdx;

		UpdatePageButton(pageIdx);

		// After the animation, AfterStopScrollAnimation redraws the row at the new offset.
		preScrollAnim.StartAnimation(AfterStopScrollAnimation);
	}

	public void OnClickNextPage()
	{
		ActiveAllColliders(false);

		int maxItemCount = Mathf.Min(dataList.Count - pageIdx, itemMaxCount);
		// The slot after the last visible one holds the next game: at offset 0 with 7 games, game
		// 5 is placed at x 900.
		SetTempItem(pageIdx, maxItemCount, maxItemCount);

		++pageIdx;
		UpdatePageButton(pageIdx);

		nextScrollAnim.StartAnimation(AfterStopScrollAnimation);
	}

	private void ActiveAllColliders(bool bActive)
	{
		int count = activeColliderOnScrollingList.Count;
		for(int i = 0; i < count; ++i) {
			activeColliderOnScrollingList[i].enabled = bActive;
		}
	}

	private void SetTempItem(int pageIdx, int idx, int max)
	{
		// The temporary item gets no click or hover callbacks, so it is display-only during the
		// slide.
		tempItem.gameObject.SetActive(true);
		Vector3 pos = tempItem.transform.localPosition;
		pos.x = GetItemPositionX(idx, max);
		tempItem.transform.localPosition = pos;

		int dataIdx = pageIdx + idx;
		tempItem.Init(idx, dataIdx, dataList[dataIdx], null, null);
	}

	/// <summary>
	/// Re-enables the colliders, hides the temporary item and redraws, which also resets the body
	/// position.
	/// </summary>
	private void AfterStopScrollAnimation()
	{
		ActiveAllColliders(true);
		tempItem.gameObject.SetActive(false);
		UpdatePage();
	}

	public void SetUIMoveAnimDirection(Vector3 first, Vector3 last)
	{
		moveAnim.SetPosition(first, last);
	}
}

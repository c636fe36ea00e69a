/*
 * Drives the shot result list by sorting the saved real-shot records newest first and showing them
 * through a pool of at most 20 item objects under an NGUI UIWrapContent. CoRefreshList picks a
 * short mode when the whole list fits a 700-unit viewport; there the scroll view is disabled and
 * items are stacked top-down. Otherwise it uses a long mode, where the wrap content recycles items
 * as the view scrolls. Update keeps the custom scroll bar's size and value in step with the scroll
 * view, and OnScrollBarDrag moves the view and rewraps items from the bar. Both skip while a
 * refresh runs, and both measure from the scroll position and clip offset saved on first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class NewUIResult : MonoBehaviour
{
    /// <summary>
    /// Cached by GetInstance; Awake does not assign it, so the first access searches the scene.
    /// </summary>
    protected static NewUIResult instance;


    [Header("NGUI Components")]
    public UIScrollView scrollView;
    public UIWrapContent wrapContent;
    public GameObject objItemPrefab;
    public UIScrollBar customScrollBar;

    /// <summary>
    /// Upper bound on pooled item objects; longer lists reuse these through the wrap content.
    /// </summary>
    public const int MAX_POOL_COUNT = 20;

    /// <summary>
    /// Registers this panel with NewUIManager as the Result UI. The wrap content is hooked to
    /// OnUpdateItem but left disabled until CoRefreshList decides the list needs wrapping. The
    /// scroll view's start position and clip offset are saved once, as the origin that later resets
    /// and bar offsets are measured from.
    /// </summary>
    void Awake()
    {
        NewUIManager.I.ui = NewUIManager.eUI.Result;
        NewUIManager.I.AddUIDic(NewUIManager.eUI.Result, gameObject);

        if (wrapContent != null)
        {
            wrapContent.onInitializeItem = OnUpdateItem;
            wrapContent.enabled = false;
        }
        if (scrollView != null && !mIsPositionSaved)
        {
            mOrigScrollLocalPos = scrollView.transform.localPosition;
            if (scrollView.panel != null) mOrigClipOffset = scrollView.panel.clipOffset;
            mIsPositionSaved = true;
        }
    }

    void Start()
    {
        RefreshByMode();
    }

    /// <summary>
    /// Each time the panel shows, the unit captions are refreshed, the view is snapped back to its
    /// origin and the list is rebuilt. The bar listener is added here and removed in OnDisable, so
    /// it is only registered while the panel is active.
    /// </summary>
    public void OnEnable()
    {
        SetUnit();
        ResetScrollToOrigin();
        RefreshByMode();

        if (customScrollBar != null)
        {
            EventDelegate.Add(customScrollBar.onChange, OnScrollBarDrag);
        }
    }

    void OnDisable()
    {
        if (customScrollBar != null)
        {
            EventDelegate.Remove(customScrollBar.onChange, OnScrollBarDrag);
        }
    }

    /// <summary>
    /// Set while Update writes the bar's size or value, so that OnScrollBarDrag, which listens to
    /// the bar's onChange, ignores those writes instead of moving the view.
    /// </summary>
    private bool mIsSyncingBar = false;

    void Update()
    {
        // No syncing while CoRefreshList is rebuilding the pool.
        if (mIsRefreshing) return;

        // [수정] 스크롤 바가 화면에 보여지지 않는 리스트보다 크기가 커지면
        // 스크롤바가 혼자 스크롤되는 현상.
        if (customScrollBar == null || lDataList == null || wrapContent == null || !wrapContent.enabled) return;

        // Height of the whole list against the 700-unit viewport the code assumes throughout.
        // Example: 30 items of 100 units give 3000, so maxScroll is 2300 and the bar size is
        // 700/3000, about 0.23.
        float totalHeight = lDataList.Count * wrapContent.itemSize;
        // A list that fits the viewport leaves the bar alone.
        if (totalHeight <= 700f) return;

        float maxScroll = totalHeight - 700f;
        if (maxScroll > 0)
        {
            float targetBarSize = 700f / totalHeight;
            // The 0.0001 tolerance keeps float noise from rewriting the bar every frame.
            if (Mathf.Abs(customScrollBar.barSize - targetBarSize) > 0.0001f)
            {
                mIsSyncingBar = true;
                customScrollBar.barSize = targetBarSize;
                mIsSyncingBar = false;
            }

            // Scrolling up raises the view's y above its saved origin. With maxScroll 2300, an
            // offset of 1150 gives a progress of 0.5.
            float currentOffset = scrollView.transform.localPosition.y - mOrigScrollLocalPos.y;
            float progress = Mathf.Clamp01(currentOffset / maxScroll);

            if (Mathf.Abs(customScrollBar.value - progress) > 0.0001f)
            {
                mIsSyncingBar = true;
                customScrollBar.value = progress;
                mIsSyncingBar = false;
            }
        }
    }

    /// <summary>
    /// Inverse of Update: turns the bar value into a view offset, moves the view and shifts the
    /// panel clip offset the opposite way so the visible region stays aligned, then repositions
    /// pooled items by hand.
    /// </summary>
    void OnScrollBarDrag()
    {
        if (mIsRefreshing) return;
        if (mIsSyncingBar) return;

        if (lDataList == null || wrapContent == null || !wrapContent.enabled) return;

        float totalHeight = lDataList.Count * wrapContent.itemSize;
        if (totalHeight <= 700f) return;

        float maxScroll = totalHeight - 700f;
        // Example: value 0.5 with maxScroll 2300 places the view 1150 above its origin.
        float targetOffset = customScrollBar.value * maxScroll;

        Vector3 pos = scrollView.transform.localPosition;
        pos.y = mOrigScrollLocalPos.y + targetOffset;
        scrollView.transform.localPosition = pos;

        if (scrollView.panel != null)
        {
            Vector2 clip = scrollView.panel.clipOffset;
            clip.y = mOrigClipOffset.y - targetOffset;
            scrollView.panel.clipOffset = clip;
        }

        if (wrapContent != null && lCreatedItems.Count > 0)
        {
            if (scrollView.panel != null)
            {
                float itemSize = wrapContent.itemSize;
                // Half the span covered by the pool. An item further than this from the panel
                // centre jumps by the full span to the other end; with 20 items of 100 units,
                // range is 1000 and a jump is 2000.
                float range = itemSize * lCreatedItems.Count * 0.5f;
                Vector3[] corners = scrollView.panel.worldCorners;
                // Panel centre in the wrap content's local space, midway between the bottom-left
                // and top-right world corners.
                Vector3 panelCenter = wrapContent.transform.InverseTransformPoint(Vector3.Lerp(corners[0], corners[2], 0.5f));

                int minIdx = wrapContent.minIndex;
                int maxIdx = wrapContent.maxIndex;

                for (int i = 0; i < lCreatedItems.Count; ++i)
                {
                    if (lCreatedItems[i] == null) continue;

                    Transform myTrans = lCreatedItems[i].transform;
                    float distDown = myTrans.localPosition.y - panelCenter.y;
                    bool moved = false;

                    // The item has fallen below the window, so move it up one pool span. This
                    // repeats only while its new slot index stays within minIndex..maxIndex, or
                    // when the two are equal, which NGUI treats as no limit.
                    while (distDown < -range)
                    {
                        float newY = myTrans.localPosition.y + (range * 2f);
                        // Slot index from position. In long mode indices run from -(Count-1) up to
                        // 0, since items sit at zero or negative y.
                        int newIndex = Mathf.RoundToInt(newY / itemSize);
                        if (minIdx == maxIdx || (newIndex >= minIdx && newIndex <= maxIdx))
                        {
                            myTrans.localPosition = new Vector3(myTrans.localPosition.x, newY, myTrans.localPosition.z);
                            distDown = myTrans.localPosition.y - panelCenter.y;
                            moved = true;
                        }
                        else
                        {
                            break;
                        }
                    }

                    // Mirror of the loop above, for items that are too far above the window.
                    while (distDown > range)
                    {
                        float newY = myTrans.localPosition.y - (range * 2f);
                        int newIndex = Mathf.RoundToInt(newY / itemSize);
                        if (minIdx == maxIdx || (newIndex >= minIdx && newIndex <= maxIdx))
                        {
                            myTrans.localPosition = new Vector3(myTrans.localPosition.x, newY, myTrans.localPosition.z);
                            distDown = myTrans.localPosition.y - panelCenter.y;
                            moved = true;
                        }
                        else
                        {
                            break;
                        }
                    }

                    if (moved)
                    {
                        // Relocated items get their data rebound; OnUpdateItem takes the absolute
                        // value of this non-positive index.
                        int realIndex = Mathf.RoundToInt(myTrans.localPosition.y / itemSize);
                        OnUpdateItem(myTrans.gameObject, i, realIndex);
                    }
                }

                // Lets the wrap content run its own pass after the manual moves.
                wrapContent.WrapContent();
            }
        }
    }

    /// <summary>
    /// Returns the cached instance, else the first active one in the scene, else a new GameObject
    /// carrying a fresh component whose inspector fields are unset.
    /// </summary>
    protected static NewUIResult GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<NewUIResult>();

            if (instance == null)
            {
                instance = new GameObject(typeof(NewUIResult).Name)
                    .AddComponent<NewUIResult>();
            }
        }

        return instance;
    }

    public static NewUIResult I
    {
        get
        {
            return NewUIResult.GetInstance();
        }
    }


    // ========================================================================
    // Logic
    // ========================================================================

    void RefreshByMode()
    {
        // Only the real-shot list is used. The list object itself is handed on and sorted in
        // place, so the manager's list is reordered too.
        List<SC4ProShotData> sourceList = LocalShotDataManager.I.lSaveShotData_Real;

        InitWrapList(sourceList);
    }

    List<SC4ProShotData> lDataList = new List<SC4ProShotData>();
    List<GameObject> lCreatedItems = new List<GameObject>();

    /// <summary>
    /// Replaces the data, sorts it and restarts the rebuild. Stopping earlier coroutines keeps two
    /// rebuilds from interleaving on the same pool.
    /// </summary>
    public void InitWrapList(List<SC4ProShotData> dataList)
    {
        lDataList = dataList;
        SortDataList();

        StopAllCoroutines();
        StartCoroutine(CoRefreshList());
    }

    // 결과창 데이터 리스트 정렬.
    public void SortDataList()
    {
        // V4 버전에서 저장되는 날짜 형식
        string dateFormat = "MM/dd/yyyy HH:mm:ss";

        // Newest first, because b is compared to a. Each date is tried in the fixed format, then
        // with culture-dependent parsing; a missing or unparseable date stays DateTime.MinValue
        // and sorts last. List.Sort is not stable, so equal dates have no fixed order.
        lDataList.Sort((a, b) =>
        {
            DateTime timeA = DateTime.MinValue;
            DateTime timeB = DateTime.MinValue;

            // A 데이터 파싱
            if (!string.IsNullOrEmpty(a.strShotDate))
            {
                // "MM/dd/yyyy" 형식으로 정확히 파싱
                if (!DateTime.TryParseExact(a.strShotDate, dateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out timeA))
                {
                    // 실패 시 일반 파싱 (V5 호환용)
                    DateTime.TryParse(a.strShotDate, out timeA);
                }
            }

            // B 데이터 파싱
            if (!string.IsNullOrEmpty(b.strShotDate))
            {
                if (!DateTime.TryParseExact(b.strShotDate, dateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out timeB))
                {
                    DateTime.TryParse(b.strShotDate, out timeB);
                }
            }

            return timeB.CompareTo(timeA);
        });
    }
    bool mIsPositionSaved = false;

    

    /// <summary>
    /// Rebuilds the list over two frames, with mIsRefreshing blocking Update and bar drags until it
    /// finishes. An empty list tears down the pool and resets the view. Otherwise the pool is
    /// resized, one frame passes so new children settle, and the items are laid out in short or
    /// long mode.
    /// </summary>
    IEnumerator CoRefreshList()
    {
        mIsRefreshing = true;

        if (!mIsPositionSaved && scrollView != null)
        {
            mOrigScrollLocalPos = scrollView.transform.localPosition;
            if (scrollView.panel != null) mOrigClipOffset = scrollView.panel.clipOffset;
            mIsPositionSaved = true;
        }

        if (lDataList == null || lDataList.Count == 0)
        {
            wrapContent.enabled = false;
            AdjustObjectPool(0);
            ResetScrollToOrigin();
            yield break;
        }

        // 1. 오브젝트 풀 크기 조정
        int targetPoolCount = Mathf.Min(lDataList.Count, MAX_POOL_COUNT);
        // A 5-entry list gets 5 items; a 300-entry list gets 20.
        AdjustObjectPool(targetPoolCount);

        // 풀 생성 타이밍 회피
        yield return null;

        // 위치 보정
        float startY = 350f - (wrapContent.itemSize * 0.5f);
        // 350 is half the assumed 700 viewport. With itemSize 100, startY is 300, which puts the
        // first item's top edge at the viewport top.
        if (wrapContent != null)
        {
            wrapContent.transform.localPosition = new Vector3(0, startY, 0);
        }

        // Short mode needs both conditions. With 100-unit items, 7 entries (700) fit and 8 go to
        // long mode.
        float totalHeight = lDataList.Count * wrapContent.itemSize;

        // 3. 리스트 모드 판단 (700f)
        if (lDataList.Count <= MAX_POOL_COUNT && totalHeight <= 700f)
        {
            // [Short List Mode]
            wrapContent.enabled = false;
            // The whole list is visible, so scrolling is disabled and the view is snapped to its
            // origin.
            ResetScrollToOrigin();

            // ★ 정렬된 순서(interlaceItems 0부터)대로 배치 ★
            for (int i = 0; i < lCreatedItems.Count; ++i)
            {
                if (lCreatedItems[i] == null) continue;

                lCreatedItems[i].SetActive(true);
                // 상단부터 아래로 쌓음
                lCreatedItems[i].transform.localPosition = new Vector3(0, -(i * wrapContent.itemSize), 0);

                // 데이터도 index 순서대로 매핑
                if (i < lDataList.Count)
                {
                    ResultItem item = lCreatedItems[i].GetComponent<ResultItem>();
                    if (item != null)
                    {
                        item.InitItem(lDataList[i]);
                    }
                }
            }
        }
        else
        {
            // [Long List Mode]
            if (scrollView != null)
            {
                // [핵심] 스크롤 뷰를 원래 있던 위치로 복귀시킨 뒤 활성화합니다.
                // OnPress 이벤트 시 StopMovingImmediately가 발동되어도 현재 위치를
                // (0,0,0) 탑 포지션으로 잡지 않고 SavedLocalPos 로 돌려주므로 초기화를 방해하지 않습니다.
                scrollView.transform.localPosition = mOrigScrollLocalPos;
                if (scrollView.panel != null) scrollView.panel.clipOffset = mOrigClipOffset;

                // Re-enabled here because ResetScrollToOrigin, run on every enable, disabled the
                // view and switched it to custom movement.
                scrollView.movement = UIScrollView.Movement.Vertical;
                scrollView.enabled = true;

                if (customScrollBar != null)
                {
                    // The bar starts at the top, matching the restored origin.
                    customScrollBar.value = 0f;
                }
            }

            // Items occupy slots 0, -1, ..., -(Count-1) going down. The bounds stop wrapping past
            // the data, so a 30-entry list stops at slot -29.
            wrapContent.minIndex = -(lDataList.Count - 1);
            wrapContent.maxIndex = 0;
            wrapContent.enabled = true;

            for (int i = 0; i < lCreatedItems.Count; ++i)
            {
                if (lCreatedItems[i] != null)
                {
                    lCreatedItems[i].SetActive(true);
                    // 여기서 위치를 잡아주면 갱신 전까지 빈 박스가 생기지 않습니다.
                    lCreatedItems[i].transform.localPosition = new Vector3(0, -(i * wrapContent.itemSize), 0);
                }
            }

            // 정렬 및 강제 갱신
            wrapContent.SortAlphabetically();
            // After children are sorted by name and wrapped, each item's position alone decides
            // which entry it shows.
            wrapContent.WrapContent();

            // 현재 위치의 아이템들에게 데이터를 즉시 뿌려줍니다 (보이는 부분만 채움)
            for (int i = 0; i < lCreatedItems.Count; ++i)
            {
                if (lCreatedItems[i] == null) continue;
                // Negating y turns a position into a data index: an item at y = -300 with itemSize
                // 100 shows entry 3.
                int realIdx = Mathf.RoundToInt(-lCreatedItems[i].transform.localPosition.y / wrapContent.itemSize);
                if (realIdx >= 0 && realIdx < lDataList.Count)
                {
                    ResultItem item = lCreatedItems[i].GetComponent<ResultItem>();
                    if (item != null) item.InitItem(lDataList[realIdx]);
                }
            }
        }
        mIsRefreshing = false;
    }

    /// <summary>
    /// Origin saved once, by Awake or the first refresh; every offset computation is relative to
    /// it.
    /// </summary>
    private Vector3 mOrigScrollLocalPos;
    private bool mIsRefreshing = false;
    private Vector2 mOrigClipOffset;
    


    /// <summary>
    /// Stops all scroll motion with custom movement of zero, a disabled view and cleared momentum.
    /// It then restores the saved origin, if one has been saved.
    /// </summary>
    void ResetScrollToOrigin()
    {
        if (scrollView != null)
        {
            scrollView.movement = UIScrollView.Movement.Custom;
            scrollView.customMovement = Vector3.zero;
            scrollView.enabled = false;
            scrollView.currentMomentum = Vector3.zero;

            if (mIsPositionSaved)
            {
                scrollView.transform.localPosition = mOrigScrollLocalPos;
                if (scrollView.panel != null) scrollView.panel.clipOffset = mOrigClipOffset;
            }
        }
    }

    /// <summary>
    /// Grows the pool by instantiating the prefab under the wrap content, named Item_00, Item_01
    /// and so on, so SortAlphabetically keeps creation order. It shrinks the pool from the end;
    /// removed objects are unparented before Destroy, which only takes effect at the end of the
    /// frame.
    /// </summary>
    void AdjustObjectPool(int targetCount)
    {
        while (lCreatedItems.Count < targetCount)
        {
            // 아이템 생성
            GameObject newObj = NGUITools.AddChild(wrapContent.gameObject, objItemPrefab);
            newObj.name = string.Format("Item_{0:D2}", lCreatedItems.Count);
            lCreatedItems.Add(newObj);
        }

        // 만약 아이템이 넘친다면 -> 파괴
        while (lCreatedItems.Count > targetCount)
        {
            int lastIdx = lCreatedItems.Count - 1;
            GameObject removeObj = lCreatedItems[lastIdx];
            if (removeObj != null)
            {
                removeObj.transform.parent = null;
                Destroy(removeObj);
            }
            lCreatedItems.RemoveAt(lastIdx);
        }
    }

    /// <summary>
    /// Wrap content callback. realIndex is zero or negative in long mode, so its absolute value is
    /// the data index: -29 shows entry 29 of a 30-entry list. Slots past the data are hidden.
    /// </summary>
    void OnUpdateItem(GameObject go, int wrapIndex, int realIndex)
    {
        int idx = Mathf.Abs(realIndex);

        if (idx >= lDataList.Count) {
            go.SetActive(false);
            return;
        }

        go.SetActive(true);

        ResultItem item = go.GetComponent<ResultItem>();
        if (item != null)
        {
            // 데이터 가져오기
            SC4ProShotData data = lDataList[idx];
            item.InitItem(data);
        }
    }

    /// <summary>
    /// Returns to play: shows the ball-point marker and the minimap set for driving range, rounding
    /// or contest, re-enables shooting, then hides this panel through NewUIManager.
    /// </summary>
    public void btnHome(GameObject go)
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        GUIManager.Instance.ShowUI<UI_Ball_Point>();
        GUIManager.Instance.GetUI<UI_Ball_Point>().UpdatePos();

        if (NewUIModeSelect.I.mode == NewUIModeSelect.MODE.DravingRange)
        {
            GUIManager.Instance.ShowUI<UI_Minimap_DrivingRange2>();

            DrivingRangeMiniMap.i.gameObject.SetActive(true);
        }
        else if (RoundInfo.Instance.GameMode == Define.GameMode.ROUNDING)
        {
            GUIManager.Instance.ShowUI<UI_PlayerInfo>();
            GUIManager.Instance.ShowUI<UI_Minimap>();
        }
        else if (RoundInfo.Instance.GameMode == Define.GameMode.Contest)
        {
            GUIManager.Instance.ShowUI<UI_Minimap>();
        }

        Ball.SetEnableShot(true);

        SetActive(false);
    }

    public UILabel textClubSpeed;
    public UILabel textBallSpeed;
    public UILabel textTotalDist;
    public UILabel textApex;
    public UILabel textCarry;

    /// <summary>
    /// Puts the current unit names, in parentheses, on the column captions; it runs on each enable,
    /// so a unit change shows up the next time the panel opens.
    /// </summary>
    public void SetUnit()
    {
        textClubSpeed.text = "(" + UtilUnit.GetSpeedUnit() + ")";
        textBallSpeed.text = "(" + UtilUnit.GetSpeedUnit() + ")";
        textTotalDist.text = "(" + UtilUnit.GetRangeUnit() + ")";
        textApex.text = "(" + UtilUnit.GetHeightUnit() + ")";
        textCarry.text = "(" + UtilUnit.GetRangeUnit() + ")";
    }

    /// <summary>
    /// Toggles the panel through NewUIManager and, when showing it, rebuilds the list from the
    /// saved shots.
    /// </summary>
    public void SetActive(bool active)
    {
        NewUIManager.I.UISetActive(NewUIManager.eUI.Result, active);

        if (active)
        {
            RefreshByMode();
        }
    }
}

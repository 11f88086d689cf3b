/*
 * Runs the inventory strip. Slots are BagItem objects and drag or fly-in icons are Images, and
 * both are taken from and returned to pools rather than destroyed. GetItem fills a slot, flies the
 * icon in and then checks the current level's recipes, which may delete ingredients and add a
 * result that is checked in turn. Selection and dragging share m_SelectedItem, and BagPop items
 * open or close a pop in Window_Game as they are selected, deselected or removed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class Window_Bag : WindowBase
{
    public Text m_BagText;
    public RectTransform m_ContentTrans;       // 下拉背包UI的transform
    public GameObject m_BagItemPrefab;              // 背包物品的预制体
    private Image m_DragFloating;                   // 拖动中的物品


    internal List<BagItem> m_BusyItems = new List<BagItem>();             // 活跃列表
    internal Stack<BagItem> m_FreeItems = new Stack<BagItem>();           // 缓存列表
    private Stack<Image> m_Floating = new Stack<Image>();     // 拖动物品列表
    public BagItem m_SelectedItem                           // 现在选中的物品
    {
        get;
        private set;
    }
    public bool m_IsDraged                                    // 背包当前是否处于拖动状态
    {
        get;
        private set;
    }
    public bool m_IsDragItemNow                               // 背包拖动的物品当前是否还在拖动
    {
        get;
        private set;
    }
    private Tweener m_OpenTweener;
    private Window_Game m_WidnowGame;
    public override void Init()
    {
        base.Init();
        // Shifts the strip by UIRoot's m_UpPos and sets x to 0. It must come before the tween,
        // because From() records the current position as the end point, and it needs UIRoot.Init
        // to have run.
        m_FullScreenSizeTrans[0].anchoredPosition = new Vector2(0, m_FullScreenSizeTrans[0].anchoredPosition.y + UIRoot.Instance.m_UpPos);
        // Slides up from anchored y -1000 in 0.5 s with overshoot, and is replayed on each OnOpen.
        m_OpenTweener = m_FullScreenSizeTrans[0].DOAnchorPosY(-1000, 0.5f).From().SetAutoKill(false).SetEase(Ease.OutBack).Pause();
        m_WidnowGame = WindowManager.Instance.GetWindow<Window_Game>(WindowName.Window_Game);
    }

    public override void OnOpen()
    {
        base.OnOpen();
        ClearBag();
        m_OpenTweener.Restart(true);
    }

    private void Update()
    {
        // Releasing the button anywhere clears the drag state and drops any carried item.
        if (Input.GetMouseButtonUp(0))
        {
            m_IsDraged = false;
            if (m_IsDragItemNow)
            {
                DragEnd();
            }
        }
        if (!m_IsDragItemNow)
            return;
        // The carried image follows the pointer, then moves 30 units left and up in anchored space
        // so the cursor does not hide it.
        m_DragFloating.rectTransform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        m_DragFloating.rectTransform.anchoredPosition += new Vector2(-30, 30);
    }
    /// <summary>
    /// 开始拖动物品
    /// </summary>
    /// <param name="item">拖动的背包物品</param>
    public void DragStart(BagItem item)
    {
        m_IsDraged = true;
        // Only one item is carried at a time: an unfinished drag is ended first, which restores
        // its slot.
        if (m_IsDragItemNow)
        {
            DragEnd();
        }
        if (m_SelectedItem != null)
            m_SelectedItem.UnSelect();
        m_SelectedItem = item;
        item.gameObject.SetActive(false);
        m_DragFloating = AddFloating(item.m_Info);
        m_IsDragItemNow = true;
        m_BagText.text = LanguageManager.Instance.GetLanguage(item.m_Info.m_ItemName);
    }
    /// <summary>
    /// 结束拖动物品
    /// </summary>
    public void DragEnd()
    {
        // Expects a drag in progress, with m_SelectedItem and m_DragFloating set; the carried item
        // stays selected and its image returns to the pool.
        UIRoot.Instance.ShowClickEffect();
        m_SelectedItem.gameObject.SetActive(true);
        m_SelectedItem.Select();
        m_DragFloating.enabled = false;
        m_Floating.Push(m_DragFloating);
        m_DragFloating = null;
        m_IsDragItemNow = false;
    }
    /// <summary>
    /// 选中物品
    /// </summary>
    /// <param name="Item">被选中的背包物品</param>
    public void SelectItem(BagItem Item)
    {
        ItemInfo info = Item.m_Info;
        // Cases: with nothing selected, a BagPop item opens its pop and becomes selected; clicking
        // the selected item again deselects it and closes its pop; clicking another item deselects
        // the old one, opens the new one's pop if it is a BagPop, and selects it.
        if (m_SelectedItem == null)                         // 如果还没有选中物品
        {
            if (info.m_ItemType == ItemType.BagPop)                 // 如果物品是背包物品
            {
                OpenBagPop(Item.m_Info);
            }
        }
        else                                                // 如果已经拿到了一个物品
        {
            m_SelectedItem.UnSelect();
            if (m_SelectedItem == Item)             // 如果重复选中同一个物品
            {
                if (m_SelectedItem.m_Info.m_ItemType == ItemType.BagPop)
                {
                    m_WidnowGame.ClosePop(m_SelectedItem.m_Info.m_ItemName);
                }
                m_SelectedItem = null;
                m_BagText.text = string.Empty;
                return;
            }
            else
            {
                if (info.m_ItemType == ItemType.BagPop)
                {
                    OpenBagPop(info);
                }
            }
        }
        m_SelectedItem = Item;                             // 更新选中物品
        m_SelectedItem.Select();
        m_BagText.text = LanguageManager.Instance.GetLanguage(Item.m_Info.m_ItemName);
    }
    #region 背包管理
    public void GetItem(string itemName, bool isFloat = true)
    {
        // With isFloat true the icon flies in from the pointer and recipes are checked on landing;
        // with false it shows at once and recipes are checked immediately, which is how
        // Combination adds its result so chained recipes resolve in one call.
        BagItem item = AddBagItem();
        item.Refresh(new ItemInfo(GameDataManager.GetData(DataFile.Items, itemName)));
        if (isFloat)
        {
            Floating(item);
        }
        else
        {
            item.m_Icon.enabled = true;
            Combination(item.m_Info.m_ItemName);
        }
    }

    /// <summary>
    /// 删除物品
    /// </summary>
    /// <param name="ItemName">物品名字</param>
    public void DeleteItem(string ItemName)
    {
        // Only the first slot with that name is removed. If it is selected and being carried, the
        // drag is ended first so the floating image returns to the pool.
        BagItem bagItem = m_BusyItems.Find(item => { return item.m_Info.m_ItemName.Equals(ItemName); });
        if (bagItem != null)
        {
            if (bagItem.m_Info.m_ItemType == ItemType.BagPop)
            {
                m_WidnowGame.ClosePop(ItemName);
            }
            if (m_SelectedItem == bagItem)
            {
                if (m_IsDragItemNow)
                {
                    DragEnd();
                }
                bagItem.UnSelect();
                m_SelectedItem = null;
                m_BagText.text = string.Empty;
            }
            bagItem.Clear();
        }
    }
    /// <summary>
    /// 背包里是否拥有物品
    /// </summary>
    public bool HasItem(string itemName)
    {
        BagItem bagItem = m_BusyItems.Find(item => { return item.m_Info.m_ItemName.Equals(itemName); });
        if (bagItem == null)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 判断物品是否选中
    /// </summary>
    /// <param name="ItemName">物品名字</param>
    public bool IsSelect(string ItemName)
    {
        if (m_SelectedItem != null && m_SelectedItem.m_Info.m_ItemName.Equals(ItemName))
        {
            return true;
        }
        return false;
    }
    public void Combination(string itemName)
    {
        if (m_WidnowGame.m_LevelNow == null)
        {
            return;
        }
        // A recipe fires when itemName is among its ingredients and all of them are in the bag;
        // m_Destroy runs parallel to m_ItemName and marks the consumed ones. Example: ingredients
        // {A, B}, m_Destroy {true, false}, result C: receiving B while holding A deletes A, keeps
        // B and adds C, which is then checked in turn.
        for (int i = 0; i < m_WidnowGame.m_LevelNow.m_Combinations.Length; i++)
        {
            for (int j = 0; j < m_WidnowGame.m_LevelNow.m_Combinations[i].m_ItemName.Length; j++)
            {
                if (m_WidnowGame.m_LevelNow.m_Combinations[i].m_ItemName[j].Equals(itemName))
                {
                    bool hasItem = true;
                    for (int k = 0; k < m_WidnowGame.m_LevelNow.m_Combinations[i].m_ItemName.Length; k++)
                    {
                        hasItem &= HasItem(m_WidnowGame.m_LevelNow.m_Combinations[i].m_ItemName[k]);
                    }
                    // A missing ingredient skips the rest of this recipe.
                    if (!hasItem)
                        break;
                    for (int k = 0; k < m_WidnowGame.m_LevelNow.m_Combinations[i].m_ItemName.Length; k++)
                    {
                        if (m_WidnowGame.m_LevelNow.m_Combinations[i].m_Destroy[k])
                        {
                            DeleteItem(m_WidnowGame.m_LevelNow.m_Combinations[i].m_ItemName[k]);
                        }
                    }
                    GetItem(m_WidnowGame.m_LevelNow.m_Combinations[i].m_CombinationItemName, false);
                    SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);
                }
            }
        }
    }
    #endregion
    #region 功能函数
    /// <summary>
    /// 重置背包
    /// </summary>
    public void ClearBag()
    {
        if (m_SelectedItem != null)                         // 重置选中物品
        {
            m_SelectedItem.UnSelect();
        }
        while (m_BusyItems.Count > 0)                       // 活跃中的物品移至闲置队列
        {
            // Index 0 is read on every pass because Clear has to take the item out of m_BusyItems;
            // otherwise this loop would not end.
            m_BusyItems[0].Clear();
        }
        m_SelectedItem = null;                              // 置空
        m_BagText.text = string.Empty;
    }
    #endregion

    #region Private Function
    /// <summary>
    /// 对物品飞入背包
    /// </summary>
    private void Floating(BagItem bagItem)
    {
        bagItem.m_Icon.enabled = false;
        Image floating = AddFloating(bagItem.m_Info);
        RectTransform floatingTrans = floating.rectTransform;
        floating.rectTransform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Forces layout so the new slot sits at its final position before it becomes the tween
        // target.
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_ContentTrans);
        // Runs on scaled time, so it halts while another window holds Time.timeScale at 0;
        // Combination waits until it lands.
        floatingTrans.DOMove(bagItem.transform.position, 0.5f).OnComplete(() =>
        {
            bagItem.m_Icon.enabled = true;
            floating.enabled = false;
            m_Floating.Push(floating);
            Combination(bagItem.m_Info.m_ItemName);
        });
    }

    private BagItem AddBagItem()
    {
        BagItem bagItem;
        if (m_FreeItems.Count > 0)
        {
            bagItem = m_FreeItems.Pop();
            // A reused slot moves to the end so new items appear last in the layout.
            bagItem.GetComponent<RectTransform>().SetAsLastSibling();
        }
        else
        {
            bagItem = Instantiate(m_BagItemPrefab).GetComponent<BagItem>();
            bagItem.Init(this);
            bagItem.GetComponent<RectTransform>().SetParent(m_ContentTrans, false);
        }

        return bagItem;
    }

    private Image AddFloating(ItemInfo info)
    {
        Image Floating;
        if (m_Floating.Count > 0)
        {
            Floating = m_Floating.Pop();
        }
        else
        {
            Floating = new GameObject("Floating", typeof(Image)).GetComponent<Image>();
            Floating.preserveAspect = true;
            // Floating images never block raycasts, so clicks and releases reach whatever lies
            // under them.
            Floating.raycastTarget = false;
            Floating.rectTransform.sizeDelta = new Vector2(100, 100);
            Floating.transform.SetParent(transform, false);
        }

        Floating.sprite = info.m_Sprite;
        Floating.enabled = true;
        return Floating;
    }

    private void OpenBagPop(ItemInfo info)
    {
        m_WidnowGame.OpenPop<PopBase>(info.m_ItemName);
    }
    #endregion
}

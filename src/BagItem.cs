/*
 * Drives one slot of the bag window. Init binds the slot to its Window_Bag and to the Image on its
 * first child. Refresh fills the slot with an ItemInfo and adds it to the window's busy set. Clear
 * empties the slot and pushes it onto the window's free stack for reuse. Clicks pass the slot to
 * the window's selection, and dragging a Normal item starts the window's drag. ItemInfo builds an
 * item from one split row of strings.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BagItem : MonoBehaviour , IPointerClickHandler , IDragHandler {

    public Image m_Icon {
        get;
        private set;
    }

    public ItemInfo m_Info {
        get;
        private set;
    }

    public Window_Bag m_WindowBag {
        get;
        private set;
    }

    private RectTransform m_IconTrans;

    /// <summary>
    /// Must run before Refresh, Clear, Select or UnSelect, since they all use the window and icon
    /// set here.
    /// </summary>
    public void Init( Window_Bag bag ) {
        m_WindowBag = bag;

        m_Icon = transform.GetChild( 0 ).GetComponent<Image>();

        m_IconTrans = m_Icon.rectTransform;
    }

    public void Refresh( ItemInfo info ) {
        m_Info = info;

        m_Icon.sprite = info.m_Sprite;

        gameObject.SetActive( true );

        m_WindowBag.m_BusyItems.Add( this );
    }

    public void Clear() {
        m_Info = null;

        m_Icon.sprite = null;

        m_Icon.enabled = false;

        gameObject.SetActive( false );

        m_WindowBag.m_BusyItems.Remove( this );

        m_WindowBag.m_FreeItems.Push( this );
    }

    public void Select() {
        m_IconTrans.localScale = new Vector3( 1.75f , 1.75f , 1.75f );
    }

    public void UnSelect() {
        m_IconTrans.localScale = Vector3.one;
    }

    public void OnPointerClick( PointerEventData eventData ) {
        m_WindowBag.SelectItem( this );

        SoundManager.Instance.PlayEffect( SoundName.effect_uiclick );
    }

    public void OnDrag( PointerEventData eventData ) {
        // Only Normal items can be dragged, and m_IsDraged stops later drag events from starting
        // the drag again.
        if ( m_Info.m_ItemType == ItemType.Normal && !m_WindowBag.m_IsDraged ) {
            SoundManager.Instance.PlayEffect( SoundName.effect_uiclick );

            m_WindowBag.DragStart( this );
        }
    }
}

[Serializable]
public class ItemInfo {

    public string m_ItemName;

    public ItemType m_ItemType;

    public Sprite m_Sprite;

    /// <summary>
    /// Expects at least three entries: the name, a sprite asset name in the textures bundle, and an
    /// integer that is cast to ItemType.
    /// </summary>
    public ItemInfo( string[] infos ) {
        m_ItemName = infos[0];

        m_Sprite = AssetBundleManager.Instance.LoadAsset<Sprite>( AssetBundleNames.textures , infos[1] );

        m_ItemType = ( ItemType ) infos[2].ToInt();
    }

}

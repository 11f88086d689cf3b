/*
 * Turns a UI graphic into a scene interaction point. A click, or a touch released over it during a
 * bag item drag, runs Handle. Handle checks the required selected item, applies the configured
 * visibility, raycast, activation and inventory changes, and notifies the current level. When
 * Handle declines, PassEvent offers the same event to other OperationGetSet objects under the
 * pointer, so overlapping points fall through to the one whose conditions match.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(MaskableGraphic))]
public class OperationGetSet : MonoBehaviour, IPointerClickHandler, IPointerExitHandler
{
    public string m_OperationName;
    public string m_SelectItemName;
    public string m_Parameters;
    public string[] m_GetItemNames;
    public string[] m_DeleteItemNames;
    public MaskableGraphic[] m_InVisiable;
    public MaskableGraphic[] m_Visiable;
    public MaskableGraphic[] m_Raycast;
    public MaskableGraphic[] m_InRaycast;
    public GameObject[] m_Active;
    public GameObject[] m_InActive;
    public int m_SetpNow = -1;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!Handle(eventData, false))
        {
            PassEvent(eventData, false);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Exit counts as a drop only while the bag reports an item drag and the first touch has
        // reached its Ended phase, so just passing over the graphic does nothing.
        if (!WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).m_IsDragItemNow)
        {
            return;
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                if (!Handle(eventData, true))
                {
                    PassEvent(eventData, true);
                }
            }
        }
    }

    public bool Handle(PointerEventData eventData, bool isDrag)
    {
        Window_Bag windowBag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        Window_Game windowGame = WindowManager.Instance.GetWindow<Window_Game>(WindowName.Window_Game);

        // With no required item, only a plain click passes and drags are refused. With a required
        // item, both click and drop need the bag to report that item selected.
        if (string.IsNullOrEmpty(m_SelectItemName))
        {
            if (isDrag)
            {
                return false;
            }
        }
        else
        {
            if (!windowBag.IsSelect(m_SelectItemName))
            {
                return false;
            }
        }

        // Only alpha changes, so the graphics keep their tint whether hidden or shown.
        for (int i = 0; i < m_InVisiable.Length; i++)
        {
            m_InVisiable[i].color = new Color(m_InVisiable[i].color.r, m_InVisiable[i].color.g, m_InVisiable[i].color.b, 0);
        }

        for (int i = 0; i < m_Visiable.Length; i++)
        {
            m_Visiable[i].color = new Color(m_Visiable[i].color.r, m_Visiable[i].color.g, m_Visiable[i].color.b, 1);
        }

        for (int i = 0; i < m_Raycast.Length; i++)
        {
            m_Raycast[i].raycastTarget = true;
        }

        for (int i = 0; i < m_InRaycast.Length; i++)
        {
            m_InRaycast[i].raycastTarget = false;
        }

        for (int i = 0; i < m_Active.Length; i++)
        {
            m_Active[i].SetActive(true);
        }

        for (int i = 0; i < m_InActive.Length; i++)
        {
            m_InActive[i].SetActive(false);
        }

        for (int i = 0; i < m_GetItemNames.Length; i++)
        {
            windowBag.GetItem(m_GetItemNames[i], true);
        }

        for (int i = 0; i < m_DeleteItemNames.Length; i++)
        {
            windowBag.DeleteItem(m_DeleteItemNames[i]);
        }

        // Joins name and parameters with an underscore, so Open and 2 send Open_2. The level need
        // not have a receiver.
        windowGame.m_LevelNow.SendMessage("Operation", m_OperationName + "_" + m_Parameters, SendMessageOptions.DontRequireReceiver);

        // A value of -1 leaves the level's current step unchanged.
        if (m_SetpNow != -1)
        {
            windowGame.m_LevelNow.m_StepNow = m_SetpNow;
        }

        MyUtility.Shake(1);

        SoundManager.Instance.PlayEffect(SoundName.effect_gameclick);

        return true;
    }

    private void PassEvent(PointerEventData eventData, bool isDrag)
    {
        List<RaycastResult> raycastResults = new List<RaycastResult>();

        EventSystem.current.RaycastAll(eventData, raycastResults);

        // Starts at 1 to skip the front-most hit, and stops at the first OperationGetSet whose
        // Handle accepts. Hits without the component are ignored.
        for (int i = 1; i < raycastResults.Count; i++)
        {
            OperationGetSet operationButton = raycastResults[i].gameObject.GetComponent<OperationGetSet>();

            if (operationButton == null)
            {
                continue;
            }

            if (operationButton.Handle(eventData, isDrag))
            {
                break;
            }
        }
    }
}

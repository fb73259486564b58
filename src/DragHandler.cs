/*
 * Lets a UI element be dragged with the mouse toward a Target transform and snaps it into place
 * once it comes within 0.7 world units of it. While dragging, the element follows the mouse in
 * world space. A close enough position parents it under Target, turns off its raycasts and
 * interaction, plays the success particle effect, bumps the shared placed-part count and fires the
 * completion callback. If the drag ends without a snap, a check run 0.1 seconds later tweens it
 * back to its start position and plays a failure sound.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Transform Target;

    /// <summary>
    /// Also clears isDropped, so OnDrag will move the item again after this is assigned.
    /// </summary>
    public Vector3 setStartPosition { set { startPosition = value; isDropped = false; startParent = transform.parent; } }

    /// <summary>
    /// Static, so every DragHandler shares it; it is cleared on a snap and again after each drag
    /// ends.
    /// </summary>
    public static GameObject itemBeginDragged;
    public bool isDropped;  
    private Vector3 startPosition;
    private Transform startParent;

    int sibid;

    #region IBeginDragHandler implementation

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDropped = false;
        itemBeginDragged = gameObject;
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        Debug.Log("OnBeginDrag");
        // OnEndDragWait compares this index; if the item's sibling index has changed by then, no
        // return tween or fail sound runs.
        sibid = transform.GetSiblingIndex();
    }

    #endregion

    #region IDragHandler implementation

    public void OnDrag(PointerEventData eventData)
    {
        if (isDropped == false)
        {
            Vector3 mp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mp.z = -5;
            transform.position = mp;
            // Only x and y count, since z was forced to -5; an item at (1,0) with the target at
            // (1.5,0.5) is about 0.707 away, so it does not snap yet.
            float distance = Vector2.Distance(new Vector2(transform.position.x,transform.position.y),new Vector2(Target.position.x, Target.position.y ));
            if(distance < 0.7f)
            {
                isDropped = true;

                itemBeginDragged.transform.SetParent(Target);
                itemBeginDragged.GetComponent<CanvasGroup>().blocksRaycasts = false;
                itemBeginDragged.GetComponent<CanvasGroup>().interactable = false;
                GameController.Instance.PS_OnPlacepartSucess.transform.position = Target.position;
                GameController.Instance.PS_OnPlacepartSucess.Play();
                itemBeginDragged.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                GameController.PlacedPartCount++;
                itemBeginDragged = null;
                if (GameController.PlacePartDoneAction != null)
                {
                    GameController.PlacePartDoneAction(GameController.PlacedPartCount);
                }
            }
        }

    }

    #endregion

    #region IEndDragHandler implementation

    public void OnEndDrag(PointerEventData eventData)
    {
        Invoke("OnEndDragWait", .1f);
    }

    void OnEndDragWait()
    {
        itemBeginDragged = null;
        Debug.Log("OnEndDrag");
        if(isDropped)
        {
            // A snapped item stays under Target and keeps raycasts blocked off.
            return;
        }

        if(transform.GetSiblingIndex() == sibid)
        {
            GetComponent<CanvasGroup>().blocksRaycasts = true;
            transform.DOMove(startPosition, 0.5f).SetEase(Ease.OutBack);
            SoundController.Instance.Play_onobjectplacefail();
        }

    }

    #endregion
}

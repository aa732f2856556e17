/*
 * Lets a UI element be dragged by the pointer and sent back to its start. Start stores the
 * starting anchored position, drag callbacks move the rect and stop it blocking raycasts, and
 * ResetPosition restores the stored spot.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragNDrop : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    private RectTransform rectTrans;
    public Canvas myCanvas;
    private CanvasGroup canvasGrp;

    public int id;
    public Vector2 initialPosition;

    void Start()
    {
        rectTrans = GetComponent<RectTransform>();
        canvasGrp = GetComponent<CanvasGroup>();

        initialPosition = rectTrans.anchoredPosition;
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        canvasGrp.blocksRaycasts = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Pointer delta is in screen pixels, so it is divided by the canvas scale: at scale 2, a
        // 10-pixel move shifts the element 5 units.
        rectTrans.anchoredPosition += eventData.delta / myCanvas.scaleFactor;

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        canvasGrp.blocksRaycasts = true;
        
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("Click");
    }

    public void ResetPosition()
    {
        rectTrans.anchoredPosition = initialPosition;
    }
}

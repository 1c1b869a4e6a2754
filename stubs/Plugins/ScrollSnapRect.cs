// Stand-in for the ScrollSnapRect plugin (the level select's scroll view): isDragging is true between
// the begin and the end of a drag.
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollSnapRect : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public bool isDragging { get; private set; }

    public void OnBeginDrag(PointerEventData eventData) { isDragging = true; }
    public void OnEndDrag(PointerEventData eventData) { isDragging = false; }
}

/*
 * Logs once per drag when the pointer rises more than 10 units above where the drag began;
 * arrastou is reset at each drag start so it can fire again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Drag : MonoBehaviour, IBeginDragHandler, IDragHandler
{

    private Vector2 Dragging;
    private int arrastou;
    public void OnBeginDrag(PointerEventData eventData)
    {
        Dragging = eventData.position;
        arrastou = 0;

    }

    public void OnDrag(PointerEventData eventData)
    {
        if(arrastou == 0)
        {
            if (eventData.position.y > (Dragging.y + 10))
            {
                Debug.Log("Fuuuuu");
                arrastou = 1;
            }
        }
    }
}

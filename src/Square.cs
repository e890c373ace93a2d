/*
 * Holds one board piece's four side values and grid position. Each non-zero side is mapped onto
 * the Animator of the matching child of the parent. Optional interaction callbacks are raised when
 * other components call in.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class Square : MonoBehaviour
{
    public List<Transform> ObjectsToMove;
    public Action<Square> OnInteractionStart;
    public Action<Square> OnInteractionFinish;    
    [HideInInspector]
    public int[] sides;
    [HideInInspector]
    public int currentLine;
    [HideInInspector]
    public int currentColumn; 
    [HideInInspector]
    public Grid Grid;
     
    public void Awake()
    {
        ObjectsToMove = GetComponentsInChildren<DeatechParent>().Select(item => item.GetComponent<Transform>()).ToList();
    }
    
    public void Initialize(int[] sides)
    {
        // The array reference is kept, not copied, so rotation code that edits sides also changes
        // the caller's array.
        this.sides = sides;

        for (int i = 0; i < 4; i++)
        {
            if (sides[i] == 0)
                continue;

            // Child i of the parent is the visual for side i, so the parent needs at least four
            // children.
            Transform objectSide = this.transform.parent.GetChild(i);
            objectSide.GetComponent<Animator>().SetInteger("QtdLados", sides[i]);
        }
    }

    public void StartInteraction()
    {
        if(OnInteractionStart != null)
            OnInteractionStart(this);
    }

    public void FinishInteraction()
    {
        if (OnInteractionFinish != null)
            OnInteractionFinish(this);
    }

    public void moveToLast()
    {
        // Moves the parent, then each DeatechParent child, to the end of its sibling list.
        GetComponent<Transform>().parent.transform.SetAsLastSibling();
        foreach(Transform item in ObjectsToMove)
        {
            item.SetAsLastSibling();
        }
    }
}

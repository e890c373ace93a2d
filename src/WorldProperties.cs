/*
 * Per-world button animator, pop-up text key, and a scroll target that TimeLineUI fills.
 */
using System;
using UnityEngine;

[Serializable]
public class WorldProperties
{
    public Animator SquareButton;
    [HideInInspector]
    public RectTransform DesiredPosition;
    public string LocalizationsText;
}

/*
 * Tapping rotates the parent by rotateAngle degrees about z over 0.3 s, plays sound 1, and updates
 * the Square's side values right away rather than when the tween ends. Taps are ignored until the
 * tween's completion clears the flag and reports the interaction finished.
 */
using UnityEngine;
using TouchScript.Gestures;
using DG.Tweening;
using System;

[RequireComponent(typeof(Square))]
[RequireComponent(typeof(TapGesture))]
[RequireComponent(typeof(BoxCollider2D))]
public class RotatableSquare : MonoBehaviour
{
    protected Square _square;
    bool _isRotating;
    GameObject sfxManager;
    protected int rotateAngle = 90;

    protected virtual void Awake()
    {
        _square = GetComponent<Square>();
        GetComponent<TapGesture>().Tapped += OnTap;
        sfxManager = GameObject.Find("SFX_Manager");
    }

    protected virtual void OnTap(object sender, System.EventArgs e)
    {
        if (_isRotating)
            return;
        _isRotating = true;

        transform.parent.DORotate(transform.eulerAngles - Vector3.forward * rotateAngle, 0.3f).OnComplete(OnRotationComplete).Play();
        sfxManager.GetComponent<SFXManager>().PlaySFX(1);
        ChangeSides();
    }

    protected virtual void ChangeSides()
    {
        // Sides shift one place, new[i] = old[i-1], so {1,2,3,4} becomes {4,1,2,3}; reading from a
        // clone keeps values from being overwritten before they are copied.
        int[] temp = _square.sides.Clone() as int[];
        _square.sides[0] = temp[3];
        _square.sides[1] = temp[0];
        _square.sides[2] = temp[1];
        _square.sides[3] = temp[2];
    }

    protected void OnRotationComplete()
    {
        _square.FinishInteraction();
        _isRotating = false;
    }
}

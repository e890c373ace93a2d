/*
 * A rotatable square that also takes pause calls: it keeps the pause flag it is given and
 * remembers whether a tap has already happened.
 */
using UnityEngine;
using UnityEngine.UI;



public class BombSquare : RotatableSquare, IPausable {

    public int TimesToExplod;
    public Text TimesText;
    private bool _interactionStart;
    private int _currentTimes;
    private bool _isPause;

    protected override void Awake()
    {
        base.Awake();
        _interactionStart = false;
        _isPause = false;
    }

    private void Update()
    {
        if (_isPause)
        {
            return;
        }

    }

    private void Explode()
    {
        _square.FinishInteraction();
    }

    protected override void OnTap(object sender, System.EventArgs e)
    {
        // The base tap handling runs on every tap; only the first one sets _interactionStart, and
        // later taps return early.
        base.OnTap(sender, e);

        if(_interactionStart)
        {
            return;
        }

        _interactionStart = true;
    }

    public void OnPause(bool pause)
    {
        _isPause = pause;
    }
}

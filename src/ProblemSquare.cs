/*
 * Gives a tapped square a time limit. Once its tap-driven change finishes, a countdown of BackTime
 * seconds runs in a text object that follows the square. If the grid's CheckSquare passes in time,
 * the new state is kept. Otherwise the parent turns back to the recorded rotation, the recorded
 * sides are restored and OnInteractionFinish is raised again. OnTapped hooks FixTapEventOrder onto
 * OnInteractionFinish, which starts the countdown once and unhooks itself; _isChanged marks a
 * running countdown.
 */
using DG.Tweening;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(TapGesture))]
[RequireComponent(typeof(TransformGesture))]
[RequireComponent(typeof(Square))]
public class ProblemSquare : MonoBehaviour, IPausable {

    public float BackTime;
    private Vector3 _initialRotation;
    private int[] _initialSides;
    private Square _square;
    private float _currentTime;
    private bool _isChanged;
    TapGesture _tap;
    TransformGesture _transformGesture;
    Text TimesText;
    public GameObject TimesPrefab;
    private Transform _timesTransform;
    private bool _isPause;
    public Image BodyImage;
    public Color NewColor;

    protected void Start()
    {
        // SETUP TIMES TEXT
        _timesTransform = Instantiate(TimesPrefab).GetComponent<Transform>();
        // The text goes under the grandparent so the parent's rotation does not turn it; Update
        // copies the square's position to it every frame.
        _timesTransform.SetParent(transform.parent.parent, false);
        _timesTransform.position = transform.position;
        TimesText = _timesTransform.gameObject.GetComponent<Text>();
        _tap = GetComponent<TapGesture>();
        _transformGesture = GetComponent<TransformGesture>();
        _square = GetComponent<Square>();
        _initialRotation = transform.eulerAngles;
        // A clone, so later changes to the square's sides leave the stored copy as it was.
        _initialSides = (int[])_square.sides.Clone();
        _currentTime = 0;
        _isChanged = false;
        _isPause = false;
        // The tap records the starting rotation; the countdown only starts once the square
        // reports the interaction finished.
        _tap.Tapped += OnTapped;
    }

    void Update()
    {
        _timesTransform.position = transform.position;
        if (_isPause)
        {
            return;
        }
        if (_currentTime > 0)
        {
            if (_square.Grid.CheckSquare(_square))
            {
                StopCounter();
            }
            else
            {
                _currentTime -= Time.deltaTime;
                // Two digits from 10 up, otherwise rounded to whole seconds: 12.4 shows 12, and
                // 9.7 shows 10.
                if (_currentTime >= 10)
                {
                    TimesText.text = _currentTime.ToString("00");
                }
                else
                {
                    TimesText.text = _currentTime.ToString("0");
                }
                if (_currentTime <= 0)
                {
                    // Taps stay off until the turn-back tween ends and StopCounter runs; meanwhile
                    // the time, now at or below zero, keeps the countdown halted.
                    _tap.enabled = false;
                    transform.parent.DORotate(_initialRotation, 0.3f).OnComplete(OnRotationComplete).Play();
                    _initialSides.CopyTo(_square.sides, 0);
                    _square.OnInteractionFinish(_square);
                }
            } 
        }
    }

    /// <summary>
    /// Compares only the first a.Length items, so b has to be at least that long.
    /// </summary>
    protected bool CompareArray(int[] a, int[] b)
    {
        for (int i = 0; i < a.Length; ++i)
        {
            if (a[i] != b[i])
            {
                return false;
            }
        }
        return true;
    }

    protected void OnRotationComplete()
    {
        StopCounter();
    }

    void StopCounter()
    {
        _tap.enabled = true;
        _isChanged = false;
        _currentTime = 0;
        BodyImage.color = Color.white;
        TimesText.text = string.Empty;
        // The sides at rest are the ones to turn back to: a tap reaches this component only
        // after RotatableSquare has already turned them.
        _initialSides = (int[])_square.sides.Clone();
    }

    void OnTapped(object sender, System.EventArgs e)
    {
        // A tap while counting keeps the state from before the countdown.
        if (!_isChanged)
            _initialRotation = transform.eulerAngles;
        _square.OnInteractionFinish += FixTapEventOrder;
    }

    void FixTapEventOrder(Square square)
    {
        if (!_isChanged)
        {
            _timesTransform.transform.SetAsLastSibling();
            _currentTime = BackTime;
            _isChanged = true;
            BodyImage.color = NewColor;
        }
        _square.OnInteractionFinish -= FixTapEventOrder;
    }

    public void OnPause(bool pause)
    {
        // Pausing freezes the countdown, while the text still follows the square.
        _isPause = pause;
    }
}

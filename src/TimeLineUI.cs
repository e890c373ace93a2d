/*
 * World-select timeline. Awake sets each world button's state from level-manager progress.
 * Clicking a button swaps animator triggers, shows a localized pop-up above it and scrolls toward
 * that world's target level button. Any scroll closes the pop-up, except during a click-driven
 * scroll and for one second after it ends, so the pop-up stays open through its own scroll.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GALROTEC.LevelManager;
using GALROTEC.LevelManager.Groups;
using GALROTEC.LevelManager.UI.Extender;
using GALROTEC.LevelManager.UI.Layout;
using GALROTEC.LevelManager.Levels;
using SmartLocalization;

[RequireComponent(typeof(AudioSource))]
public class TimeLineUI : MonoBehaviour
{

    public List<WorldProperties> WorldsPropertie;

    Animator _lastButton;
    public ScrollRect Scroll;
    public ScrollRectExtender ScrollExtender;
    public GameObject PopUp;
    public Text PopUpText;
    public RectTransform PopUpAnchor;
    public AudioClip ClickAudio;

    LanguageManager languageManager;
    AudioSource _audioSource;
    public BaseLayout LevelLayout;
    bool _waitTweening = false;

    void Awake()
    {
        Scroll.onValueChanged.AddListener(OnValueChange);
        languageManager = LanguageManager.Instance;
        _audioSource = GetComponent<AudioSource>();
        
        Group currentGroup = null;
        // Counting starts at 1, so WorldsPropertie entry 0 maps to group 1, and Groups needs one
        // more entry than the list.
        int i = 1;
        Level lastLevel = null;

        foreach (WorldProperties WP in WorldsPropertie)
        {
            // The group's first level identifies it, and that level's button becomes the scroll
            // target once the group is complete.
            lastLevel = LevelManager.Config.Groups[i].Levels[0];
            currentGroup = LevelManager.Config.FindGroup(lastLevel);
            
            if (currentGroup.Lock)
            {
                WP.SquareButton.GetComponent<Button>().enabled = false;
                // A locked world gets a non-clickable button with child 1 hidden and no
                // DesiredPosition.
                WP.SquareButton.transform.GetChild(1).gameObject.SetActive(false);
            }
            else if (currentGroup.IsComplete)
            {
                WP.DesiredPosition = LevelLayout.FindButtonOfLevel(lastLevel).GetComponent<RectTransform>();
            }
            else if(LevelManager.LevelProgress.ConfigData.LastUnlockLevel != null)
            {
                // An open but unfinished world scrolls to the button of the last unlocked level
                // instead.
                WP.DesiredPosition = LevelLayout.FindButtonOfLevel(LevelManager.LevelProgress.ConfigData.LastUnlockLevel).GetComponent<RectTransform>();
            }
            i++;
        }
    }
    public void StartButtonClick(int buttonIndex)
    {
        // Indices at or past the list count are ignored.
        if (buttonIndex < WorldsPropertie.Count)
            OnButtonClick(WorldsPropertie[buttonIndex].SquareButton.gameObject.GetComponent<Button>());
    }

    public void OnButtonClick(Button button)
    {
        foreach (WorldProperties WP in WorldsPropertie)
        {
            if (button.gameObject == WP.SquareButton.gameObject)
            {
                if (_lastButton != null)
                {
                    _lastButton.SetTrigger("Out");
                }

                WP.SquareButton.SetTrigger("In");
                _lastButton = WP.SquareButton;

                PopUpText.text = languageManager.GetTextValue(WP.LocalizationsText);
                // Only x follows the clicked button; y and z keep the anchor's own values.
                PopUpAnchor.position = new Vector3(button.transform.position.x, PopUpAnchor.position.y, PopUpAnchor.position.z);
                PopUp.SetActive(true);

                // A world with no DesiredPosition (locked, or nothing unlocked yet) does not scroll.
                if (WP.DesiredPosition != null)
                {
                    _waitTweening = true;
                    // The handler is subscribed per scroll and removed in OnTweeningFinish, so it
                    // runs once for this tween.
                    ScrollExtender.TweeningFinish += OnTweeningFinish;
                    ScrollExtender.Scroll(ScrollExtender.ToContentPosition(WP.DesiredPosition.position));
                }

                if(GameManager.IsAudioEnabled)
                    _audioSource.PlayOneShot(ClickAudio);
                break;
            }
        }
    }

    void OnTweeningFinish()
    {
        ScrollExtender.TweeningFinish -= OnTweeningFinish;
        StartCoroutine(WaitOneSecond());
    }

    IEnumerator WaitOneSecond()
    {
        yield return new WaitForSeconds(1);
        // Scroll changes in the second after the tween ends still leave the pop-up open.
        _waitTweening = false;
    }

    void OnValueChange(Vector2 position)
    {
        if (_waitTweening)
            return;
        if (_lastButton != null)
        {
            _lastButton.SetTrigger("Out");
        }
        PopUp.SetActive(false);
    }
}

/*
 * Shows the end-of-level window for 0 to 3 stars. It starts the window animation and reveals one
 * star every half second. It also shows the localized message for that star count and plays a
 * matching sound.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;
using GALROTEC.LevelManager;
using GALROTEC.LevelManager.Levels;
using System;
using System.Collections;

[RequireComponent(typeof(Animator))]
public class VictoryWindow : MonoBehaviour
{
	Animator _animator;
	public Text VictoryText;
	public GameObject sfxManager;

    public string[] StarsMessage;
    public Animator[] Stars;
	public GameObject NextButton;
	public Button BackButton;

	void Awake()
	{
		_animator = GetComponent<Animator>();
	}

	public void Show(int quantity)
	{
		transform.parent.gameObject.SetActive(true);
		_animator.SetTrigger ("start");
		StartCoroutine(PlayStars(quantity));

		if (quantity == 0)
		{
			NextButton.SetActive (false);
		}
		else
		{
            Level next = LevelManager.Config.FindNextLevel(LevelManager.CurrentLevel, LevelType.LEVEL);
            // If no further LEVEL exists, or the next one has a lower Index than the current
            // level, BackButton is made non-interactable.
            if(!LevelManager.Config.HasNext(LevelType.LEVEL) || next.Index < LevelManager.CurrentLevel.Index)
			{
				BackButton.interactable = false;
				BackButton.transition = Selectable.Transition.ColorTint;
			}
		}

		// StarsMessage needs an entry for each quantity shown, index 0 included, and Stars needs
		// at least quantity entries.
		VictoryText.text = LanguageManager.Instance.GetTextValue(StarsMessage[quantity]);
		switch (quantity)
		{
			case 1:
				sfxManager.GetComponent<SFXManager>().PlaySFX(6);
				break;
			case 2:
				sfxManager.GetComponent<SFXManager>().PlaySFX(7);
				break;
			case 3:
				sfxManager.GetComponent<SFXManager>().PlaySFX(8);
				break;
			default:
				break;
		}
	}

	IEnumerator PlayStars(int quantity)
	{
		int star = 0;
		while (star < quantity)
		{
			yield return new WaitForSeconds(0.5f);
			Stars[star].SetTrigger("start");
			star++;
		}
		this.StopCoroutine("PlayStars");
	}

}

/*
 * Startup scene. Awake keeps the screen on and picks pt-BR for a Portuguese system language or
 * en-US for any other. Start shows each sprite in splashes in turn, then initializes GameService
 * and loads the Menu level.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SmartLocalization;
using GALROTEC.LevelManager;

[RequireComponent(typeof(Image))]
public class Splash : MonoBehaviour {

    public Sprite[] splashes;

    void Awake() {
        Screen.sleepTimeout = SleepTimeout.NeverSleep; // SEMPRE ATIVA A TELA
        ChooseLanguage();
	}

    private void ChooseLanguage()
    {
        SystemLanguage language = Application.systemLanguage;

        switch (language)
        {
            case SystemLanguage.Portuguese:
                LanguageManager.Instance.ChangeLanguage("pt-BR");
                break;
            default:
                LanguageManager.Instance.ChangeLanguage("en-US");
                break;
        }
        // Keeps the LanguageManager object alive across the scene change to Menu.
        DontDestroyOnLoad(GameObject.Find("LanguageManager"));
    }

    void Start()
    {
        DoSplashs(0);
    }

    void DoSplashs(int splashIndex)
    {
        Image image = GetComponent<Image>();
        // splashes must hold at least one sprite, or the first call indexes out of range.
        image.sprite =  splashes[splashIndex];

        // Each splash fades in over 1 s, holds for 5 s (a fade from 1 to 1), then fades out over 1
        // s, so each sprite takes about 7 s.
        image.DOFade(1, 1).OnComplete(() =>
        {
            image.DOFade(1, 5).OnComplete(() =>
            {
                image.DOFade(0, 1).OnComplete(() =>
                {
                    splashIndex++;

                    if(splashIndex < splashes.Length)
                    {
                        DoSplashs(splashIndex);
                    }
                    else // FIM DA SPLASH
                    {
                        SaveManager saveManager = SaveManager.Instance;
                        GameService.Initialize();

                        LevelManager.Instance.LoadLevel(LevelManager.Config.FindLevelByName("Menu"));
                    }
                });
            });
        });
    }
}

/*
 * Checks start-up, the sound setting and translated texts. The splash shows its sprites on a timed
 * sequence, then signs in and opens the menu, and reloading the splash keeps a single GameManager.
 * The mute setting outlasts a restart on the same prefs file, and pausing dims the music. A
 * Portuguese system language gives Portuguese texts, while language C falls back to English.
 */
using GALROTEC.LevelManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashShowsEachSpriteForSevenSecondsThenSignsInAndOpensTheMenu()
    {
        Play.Start(language: "C");
        Image image = Object.FindObjectOfType<Splash>().GetComponent<Image>();

        // At 0.5 s and again at 6.5 s the image's alpha reads 0.5 and the first sprite still
        // shows. By 7.5 s the sprite has changed, but the scene is still Splash.
        Player.Run(0.5f);
        Sprite first = image.sprite;
        Assert.Equal(0.5f, image.color.a, 2);
        Player.Run(6);
        Assert.Equal(0.5f, image.color.a, 2);
        Assert.Same(first, image.sprite);
        Player.Run(1);
        Assert.NotSame(first, image.sprite);
        Assert.Equal("Splash", Play.Scene);

        // After 14.5 s in all, the menu is open with the English title, sign-in is done and 1-2 is
        // the last unlocked level.
        Player.Run(7);
        Assert.Equal("Menu", Play.Scene);
        Assert.Equal("Link the Tiles", Play.Text("Title"));
        Assert.True(GameService.IsGameServiceEnabled());
        Assert.Equal("1-2", LevelManager.LevelProgress.ConfigData.LastUnlockLevel.Name);

        // Loading the splash scene again must not add a second GameManager.
        SceneManager.LoadScene("Splash");
        Player.Run(0.1f);
        Assert.Single(Object.FindObjectsOfType<GameManager>());
    }

    [Fact]
    public void SoundSettingLastsBetweenStartsAndPauseDimsTheMusic()
    {
        string prefs = Play.NewPrefs();
        Play.ToMenu(prefs);
        Play.Level("1-2");
        AudioSource music = GameManager.Instance.GetComponent<AudioSource>();
        Assert.Equal("Musica1", music.clip.name);

        Play.Do("click Pause");
        // Pausing drops the music volume to 0.2.
        Assert.Equal(0.2f, music.volume);
        // Clicking Sound mutes the game. Unpausing restores volume 1, and the following tap plays
        // no rotate sound.
        Play.Do("click Sound", "click Pause", "tap 2 2");
        Assert.Equal(1f, music.volume);
        Assert.True(music.mute);
        Assert.DoesNotContain("SFX_Manager: rotate", Play.Output.ToString());

        // A restart on the same prefs keeps the music muted and the Toggle off; clicking Audio
        // unmutes it, and the rotate sound plays again.
        Play.ToMenu(prefs);
        Assert.True(GameManager.Instance.GetComponent<AudioSource>().mute);
        Play.Level("1-2");
        Assert.False(Object.FindObjectOfType<Toggle>().isOn);
        Play.Do("click Audio", "tap 2 2");
        Assert.False(GameManager.Instance.GetComponent<AudioSource>().mute);
        Assert.Contains("SFX_Manager: rotate", Play.Output.ToString());
    }

    [Fact]
    public void TextsShowInThePortugueseOfAPortugueseSystem()
    {
        // A pt_BR language shows the title, the world pop-up and the win message in Portuguese.
        Play.ToMenu(language: "pt_BR.UTF-8");
        Assert.Equal("Ligue as Peças", Play.Text("Title"));

        Play.Do("click Play", "click World 1");
        Assert.Equal("Mundo 1: gire as peças até todas as ligações se encontrarem.", Play.Text("PopUpText"));

        Play.Level("1-2");
        Play.Do("tap 1 1", "tap 2 1", "tap 2 1");
        Assert.Equal("Perfeito! Três estrelas.", Play.Text("Message"));
    }
}

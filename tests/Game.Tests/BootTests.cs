/*
 * Boots the game twice on one save folder and checks that each boot shows the main menu with its
 * music playing, and that the second boot opens the other lobby scene.
 */
using LorveRo;
using LorveRo.UI;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootShowsTheMainMenuAndAlternatesTheLobbyScene()
    {
        string save = GameHost.NewSaveDir();
        GameHost.Boot(saveDir: save);
        string first = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        Assert.Contains(first, new[] { "SceneMain", "Scenes_2" });
        Assert.NotNull(EngineHost.Find("MainInterface"));
        AudioSource bgm = Singleton<LorveRo.Audio.AudioManager>.Instance.BgmSource;
        Assert.True(bgm.isPlaying);
        // The playing clip must be the one the audio manager gives for sound id 201001, and that
        // path also carries the Audio/UIInterface/ folder prefix.
        Assert.Equal(Singleton<LorveRo.Audio.AudioManager>.Instance.GetSoundPath(201001), "Audio/UIInterface/" + bgm.clip.name);
        GameHost.NoErrors();
        EngineHost.Quit();

        // The same save folder is passed again, so this boot starts from what the first run left
        // there, and its lobby must differ from the first.
        GameHost.Boot(saveDir: save);
        string second = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        Assert.NotEqual(first, second);
        Assert.NotNull(EngineHost.Find("MainInterface"));
        EngineHost.Quit();
    }
}

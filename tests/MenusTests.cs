// The menus, as a player uses them: the options (pause, sound toggles, language, reset), the
// credits (scrolling, terms page, the credits mission), a photo, the gallery.
using System.IO;
using UnityEngine;
using Xunit;

public class MenusTests : GameTest
{
    [Fact]
    public void OptionsPauseMuteRelabelAndReset()
    {
        Start();
        session.Run("click InfoBtn");
        session.Run("click SettingsBtn");
        session.Run("wait 1");
        Assert.Equal(0f, Time.timeScale);
        session.Run("click LanguageNextBtn");
        Assert.Contains("label LabelMuteMusic: Musique", session.Run("show"));
        // The music slider's knob dragged to the left mutes the music, and back to the right in
        // the options opened again unmutes it, the sound effects left as they were.
        session.Run("drag MusicSliderKnob -300 0");
        session.Run("click QuitOptionsBtn");
        session.Run("wait 1");
        session.Run("click InfoBtn");
        session.Run("click SettingsBtn");
        session.Run("wait 1");
        session.Run("drag MusicSliderKnob 300 0");
        Assert.False(Save.GetData("MuteMusic", true) || Save.GetData("MuteSfx", true));
        session.Run("drag MusicSliderKnob -300 0");
        session.Run("click SfxOnBtn");
        session.Run("click QuitOptionsBtn");
        session.Run("wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(SoundManager.Instance.muteSfx && SoundManager.Instance.muteMusic);
        Assert.Equal("French", Save.GetData("Language", ""));
        Assert.True(Save.GetData("MuteSfx", false) && Save.GetData("MuteMusic", false));

        session.Run("click InfoBtn");
        session.Run("click SettingsBtn");
        session.Run("wait 1");
        session.Run("click ResetBtn");
        session.Run("wait 1");
        session.Run("click ResetYesBtn");
        Assert.Equal("SplashScene", Application.loadedLevelName);
        session.Run("wait 10");
        Assert.Equal("Selbevel_Doo_Enviroment_3", Application.loadedLevelName);
        Assert.False(Save.GetData("MuteSfx", true));
        Assert.False(SoundManager.Instance.muteSfx || SoundManager.Instance.muteMusic);   // the sound follows the reset save
        Assert.Equal("NULL", Save.GetData("Language", ""));
        Assert.Contains("label MissionLabelDescriptions: Tap Selbevel on the head", session.Run("show"));   // the device's language again
    }

    [Fact]
    public void CreditsScrollOpenTermsAndCompleteTheirMission()
    {
        // The credits mission is world 1's mission 90.
        Start(("MissionIndex1", 90));
        MissionManager missions = Missions;

        // The web button takes clicks only from the info button's open sub-menu; the info button
        // at mission 90 tells where to go first.
        Assert.Contains("can't be clicked", session.Run("click WebBtn"));
        session.Run("click InfoBtn");
        session.Run("wait 1");
        Assert.Contains("label ShaggyMessage: Tap the web button", session.Run("show"));
        session.Run("click ShaggyUI");
        session.Run("wait 1");
        session.Run("click InfoBtn");
        session.Run("wait 1");
        session.Run("click WebBtn");
        session.Run("wait 4");
        string terms = session.Run("click TermsBtn");

        Assert.Equal(91, missions.CurrentMissionIndex);
        Assert.True(GameObject.Find("CreditsPanel(Clone)").transform.localPosition.y > 50f);
        string page = Path.Combine(data, "terms.html");
        Assert.Contains("[Etcetera] showCustomWebView file://" + page, terms);
        Assert.Contains("Terms of use", File.ReadAllText(page));
    }

    [Fact]
    public void CameraButtonSavesPhotoAndThumbnail()
    {
        Start();
        session.Run("click CameraBtn");
        Assert.NotNull(GameObject.Find("Flash"));
        session.Run("wait 1");

        Assert.Null(GameObject.Find("Flash"));
        Assert.True(File.Exists(Path.Combine(data, "Selbevel-Doo", "ScreenShot0.png")));
        Assert.True(File.Exists(Path.Combine(data, "Selbevel-Doo", "Thumbnail0.png")));
        // The button takes the next photo too.
        session.Run("click CameraBtn");
        session.Run("wait 1");
        Assert.True(File.Exists(Path.Combine(data, "Selbevel-Doo", "ScreenShot1.png")));
    }

    [Fact]
    public void GaleryPagesOpensOneAndDeletesAll()
    {
        Start();
        // 13 saved photos: a full page and one more.
        byte[] png = new Texture2D(180, 101).EncodeToPNG();
        string folder = Path.Combine(data, "Selbevel-Doo");
        for (int i = 0; i < 13; i++)
        {
            File.WriteAllBytes(Path.Combine(folder, "ScreenShot" + i + ".png"), png);
            File.WriteAllBytes(Path.Combine(folder, "Thumbnail" + i + ".png"), png);
        }
        session.Run("click YoutubeBtn");
        session.Run("wait 2");
        Assert.Contains("label PageLabel: 2 / 2", session.Run("show"));
        session.Run("click PreviousBtn");
        Assert.Contains("label PageLabel: 1 / 2", session.Run("show"));
        session.Run("click GaleryThumbnail(Clone)");
        UIGaleryController galery = UIController.Instance.galeryUI.GetComponent<UIGaleryController>();
        Assert.NotNull(galery.showingPicture);
        session.Run("click PhotoCloseBtn");

        session.Run("click DeleteAllBtn");
        session.Run("wait 1");
        session.Run("click DeleteYesBtn");
        session.Run("wait 1");

        Assert.Empty(Directory.GetFiles(folder));
        Assert.Contains("label EmptyLabel: No photos yet", session.Run("show"));
    }
}

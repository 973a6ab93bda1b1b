// The menu's settings, scene travel and update checks, and the simple wardrobe (jobs M7–M9, A2).
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// The name of the scene that is active now, checked after each scene move.
    /// </summary>
    static string Active => SceneManager.GetActiveScene().name;

    [Fact]
    public void M7_Controls_PlatformInput_FpsLimit_ResolutionToggle()
    {
        using (var s = new Session())
        {
            // The default -1 tells an unset key apart from a stored 0. On PC the input option
            // starts at 1, and the touch and mouse buttons switch it to 0 and 1.
            Assert.Equal(1, PlayerPrefs.GetInt("InputOption", -1));
            s.Run("press BtnTouch");
            Assert.Equal(0, PlayerPrefs.GetInt("InputOption", -1));
            s.Run("press BtnMouse");
            Assert.Equal(1, PlayerPrefs.GetInt("InputOption", -1));
            Assert.Contains("Setting FPS", s.Log);
            Assert.Equal(60, Application.targetFrameRate);
            // Each press toggles between a 960x540 window and a 1920x1080 full-screen window.
            s.Run("press BtnResolution");
            Assert.Equal((960, 540, FullScreenMode.Windowed), (Screen.width, Screen.height, Screen.fullScreenMode));
            s.Run("press BtnResolution");
            Assert.Equal((1920, 1080, FullScreenMode.FullScreenWindow), (Screen.width, Screen.height, Screen.fullScreenMode));
        }
        using var android = new Session(platform: "Android");
        // On Android the input option starts at 0, and the resolution button is hidden.
        Assert.Equal(0, PlayerPrefs.GetInt("InputOption", -1));
        Assert.DoesNotContain("BtnResolution", android.Show());
    }

    [Fact]
    public void M8_SceneTravel_LoaderWaitsThreeSeconds_Portal()
    {
        using var s = new Session();
        s.Run("press BtnGuest\npress BtnAvatarGuest");
        Assert.Equal("CharacterCustomisations2", Active);
        s.Run("press BtnMenu");
        Assert.Equal("Menu Utama", Active);

        s.Login("siswa@campus.example", "siswa123");
        // The loader scene stays active at 2.9 seconds and has moved on to the world 0.2 seconds
        // later, so it waits about three seconds.
        s.Run("press BtnSkip\nwait 2.9");
        Assert.Equal("LoaderScene", Active);
        s.Run("wait 0.2");
        Assert.Equal("Globalmain", Active);
        s.Run("click PortalHelper.TPLoby\nwait 3.1");
        Assert.Equal("Loby", Active);
        s.Run("scene Menu Utama\npress BtnPlay\nwait 3.1");
        Assert.Equal("Globalmain", Active);
    }

    [Fact]
    public void M8_SceneArgument_StartsInThatScene()
    {
        var prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
        // Runs the built game as a separate process with "-scene Loby" and points GAME_PREFS at a
        // new temp file.
        var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Example.dll")}\" -scene Loby")
        { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.Environment["GAME_PREFS"] = prefs;
        using var p = Process.Start(start);
        p.StandardInput.Write("show\nquit\n");
        // Closing stdin ends the scripted input. Reading all of stdout before WaitForExit stops
        // the child from blocking on a full output pipe.
        p.StandardInput.Close();
        var output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        File.Delete(prefs);
        Assert.Contains("== Loby", output);
    }

    [Fact]
    public void M9_UpdatePopupOnPc_ProductionCheckOnAndroid()
    {
        using (var s = new Session())
        {
            Assert.Contains("updatePopup", s.Run("wait 0.1\nshow"));
            s.Run("press updateButton");
            // On PC the update popup's button must open only the PC download link from the
            // server's version data.
            Assert.Equal(new[] { s.Server.Data.Versions.PcLink }, Application.OpenedUrls);
        }
        using var android = new Session(platform: "Android");
        var shown = android.Run("wait 0.1\nshow");
        Assert.DoesNotContain("updatePopup", shown);
        // On Android there is no update popup and no login button, and the guest button is shown.
        Assert.DoesNotContain("BtnOpenLogin", shown);
        Assert.Contains("BtnGuest", shown);
    }

    [Fact]
    public void A2_WardrobeWrapsAround_NpcDressed_PreviewTurnsWithMouseHeld()
    {
        using var s = new Session();
        s.Run("press BtnGuest\npress BtnAvatarGuest\nwait 0.1");
        // Going back from the first hair wraps to the last one, Hair2, and going forward again
        // wraps to Hair0. Gender wraps the same way.
        var shown = s.Run("press prefHair\nshow");
        Assert.Contains("Hair2", shown);
        Assert.DoesNotContain("Hair0", shown);
        Assert.Contains("Hair0", s.Run("press nextHair\nshow"));
        shown = s.Run("press prefGender\nshow");
        Assert.Contains("FemaleBase", shown);
        Assert.DoesNotContain("MaleBase", shown);
        Assert.Contains("MaleBase", s.Run("press nextGender\nshow"));

        var npc = Session.Find<SetCustomAvatar>().curent;
        // The NPC must wear hair index 2 and T-shirt index 3.
        Assert.Equal((2, 3), (npc.hairActiveIndex, npc.clothesActiveIndexes[CharacterCustomization.ClothesPartType.TShirt]));

        var preview = GameObject.Find("AvatarPreview").transform;
        // Moving the mouse alone leaves the preview unturned. It turns only while Mouse0 is held.
        s.Run("axis Mouse X 2\nwait 0.1");
        Assert.Equal(Quaternion.identity, preview.rotation);
        s.Run("axis Mouse0 1\nwait 0.1");
        Assert.NotEqual(Quaternion.identity, preview.rotation);
    }
}

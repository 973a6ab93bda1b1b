// The world (jobs W3–W14, W16): typed keys, axes, looks, enters and clicks on the world's objects,
// and the rules they rest on (control on and off, the cursor, chat, announcements' double press).
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

/// <summary>
/// Walks a guest or a logged-in student through the world by typed commands and reads positions,
/// animators, renderers and shown panels to check each feature.
/// </summary>
public class WorldTests
{
    /// <summary>
    /// The world player, reached through the world manager's static _instace. It changes when a
    /// portal loads another scene, so each read fetches it again.
    /// </summary>
    static GameObject Player => GameManager._instace._currentPlayer;
    static Vector3 Pos => Player.transform.position;
    /// <summary>
    /// GameObject.Find returns only active objects, so a null result here also covers objects that
    /// are hidden or destroyed.
    /// </summary>
    static GameObject Obj(string name) => GameObject.Find(name);
    static T On<T>(string name) => Obj(name).GetComponent<T>();

    /// <summary>A guest in "Globalmain", connected, the first announcements (7 s) shown and closed.</summary>
    static Session Guest(string platform = null)
    {
        var s = new Session(platform: platform);
        s.Run("press BtnGuest\npress BtnPlayGuest\nwait 11\nclick InformasiManager.Close");
        return s;
    }

    [Fact]
    public void W3_WalkRunJumpSitLook_CameraSwitch_HeadBob_OtherControllers()
    {
        using var s = Guest();
        var cam = Player.transform.Find("PlayerCamera");
        Vector3 start = Pos, walker = Obj("FreeWalker").transform.position;
        // One second at full Vertical axis moves the player about 4 units along z. The free walker
        // answers the same axis at about 3 units.
        s.Run("axis Vertical 1\nwait 1");
        Assert.InRange(Pos.z - start.z, 3.8f, 4.3f);
        Assert.InRange(Obj("FreeWalker").transform.position.z - walker.z, 2.8f, 3.3f);
        // While walking, the camera's height leaves its 1.6 rest value, which is the head bob.
        Assert.NotEqual(1.6f, cam.localPosition.y, 3);
        start = Pos;
        // Sprinting for 1 s and then jumping covers 9–10 units over the 1.2 s. 0.2 s after the
        // jump the player is 0.5–1.3 up.
        s.Run("axis LeftShift 1\nwait 1\nkey Space\nwait 0.2");
        Assert.InRange(Pos.z - start.z, 9f, 10f);
        Assert.InRange(Pos.y, 0.5f, 1.3f);
        s.Run("key Space\nwait 0.2\nkey Space\nwait 0.2");
        Assert.True(Obj("FreeWalker").transform.position.y < 0.5f);
        // The Sit flag on the Male animator follows the sit state. The sideways move on the next
        // step clears that state.
        s.Run("axis LeftShift 0\naxis Vertical 0\nwait 1\nset PlayerInput.Duduk true\nwait 0.1");
        Assert.True(Player.transform.Find("Male").GetComponent<Animator>().GetBool("Sit"));
        // Mouse X for 0.2 s turns the body 20–40 degrees. Mouse Y tilts the camera, which Unity
        // reports as 320–340 for a tilt of 20 to 40 degrees up.
        s.Run("axis Horizontal 1\nwait 0.1\naxis Horizontal 0\naxis Mouse X 1\naxis Mouse Y 1\nwait 0.2\naxis Mouse X 0\naxis Mouse Y 0");
        Assert.False(Player.GetComponent<PlayerInput>().Duduk);
        Assert.InRange(Player.transform.eulerAngles.y, 20f, 40f);
        Assert.InRange(cam.localEulerAngles.x, 320f, 340f);

        // Stood a while, then off a ledge: the fall starts from rest.
        Player.transform.position = new Vector3(Pos.x, 3, Pos.z);
        // After the 1 s stand the player was lifted to y 3. It is still above 2.8 after 0.1 s, so
        // the earlier movement adds no downward speed.
        s.Run("wait 0.1");
        Assert.True(Pos.y > 2.8f);

        // R switches to the third-person camera 4.5–5 units from the player and hides the center
        // UI. A second R switches back.
        s.Run("key R\nwait 0.1");
        Assert.True(GameManager._instace.tpsCam.gameObject.activeSelf);
        Assert.False(GameManager._instace.centerUI.activeSelf);
        Assert.InRange(Vector3.Distance(GameManager._instace.tpsCam.transform.position, Pos), 4.5f, 5f);
        s.Run("key R");
        Assert.False(GameManager._instace.tpsCam.gameObject.activeSelf);

        // The server-authoritative controller ticks on its own object, which this client does not own.
        s.Run("press PortalGedung\nwait 7.5");
        Vector3 other = Obj("ServerAuthPlayer").transform.position;
        start = Pos;
        s.Run("axis Vertical 1\nwait 1\naxis Vertical 0");
        Assert.InRange(Pos.z - start.z, 3.8f, 4.3f);
        Assert.Equal(other, Obj("ServerAuthPlayer").transform.position);
    }

    [Fact]
    public void W4_EmoteKeysAndButtons()
    {
        using var s = Guest();
        s.Run("key Alpha1\nkey Alpha2\nkey Alpha3\npress BtnDance\npress BtnWave");
        // The animator records triggers in order. Alpha1, Alpha2 and Alpha3 give Wave, Point and
        // Dance, and each button repeats its emote.
        Assert.Equal(new[] { "Wave", "Point", "Dance", "Dance", "Wave" }, Player.transform.Find("Male").GetComponent<Animator>().triggers);
    }

    [Fact]
    public void W5_LookShowsTooltip_ClickEnterSpaceInteract()
    {
        using var s = Guest();
        // Looking at the board sets its tooltip. Each of the three keys then opens the board's
        // panel, and the close button removes it before the next key is tried.
        Assert.Contains("_toolTipText \"Papan Informasi\"", s.Run("look PapanInfo\nshow"));
        foreach (var key in new[] { "Mouse0", "Return", "Space" })
        {
            Assert.Contains("PanelPapanInfo", s.Run($"key {key}\nshow"));
            Assert.DoesNotContain("PanelPapanInfo", s.Run("press BtnClose\nshow"));
        }
        // Looking at nothing clears the tooltip to an empty string.
        Assert.Contains("_toolTipText \"\"", s.Run("look none\nshow"));
    }

    [Fact]
    public void W6_Chat_TabTypeReturn_EscapedMarkup_Unread_FifteenKept()
    {
        using var s = Guest();
        var chat = Session.Find<ChatSystem>();
        string name = PlayerPrefs.GetString("player_name");
        // Tab opens typing and disables player input, so typed letters do not move the player.
        s.Run("key Tab");
        Assert.True(chat.isUserTyping);
        Assert.False(Player.GetComponent<PlayerInput>().enabled);
        var shown = s.Run("set ChatSystem._textChat <color=red>hai</color>\nkey Return\nshow");
        // The sender's name is bolded. A zero-width space after each '<' stops the typed color
        // tags from acting as markup.
        Assert.Contains($"ChatMessage(Clone) \"<b>{name} :</b><\u200Bcolor=red>hai<\u200B/color>\"", shown);
        // A second Tab closes typing and gives input back.
        s.Run("key Tab");
        Assert.False(chat.isUserTyping);
        Assert.True(Player.GetComponent<PlayerInput>().enabled);

        // Sixteen more messages are sent with the chat closed: all 16 count as unread, but only
        // the newest 15 objects remain. The earlier red message is gone, and the latest is shown.
        for (int i = 1; i <= 16; i++) s.Run($"set ChatSystem._textChat pesan {i}\nkey Return");
        shown = s.Run("wait 0.1\nshow");
        Assert.Contains("text_unread \"16\"", shown);
        Assert.Equal(15, chat.transform.Find("_chatRootSpawn").childCount);
        Assert.DoesNotContain("color=red", shown);
        Assert.Contains("pesan 16", shown);
        // Opening the chat again sets the unread count back to 0.
        s.Run("key Tab\nwait 0.1");
        Assert.Equal(0, chat.chat_notread);
    }

    [Fact]
    public void W7_PingAndPlayerCount()
    {
        using var s = Guest();
        var shown = s.Show();
        // The ping must be a positive whole number, and the count shows this client as the only
        // player.
        Assert.Matches("_pingText \"Ping: [1-9][0-9]* ms\"", shown);
        Assert.Contains("TextCount \"1\"", shown);
    }

    [Fact]
    public void W8_MenuH_TipsC_RadialL()
    {
        using var s = Guest();
        var g = GameManager._instace;
        // H opens the menu, unlocks the cursor and shows it. A second H closes the menu and locks
        // and hides the cursor again.
        s.Run("key H");
        Assert.True(g.MenuUI.activeSelf);
        Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));
        s.Run("key H");
        Assert.False(g.MenuUI.activeSelf);
        Assert.Equal((CursorLockMode.Locked, false), (Cursor.lockState, Cursor.visible));
        // The keyboard tips start shown, so the first C hides them and the second shows them.
        Assert.DoesNotContain("WindowsControllTips", s.Run("key C\nshow"));
        Assert.Contains("WindowsControllTips", s.Run("key C\nshow"));
        // L opens all radial animators, and a second L closes them.
        s.Run("key L");
        Assert.All(Session.Find<RadialMenuUI>().toSwitch, a => Assert.True(a.GetBool("Open")));
        s.Run("key L");
        Assert.All(Session.Find<RadialMenuUI>().toSwitch, a => Assert.False(a.GetBool("Open")));
    }

    [Fact]
    public void W8_Mobile_JumpSprintCamera_InteractButton_TouchpadResize()
    {
        using var s = Guest("Android");
        var shown = s.Show();
        Assert.Contains("MobileControlUI", shown);
        Assert.Contains("Joystick", shown);
        Assert.DoesNotContain("WindowsControllTips", shown);
        // The jump button acts on press: the player is off the ground before its release.
        s.Run("click MobileButtonHelper.JumpDown\nwait 0.2");
        Assert.True(Pos.y > 0.5f);
        var start = Pos;
        // Sprinting by button for 1.5 s covers 11–12.5 units, about 7.3–8.3 per second.
        s.Run("click MobileButtonHelper.JumpUp\nclick MobileButtonHelper.SprintDown\naxis Vertical 1\nwait 1.5\naxis Vertical 0\nclick MobileButtonHelper.SprintUp");
        Assert.InRange(Pos.z - start.z, 11f, 12.5f);
        s.Run("press BtnCamera");
        Assert.True(GameManager._instace.tpsCam.gameObject.activeSelf);

        // The interact button appears only while looking at something that can be used, and
        // pressing it opens the board's panel.
        Assert.DoesNotContain("ButtonInteract", s.Show());
        Assert.Contains("PanelPapanInfo", s.Run("look PapanInfo\nwait 0.1\npress ButtonInteract\nshow"));

        // A resolution change makes the touchpad reposition itself exactly once.
        Screen.SetResolution(960, 540, FullScreenMode.Windowed);
        s.Run("wait 0.1");
        Assert.Equal(1, Session.Find<UltimateTouchpad>().positioningUpdates);
    }

    [Fact]
    public void W9_Gallery_FramesTooltips_DetailWithAndWithoutCreator_Zoom_Close_Ogoh()
    {
        using var s = Guest();
        // A framed photo's tooltip joins its title and creator with a line break.
        Assert.Contains("_toolTipText \"Gedung Rektorat<br>Ani Lestari\"", s.Run("look FrameFoto1\nshow"));
        // The click opens the detail panel and disables control. The look is moved away, so the
        // next press acts only on the panel.
        var shown = s.Run("key Mouse0\nlook none\nshow");
        Assert.Contains("Title \"Gedung Rektorat\"", shown);
        Assert.Contains("Desc \"Foto By : Ani Lestari<br>Sore di kampus\"", shown);
        Assert.Contains("[image foto_rektorat]", shown);
        Assert.True(GameManager._instace._playerDisableControl);
        // The zoom slider value becomes the image's scale: 2.5 gives an x scale of 2.5.
        s.Run("set FrameDetailManager.selectedSlider 2.5");
        Assert.Equal(2.5f, Obj("WithCreator").transform.Find("Landscape").Find("Frame").Find("Image").localScale.x);
        // Closing destroys the detail object and gives control back.
        s.Run("press BtnClose");
        Assert.Null(Obj("WithCreator"));
        Assert.False(GameManager._instace._playerDisableControl);

        // A frame with no creator hides its caption, shows the generic tooltip and opens the
        // portrait layout of the other detail view.
        Assert.False(Obj("FrameFoto2").transform.Find("Caption").gameObject.activeSelf);
        Assert.Contains("_toolTipText \"Klik Untuk Interaksi\"", s.Run("look FrameFoto2\nshow"));
        shown = s.Run("key Mouse0\nlook none\nshow");
        Assert.True(Obj("NoCreator").transform.Find("Portrait").gameObject.activeSelf);
        Assert.Contains("[image poster_pmb]", shown);
        s.Run("press BtnClose");

        // The ogoh frame opens the gallery panel with its image and a two-line title.
        shown = s.Run("press OgohFrame\nshow");
        Assert.Contains("[image ogoh]", shown);
        Assert.Contains("Title \"Ogoh-ogoh Kala Rau<br>2201001\"", shown);
        Assert.DoesNotContain("PanelGalery", s.Run("press BtnClose\nshow"));
    }

    [Fact]
    public void W10_Banner_OnlineShown_OpensDetailAndLink_OfflineHidden()
    {
        using var s = Guest();
        // An online banner's texture comes from the server file. Pressing it opens its detail, and
        // the link button records the URL it opens.
        Assert.Equal("banner1.png", On<MeshRenderer>("BannerImage").material.mainTexture.name);
        var shown = s.Run("press Banner1\nshow");
        Assert.Contains("[image banner1.png]", shown);
        s.Run("press BtnLink");
        Assert.Contains("https://campus.example/pmb", Application.OpenedUrls);

        // Once the status is set to Offline and the scene reloads, the banner object is no longer
        // found.
        s.Server.Data.Banners[0].Status = "Offline";
        s.Run("scene Globalmain\nwait 1");
        Assert.Null(Obj("BannerImage"));
    }

    [Fact]
    public void W11_Teleports_Menu_Offworld_Stuck_PositionKeptAcrossTrip()
    {
        using var s = Guest();
        // The menu teleport puts the player at x -20, z 15, facing 180 degrees.
        s.Run("key H\npress BtnPanji\nkey H\nwait 1");
        Assert.Equal((-20f, 15f, 180f), (Pos.x, Pos.z, System.MathF.Round(Player.transform.eulerAngles.y)));
        s.Run("enter OffworldTeleporter\nwait 1");
        Assert.Equal((100f, 100f), (Pos.x, Pos.z));
        // The stuck button asks first, so the player stays at 100, 100 until Yes moves them to
        // -28.34, 2.22.
        s.Run("key H\npress BtnStuck\nkey H");
        Assert.Equal((100f, 100f), (Pos.x, Pos.z));
        s.Run("press BtnYes\nwait 1");
        Assert.Equal((-28.34f, 2.22f), (Pos.x, Pos.z));

        // The player moves a little so the saved spot differs from the teleport point. A trip to
        // the lobby and back restores that spot's x and z.
        s.Run("axis Vertical 1\nwait 0.5\naxis Vertical 0\nwait 0.1");
        var before = Pos;
        s.Run("press PortalLoby\nwait 7.5");
        Assert.Equal("Loby", SceneManager.GetActiveScene().name);
        s.Run("press PortalGlobal\nwait 8");
        Assert.Equal("Globalmain", SceneManager.GetActiveScene().name);
        Assert.Equal((before.x, before.z), (Pos.x, Pos.z));
    }

    [Fact]
    public void W12_Announcements_After7s_DoubleI_OpenPanel_Close_NewOnesPolled()
    {
        using var s = new Session();
        // A fresh session, because the guest helper closes the announcements. At 9.5 s they are
        // not shown yet; by 10.1 s the first one is shown with its text, date and image.
        Assert.DoesNotContain("PanelInformasi", s.Run("press BtnGuest\npress BtnPlayGuest\nwait 9.5\nshow"));
        var shown = s.Run("wait 0.6\nshow");
        Assert.Contains("InfoText(Clone) \"Pendaftaran mahasiswa baru telah dibuka sampai akhir bulan.\"", shown);
        Assert.Contains("InfoDate(Clone) \"Tanggal diterbitkan:2024-08-01 09:00:00\"", shown);
        Assert.Contains("[image informasi1.png]", shown);
        Assert.DoesNotContain("PanelInformasi", s.Run("press BtnClose\nkey I\nwait 0.6\nkey I\nshow"));
        Assert.Contains("PanelInformasi", s.Run("key I\nshow"));
        Assert.DoesNotContain("PanelInformasi", s.Run("press BtnClose\nshow"));
        Assert.Contains("PanelInformasi", s.Run("press BtnInformasi\nshow"));
        s.Run("press BtnClose");

        // The server data is locked while a new announcement is added, because the server reads it
        // from its own threads. The game picks it up within 15.5 s without a reload.
        lock (s.Server.Data)
            s.Server.Data.Announcements.Add(new ServerStandIn.Informasi { Id = 9, Text = "Libur semester dimulai besok.", LinkFoto = "informasi2.png", Date = "2024-09-01 08:00:00" });
        Assert.Contains("InfoText(Clone) \"Libur semester dimulai besok.\"", s.Run("wait 15.5\nshow"));
    }

    [Fact]
    public void W13_Dialog_Typed_OkCancel_GuestDialogClosesOnClick()
    {
        using var s = Guest();
        // The NPC's dialog takes 8 s to type out and offers OK. While it is open the main UI is
        // hidden and control is disabled.
        var shown = s.Run("press NPCAdiio\nwait 8\nshow");
        Assert.Contains("Dialog \"hallow hallow,namaku adalah adiidii", shown);
        Assert.Contains("BtnOK", shown);
        Assert.DoesNotContain("MainUI", shown);
        Assert.True(GameManager._instace._playerDisableControl);
        // A guest who presses OK gets the must-log-in line with no OK button. A click then closes
        // the dialog and gives control back.
        shown = s.Run("press BtnOK\nwait 2\nshow");
        Assert.Contains("Dialog \"Kamu harus login dulu untuk ikut event ini ya!\"", shown);
        Assert.DoesNotContain("BtnOK", shown);
        shown = s.Run("key Mouse0\nshow");
        Assert.DoesNotContain("DialogUI", shown);
        Assert.Contains("MainUI", shown);
        Assert.False(GameManager._instace._playerDisableControl);

        // Cancel closes the dialog at once and gives control back.
        Assert.DoesNotContain("DialogUI", s.Run("press NPCAdiio\nwait 8\npress BtnCancel\nshow"));
        Assert.False(GameManager._instace._playerDisableControl);
    }

    [Fact]
    public void W13_LoggedIn_OkDialogOpensMinigame()
    {
        using var s = new Session();
        s.Login("siswa@campus.example", "siswa123");
        s.EnterWorld();
        // A logged-in student first closes the announcements. OK then gives the coin line, and the
        // minigame scene is loaded about 1 s later.
        s.Run("wait 5\nclick InformasiManager.Close\npress NPCAdiio\nwait 8\npress BtnOK\nwait 2");
        Assert.Contains("Dialog \"Oke! Kumpulkan koin sebanyak-banyaknya ya!\"", s.Show());
        s.Run("wait 1");
        Assert.Equal("MiniGame1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void W14_Media_VideoOnEnterExit_MultipleVideos_OnlineVideo_Pictures_Slides()
    {
        using var s = Guest();
        // The screen shows its thumbnail until the player enters. It then plays and shows the
        // video frame, and leaving stops it.
        var screen = On<VideoPlayer>("VideoScreen");
        Assert.Equal("video_thumbnail", On<MeshRenderer>("VideoScreen").material.mainTexture.name);
        s.Run("enter VideoScreen");
        Assert.True(screen.isPlaying);
        Assert.Equal("video_frame", On<MeshRenderer>("VideoScreen").material.mainTexture.name);
        s.Run("exit VideoScreen");
        Assert.False(screen.isPlaying);

        bool Playing(int i) => On<VideoPlayer>("Screen" + i).isPlaying && On<MeshRenderer>("Screen" + i).enabled;
        // Only one of the three screens plays at a time. Next moves from 1 to 2, and two Prev
        // presses from 2 wrap around to 3.
        Assert.True(Playing(1));
        s.Run("press BtnNextVideo");
        Assert.Equal(new[] { false, true, false }, new[] { Playing(1), Playing(2), Playing(3) });
        s.Run("press BtnPrevVideo\npress BtnPrevVideo");
        Assert.Equal(new[] { false, false, true }, new[] { Playing(1), Playing(2), Playing(3) });

        // The online video takes its URL from the server and is already prepared.
        Assert.Equal(("https://video.example/kampus-360.mp4", true), (On<VideoPlayer>("OnlineVideo").url, On<VideoPlayer>("OnlineVideo").isPrepared));

        string Picture(string name) => On<MeshRenderer>(name).material.mainTexture.name;
        // Pictures do not wrap: three Next presses from the first stop at the third, and Prev goes
        // back to the second.
        Assert.Equal("foto_a", Picture("PictureBoard"));
        s.Run("press BtnNextPicture\npress BtnNextPicture\npress BtnNextPicture");
        Assert.Equal("foto_c", Picture("PictureBoard"));
        s.Run("press BtnPrevPicture");
        Assert.Equal("foto_b", Picture("PictureBoard"));

        // The slideshow has no Prev button on its first slide and no Next button on its last.
        Assert.Null(Obj("BtnPrevSlide"));
        s.Run("press BtnNextSlide");
        Assert.Equal("slide_2", Picture("Slideshow"));
        Assert.NotNull(Obj("BtnPrevSlide"));
        s.Run("press BtnNextSlide");
        Assert.Equal("slide_3", Picture("Slideshow"));
        Assert.Null(Obj("BtnNextSlide"));
    }

    [Fact]
    public void W16_MenuParts_OpenUrl_SaveConfirm_MinimumInt_Card_ImageDisplayerRetry()
    {
        using var s = Guest();
        // The menu's website button records the URL it opens. Save asks for confirmation and
        // reports that the settings were stored.
        s.Run("key H\npress BtnWebsite");
        Assert.Contains("https://campus.example", Application.OpenedUrls);
        Assert.Contains("Title \"Simpan Perubahan?\"", s.Run("press BtnSimpan\nshow"));
        Assert.Contains("Info \"Pengaturan tersimpan\"", s.Run("press BtnYes\nshow"));
        // The number field turns 0 into 1 and keeps 5 as it is.
        s.Run("set InputFieldMinimumINT.inputField 0");
        Assert.Equal("1", On<TMPro.TMP_InputField>("InputJumlah").text);
        s.Run("set InputFieldMinimumINT.inputField 5");
        Assert.Equal("5", On<TMPro.TMP_InputField>("InputJumlah").text);
        Assert.Contains("Info \"Kartu 7\"", s.Run("press Card\nshow"));

        // A file that is not in the bucket shows the error image. Once the file is added, a retry
        // shows it and the button is no longer interactable.
        var shown = s.Run("click ImageDisplayer.ShowImage late.png Foto\nwait 0.6\nshow");
        Assert.Contains("[image error]", shown);
        s.Server.Data.Bucket["late.png"] = s.Server.Data.Bucket["informasi1.png"];
        Assert.Contains("[image late.png]", s.Run("click ImageDisplayer.RetyDownload\nshow"));
        Assert.False(Session.Find<ImageDisplayer>().GetComponent<Button>().interactable);
    }

    [Fact]
    public void W16_SceneParts_Lift_Cursors_Click_Rotation_Mover_Joystick_Rig()
    {
        using var s = Guest();
        // Door index 1 opens only the first lift door, and the close call shuts it again.
        s.Run("click PintuLift.onOpenDoor 1");
        Assert.Equal((true, false), (On<Animator>("PintuLift1").GetBool("Open"), On<Animator>("PintuLift2").GetBool("Open")));
        s.Run("click PintuLift.onCloseDoor 1");
        Assert.False(On<Animator>("PintuLift1").GetBool("Open"));

        // Looking at the compass and clicking shows the hand sprite, and looking away restores the
        // normal one. The click also logs a zero vector.
        s.Run("look Kompas\nkey Mouse0");
        Assert.Equal("cursor_hand", On<SpriteRenderer>("MouseCursor").sprite.name);
        s.Run("look none");
        Assert.Equal("cursor_normal", On<SpriteRenderer>("MouseCursor").sprite.name);
        Assert.Contains("[Log] (0.00, 0.00, 0.00)", s.Log);
        // Alpha2 sets the button cursor, and Alpha1 sets the normal one back.
        s.Run("key Alpha2");
        Assert.Equal("cursor_button", Cursor.current.name);
        s.Run("key Alpha1");
        Assert.Equal("cursor_normal", Cursor.current.name);
        Assert.Equal(90f, System.MathF.Round(Session.Find<Myrotation>().YRot));
        // The mover's height follows 5 times the sine of the current time, checked to two
        // decimals.
        Assert.Equal(5f * Mathf.Sin(Time.time), Obj("Mover").transform.position.y, 2);
        s.Run("axis Vertical 1\nwait 1\naxis Vertical 0");
        // The joystick ball gets a forward speed of 4–5.5 from the Vertical axis. On desktop every
        // child of the mobile rig stays inactive.
        Assert.InRange(On<Rigidbody>("JoystickBall").velocity.z, 4f, 5.5f);
        Assert.All(Obj("MobileControlRig").transform.Cast<Transform>(), t => Assert.False(t.gameObject.activeSelf));
    }
}

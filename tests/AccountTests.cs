// Accounts from the menu, typed as a player (jobs M1–M6, A1): login, register, saved login across a
// restart, logout and exit, guest, change of full name, and the avatar a user saves.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test builds its own Session, drives the menu with Run scripts (newline-separated press,
/// set, wait, show and scene lines) and then checks the text that show returns, the PlayerPrefs
/// values and the manager singletons.
/// </summary>
public class AccountTests
{
    /// <summary>
    /// The seeded student login used by most tests here; its password in these tests is siswa123.
    /// </summary>
    const string Ani = "siswa@campus.example";

    /// <summary>Each step types one more field (if any), submits and shows the info text's message.</summary>
    static void Steps(Session s, string type, string submit, string info, params (string field, string message)[] steps)
    {
        // A field string holds the field name, a space and the value, so one set line gets both; a
        // null field resubmits the form unchanged. Fields are never cleared between steps, so each
        // step's input stays for the next. The 0.1 s wait lets the answer arrive before show, and
        // a match needs the info field name followed by the message in quotes.
        foreach (var (field, message) in steps)
            Assert.Contains($"{info} \"{message}\"", s.Run((field == null ? "" : $"set {type}.{field}\n") + $"press {submit}\nwait 0.1\nshow"));
    }

    [Fact]
    public void M1_Login_ShowsMissingFieldsAndWrongPassword_ThenFullName()
    {
        using var s = new Session();
        s.Run("press BtnOpenLogin");
        // Nothing typed gives the email message and an email alone gives the password message. A
        // wrong password gets past the form checks and reaches the server, which answers with its
        // own rejection.
        Steps(s, "LoginRegisUI", "BtnLogin", "tInfoLogin", (null, "Enter Email!"), ("tEmailLogin " + Ani, "Enter Password!"),
            ("tPasswordLogin salah", "Email atau password salah!"));
        // The correct password overwrites the wrong one. After login the full name must be shown,
        // the start panel must be gone, and the id the server returned for this account must be
        // kept in PlayerPrefs.
        var shown = s.Run("set LoginRegisUI.tPasswordLogin siswa123\npress BtnLogin\nwait 0.1\nshow");
        Assert.Contains("tUsername \"Ani Lestari\"", shown);
        Assert.DoesNotContain("panelInit", shown);
        Assert.Equal("3", PlayerPrefs.GetString("id"));
    }

    [Fact]
    public void M1_Login_ServerUnreachable_ShowsTheError()
    {
        using var s = new Session();
        // With the web server stopped before the first request, the info text shows the transport
        // error instead of any server message.
        s.Server.Stop();
        s.Run($"press BtnOpenLogin\nset LoginRegisUI.tEmailLogin {Ani}\nset LoginRegisUI.tPasswordLogin siswa123");
        Steps(s, "LoginRegisUI", "BtnLogin", "tInfoLogin", (null, "Cannot connect to destination host"));
    }

    [Fact]
    public void M2_Register_ChecksInOrder_Succeeds_ThenEmailTaken()
    {
        using var s = new Session();
        s.Run("press BtnOpenRegister");
        // Each step fills the field the previous message asked for, except the username step. Its
        // answer is about the confirmation, which shows that the confirmation is checked before
        // NIP/NIS.
        Steps(s, "LoginRegisUI", "BtnRegister", "tInfoRegis", (null, "Enter Email!"), ("tEmailRegis baru@campus.example", "Enter Password!"),
            ("tPasswordRegis rahasia", "Enter Username!"), ("tUsernameRegis baru", "Password Confirmation Must Same!"),
            ("tConfirmPasswordRegis rahasia", "Enter NIP / NIS!"), ("tnipnis 2201009", "Enter Full Name!"));
        var shown = s.Run("set LoginRegisUI.tnamaLengkap Bima Baru\npress BtnRegister\nwait 0.1\nshow");
        Assert.Contains("panelLogin", shown);
        // A successful register switches to the login panel and reports there, in green markup.
        Assert.Contains("tInfoLogin \"<color=green>Succesfull Register!</color>\"", shown);
        Assert.DoesNotContain("panelRegis", shown);

        s.Run("press BtnOpenRegister");
        // Reopened with the same fields still filled, the form passes its own checks and the
        // server refuses the email that is now taken.
        Steps(s, "LoginRegisUI", "BtnRegister", "tInfoRegis", (null, "Email sudah terdaftar!"));
        // Logging in with the new account shows the full name given at registration, so the server
        // stored it.
        s.Login("baru@campus.example", "rahasia");
        Assert.Contains("tUsername \"Bima Baru\"", s.Show());
    }

    [Fact]
    public void M3_SavedLogin_SurvivesRestart_UnknownTokenGoesToFirstPanel()
    {
        using var first = new Session();
        first.Login(Ani, "siswa123");
        // The second Session shares the first one's prefs and server, so the token saved by the
        // login signs in at startup without typing.
        using (var again = new Session(first.Prefs, server: first.Server))
            Assert.Contains("tUsername \"Ani Lestari\"", again.Run("wait 0.1\nshow"));

        // The token is set to a value the server never issued before the next Session starts. The
        // expected result is the start panel and the token cleared to "".
        PlayerPrefs.SetString("token", "bogus");
        using var bogus = new Session(first.Prefs, server: first.Server);
        var shown = bogus.Run("wait 0.1\nshow");
        Assert.Contains("panelInit", shown);
        Assert.DoesNotContain("panelAlreadyLogin", shown);
        Assert.Equal("", PlayerPrefs.GetString("token"));
    }

    [Fact]
    public void M4_Logout_ThenExitEndsTheRun()
    {
        using var s = new Session();
        s.Login(Ani, "siswa123");
        // Logout returns to the start panel and clears the saved token.
        var shown = s.Run("press BtnLogout\nshow");
        Assert.Contains("panelInit", shown);
        Assert.DoesNotContain("panelAlreadyLogin", shown);
        Assert.Equal("", PlayerPrefs.GetString("token"));

        var exit = s.Run("press BtnExit\nshow");
        Assert.Contains("[Quit]", exit);
        // After quitting, the show output has no "==" scene heading (the form seen as "==
        // Globalmain" in M5).
        Assert.DoesNotContain("==", exit);
    }

    [Fact]
    public void M5_Guest_WithoutAndWithName_EntersWorldAsGuest()
    {
        using var s = new Session();
        s.Run("press BtnGuest\npress BtnPlayGuest");
        // Without a typed name, the guest gets "Guest" followed by digits.
        Assert.Matches(@"^Guest\d+$", PlayerPrefs.GetString("player_name"));

        s.Run("scene Menu Utama\npress BtnGuest\nset MainMenuManager._input_Name Tamu\npress BtnPlayGuest");
        // Play goes through LoaderScene first; the two waits (3.5 s, then 5 s) reach the world,
        // where the typed name is shown and the guest flag is set.
        Assert.Equal("LoaderScene", SceneManager.GetActiveScene().name);
        var world = s.Run("wait 3.5\nwait 5\nshow");
        Assert.Contains("== Globalmain", world);
        Assert.Contains("Name \"Tamu\"", world);
        Assert.True(AuthManager.instance.isGuest);
    }

    [Fact]
    public void M6_ChangeFullname_ChecksFields_WrongPassword_ThenNewName()
    {
        using var s = new Session();
        s.Login(Ani, "siswa123");
        s.Run("press BtnGantiNama");
        // Checked in order: email, password, full name, and only then the password against the
        // server.
        Steps(s, "GantiNamaLengkapManager", "BtnSimpanNama", "tInfoChangeFullname", (null, "Masukan Email!"),
            ("tEmailChangeFullname " + Ani, "Enter Password!"), ("tPasswordChangeFullname salah", "Masukan Nama Lengkap!"),
            ("tnamalengkapChangeFullname Ani Baru", "Password Salah!"));
        // With the right password the OK text carries the new name after a <br>, and the signed-in
        // full name is updated in memory too.
        Steps(s, "GantiNamaLengkapManager", "BtnSimpanNama", "okedesc", ("tPasswordChangeFullname siswa123", "Nama Lengkap Diganti Ke<br>Ani Baru"));
        Assert.Equal("Ani Baru", AuthManager.instance.fullname);
    }

    [Fact]
    public void A1_AvatarSavedByUser_IsLoadedAtNextLogin()
    {
        using var s = new Session();
        s.Login(Ani, "siswa123");
        // The editor opens on the male avatar with the user's name tag; BtnGender switches to the
        // female one.
        var editor = s.Run("press BtnAvatar\nwait 0.1\nshow");
        Assert.Contains("nameTag \"Ani Lestari\"", editor);
        Assert.Contains("MaleAvatar", editor);
        s.Run("press BtnGender");
        // The asset's own sliders and skin picker.
        var female = GameObject.Find("FemaleAvatar").GetComponent<CharacterCustomization>();
        female.SetBodyShape(CharacterCustomization.BodyShapeType.Slimness, 0.3f);
        female.SetBodyShape(CharacterCustomization.BodyShapeType.Breast, 0.7f);
        female.materialActiveIndex = 2;
        // Preview and Enter save the avatar and leave for LoaderScene.
        s.Run("wait 0.1\npress BtnPreview\npress BtnEnter");
        Assert.Equal("LoaderScene", SceneManager.GetActiveScene().name);

        // Unlike M3, only the server is handed over and not the prefs, so the avatar seen after
        // this login comes from the server.
        using var next = new Session(server: s.Server);
        next.Login(Ani, "siswa123");
        var shown = next.Run("press BtnAvatar\nwait 0.1\nshow");
        Assert.Contains("FemaleAvatar", shown);
        Assert.DoesNotContain("MaleAvatar", shown);
        // The component is looked up again because the new Session built new objects; the tuple
        // compares the three values set above.
        female = GameObject.Find("FemaleAvatar").GetComponent<CharacterCustomization>();
        Assert.Equal((0.3f, 0.7f, 2), (female.Slimness, female.Breast, female.materialActiveIndex));
    }

    [Fact]
    public void A1_GuestAvatar_KeptInPrefs()
    {
        using var s = new Session();
        // The guest saves a female avatar under the name Tamu; the second run reopens the editor
        // in the same Session without typing the name again.
        s.Run("press BtnGuest\nset MainMenuManager._input_Name Tamu\npress BtnAvatarGuest\nwait 0.1\npress BtnGender\npress BtnPreview\npress BtnEnter");
        var shown = s.Run("scene Menu Utama\npress BtnGuest\npress BtnAvatarGuest\nwait 0.1\nshow");
        Assert.Contains("nameTag \"Tamu\"", shown);
        Assert.Contains("FemaleAvatar", shown);
    }
}

// The coin minigame (jobs G1, G2) and its leaderboard in the world (W15), and the score protocol's
// check: the score is sent XOR-encoded as "score#x2#tx2#tx1" and the server refuses a score whose x2
// does not match.
using System.Linq;
using ServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the first minigame through typed commands and checks its panels, the account's stored
/// best score and the world leaderboard. Across these tests one coin scores 100 and one diamond
/// 500, so a coin plus a diamond gives 600.
/// </summary>
public class MinigameTests
{
    /// <summary>
    /// Finds an account in the server's live data by username. The default is the seeded student
    /// that LoggedIn signs in as, so the assertions read the score the game stored for that login.
    /// </summary>
    static Account User(WebServer server, string name = "ani") => server.Data.Accounts.Find(a => a.Username == name);
    /// <summary>
    /// The minigame's player object, reached through the manager's static _instace, which the scene
    /// must have set before this is read.
    /// </summary>
    static GameObject Player => MiniGame1GameManager._instace._currentPlayer;
    /// <summary>
    /// Control is judged only by whether the offline input component is enabled: it is off during
    /// the start countdown and again on the end panel.
    /// </summary>
    static bool Control => Player.GetComponent<PlayerOfflineInput>().enabled;
    /// <summary>
    /// Counts coins whose child 1 under child 0 is active. The fixed index path means any change to
    /// the coin hierarchy breaks this count.
    /// </summary>
    static int Diamonds(Transform coins) =>
        Enumerable.Range(0, coins.childCount).Count(i => coins.GetChild(i).GetChild(0).GetChild(1).gameObject.activeSelf);

    /// <summary>
    /// A new session with the seeded student already logged in, so that the minigame can send
    /// scores to that account.
    /// </summary>
    static Session LoggedIn()
    {
        var s = new Session();
        s.Login("siswa@campus.example", "siswa123");
        return s;
    }

    [Fact]
    public void G1_Countdown_CoinsAndDiamonds_EndPanel_BestScoreKept()
    {
        using var s = LoggedIn();
        // The game timer is cut to 3 s so the round ends quickly. Three seconds into the scene the
        // start countdown still reads "4" and control is still off.
        var shown = s.Run("scene MiniGame1\nset MiniGame1Controller.timerCountdown 3\nwait 3\nshow");
        Assert.Contains("textStarttingCountdown \"4\"", shown);
        Assert.False(Control);
        var coins = Session.Find<MiniGame1Controller>().coinTransformChild;
        // The scene starts with 50 coins, and 10 of them show their diamond child.
        Assert.Equal(50, coins.childCount);
        Assert.Equal(10, Diamonds(coins));

        // At 7.1 s in total the start countdown has ended and control turns on.
        s.Run("wait 4.1");
        Assert.True(Control);
        s.Run("enter Coin\nenter Diamond");
        // Collected pickups leave the coin parent: 50 - 2 = 48 remain, and the one diamond taken
        // leaves 9 of 10.
        Assert.Equal((48, 9), (coins.childCount, Diamonds(coins)));
        // Once the 3 s timer runs out, the end panel shows. 600 beats the empty previous best, so
        // the new-best text appears and the server stores 600.
        shown = s.Run("wait 3\nshow");
        Assert.Contains("textScore \"600\"", shown);
        Assert.Contains("textcurent \"Skor Kamu : 600\"", shown);
        Assert.Contains("textbest \"Skor Terbaik Baru !\"", shown);
        Assert.Contains("btnplayagain [button]", shown);
        Assert.False(Control);
        Assert.Equal(600, User(s.Server).HiScore);

        // Play again, a lower score: the best is kept and shown.
        shown = s.Run("press btnplayagain\nwait 3.5\nset MiniGame1Controller.timerCountdown 2\nwait 7\nenter Coin\nwait 2.5\nshow");
        // This round scores 100, which is below the stored 600, so the panel shows the old best
        // and the server keeps 600.
        Assert.Contains("textcurent \"Skor Kamu : 100\"", shown);
        Assert.Contains("textbest \"Skor Terbaik Kamu : 600\"", shown);
        Assert.Equal(600, User(s.Server).HiScore);
    }

    [Fact]
    public void G1_FailedSend_ShowsRetry_RetryWorks()
    {
        using var s = LoggedIn();
        // A 1 s timer ends the round soon after the single coin is collected. The server is
        // stopped before the score goes out, so the send fails.
        s.Run("scene MiniGame1\nset MiniGame1Controller.timerCountdown 1\nwait 7.1\nenter Coin");
        s.Server.Stop();
        var shown = s.Run("wait 1.5\nshow");
        Assert.Contains("texterror \"Gagal Mengirim Skor,Tolong Coba lagi!\"", shown);
        Assert.Contains("btnretry [button]", shown);
        Assert.DoesNotContain("btnplayagain", shown);

        // A new server on the old port takes the retry. Its data is fresh, so HiScore 100 there
        // shows that the resend reached it.
        using var back = new WebServer();
        back.Start(s.Server.Port);
        shown = s.Run("press btnretry\nwait 0.1\nshow");
        Assert.Contains("btnplayagain [button]", shown);
        Assert.DoesNotContain("btnretry", shown);
        Assert.Equal(100, User(back).HiScore);
    }

    [Fact]
    public void G1_NotLoggedIn_ShowsNotLoginPanel()
    {
        // Loads the scene straight after a reset, without the menu, so no account is logged in and
        // the start panel never appears.
        using var s = new Session();
        Engine.Reset();
        SceneManager.LoadScene("MiniGame1");
        var shown = s.Run("wait 2\nshow");
        Assert.Contains("Kamu harus login untuk bermain!", shown);
        Assert.DoesNotContain("starttingPanel", shown);
        Assert.False(Control);
    }

    /// <summary>
    /// Runs once with no platform (desktop) and once as Android, where the joystick and mobile
    /// buttons replace the keyboard tips.
    /// </summary>
    [Theory, InlineData(null), InlineData("Android")]
    public void G2_OfflinePlayer_MovesJumpsLooks_HeadBob_Menu(string platform)
    {
        using var s = new Session(platform: platform);
        bool mobile = platform != null;
        s.Run("scene MiniGame1\nwait 7.1");
        var gm = MiniGame1GameManager._instace;
        Assert.Equal(mobile, gm.MobileControlUI.activeSelf && gm.joystick.gameObject.activeSelf);
        Assert.Equal(!mobile, gm.WindowsControllTips.activeSelf);
        var cam = Player.transform.Find("PlayerCamera");

        s.Run("axis Vertical 1\nwait 1");
        // One second at full Vertical axis moves the player about 4 units along z.
        Assert.InRange(Player.transform.position.z, 3.8f, 4.2f);
        // The camera's height leaves its 1.6 rest value while walking, which is the head bob.
        Assert.NotEqual(1.6f, cam.localPosition.y, 3);
        // The desktop run jumps with Space; the mobile run presses and then releases the jump
        // button.
        s.Run("axis Vertical 0\n" + (mobile ? "click MobileButtonHelper.JumpDown\nwait 0.2\nclick MobileButtonHelper.JumpUp" : "key Space\nwait 0.2"));
        Assert.InRange(Player.transform.position.y, 0.5f, 1.3f);
        s.Run("wait 2");
        // After 2 s standing, the player is lifted to y 3. It is still above 2.8 after 0.1 s, so
        // the fall starts from rest.
        Player.transform.position = new Vector3(0, 3, 0);
        s.Run("wait 0.1");
        Assert.True(Player.transform.position.y > 2.8f);
        s.Run("axis Mouse Y 1\nwait 0.2\naxis Mouse Y 0");
        // Unity wraps a negative pitch into 0–360, so 320–345 is a tilt of 15 to 40 degrees up.
        Assert.InRange(cam.localEulerAngles.x, 320f, 345f);
        s.Run("key H");
        Assert.True(gm.MenuUI.activeSelf);
    }

    [Fact]
    public void W15_Leaderboard_ListsTopScores_AndOwn()
    {
        using var s = LoggedIn();
        // A second seeded account is given 2000, so it ranks above the 500 the student scores
        // below.
        User(s.Server, "citra").HiScore = 2000;
        // One diamond gives 500. The exit button leaves the minigame, and the 8 s wait covers the
        // load back into the world.
        s.Run("scene MiniGame1\nset MiniGame1Controller.timerCountdown 1\nwait 7.1\nenter Diamond\nwait 1.5\npress btnexit\nwait 8");
        s.Run("look Leaderboard\npress Leaderboard\nwait 0.1");
        var lb = Session.Find<MinigameLeaderboard>();
        string Row(GameObject r) => string.Join(" ", r.GetComponentsInChildren<Text>().Select(t => t.text));
        // Only active row objects count. Each row joins its texts as rank, username and score,
        // with the higher score first.
        Assert.Equal(new[] { "1 citra 2000", "2 ani 500" }, lb.prefabLeaderboard.Where(r => r.activeSelf).Select(Row));
        // The student's own row is read two parents above the own-score text.
        Assert.Equal("Your Score ani 500", Row(lb.ownHiscore.transform.parent.parent.gameObject));
        // Control stays disabled while the leaderboard is open. Closing it hides the ranking
        // canvas and gives control back.
        Assert.True(GameManager._instace._playerDisableControl);
        s.Run("press BtnCloseLeaderboard");
        Assert.False(lb.rangkingCanvas.activeSelf);
        Assert.False(GameManager._instace._playerDisableControl);
    }
}

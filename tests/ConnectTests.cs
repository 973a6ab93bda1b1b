// Joining a world and the classroom (jobs W1, W2, C1–C3): the server list with its failover, the
// connection status UI, the spawned player, class rooms, the classroom's address and voice channel,
// and the whiteboard.
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Writer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ConnectTests
{
    /// <summary>
    /// Passwords used with these logins are dosen123 and siswa123.
    /// </summary>
    const string Teacher = "dosen@campus.example", Student = "siswa@campus.example";
    static string Active => SceneManager.GetActiveScene().name;
    /// <summary>
    /// This is null until a player has spawned.
    /// </summary>
    static GameObject Player => GameManager._instace._currentPlayer;

    /// <summary>Logs in and enters "Globalmain" (its first server is down: the second one connects).</summary>
    static void Enter(Session s, string email, string password)
    {
        s.Login(email, password);
        s.EnterWorld();
        s.Run("wait 1");
    }

    [Fact]
    public void W1_FailsOverToTheNextAddress_DroppedShowsDisconnected_Reconnect_MainMenu()
    {
        using var s = new Session();
        s.Login(Teacher, "dosen123");
        // Ports come in Data order. WebServer.Start gives a server that is down a bound socket
        // that does not listen, so a connection to it is refused; here the first port refuses and
        // the second accepts.
        var ports = s.Server.Data.Servers.Where(x => x.Scene == "Globalmain").Select(x => x.Port).ToArray();
        // After 5 s the first address has failed, but the status still names server 0 and the main
        // UI is not up yet.
        var log = s.Run("click MainMenuManager.LoadLoaderScene\nwait 5");
        Assert.Contains($"connection to 127.0.0.1:{ports[0]} failed", log);
        var shown = s.Show();
        Assert.Contains("ConnectingText \"Connecting Server 0\"", shown);
        Assert.DoesNotContain("MainUI", shown);

        log = s.Run("wait 2");
        Assert.Contains($"Client connected to 127.0.0.1:{ports[1]}", log);
        shown = s.Show();
        Assert.Contains("MainUI", shown);
        Assert.DoesNotContain("StartingUI", shown);
        Assert.Equal(1, s.Server.GameClientCount);

        // Closing the accepted sockets on the server side makes the game see a dropped connection:
        // the disconnected message is shown and the player is removed.
        s.Server.DropGameClients();
        shown = s.Run("wait 0.1\nshow");
        Assert.Contains("Disconnected From Server", shown);
        Assert.DoesNotContain("Player(Clone)", shown);

        s.Run("press BtnReconnect\nwait 4");
        Assert.Equal("Globalmain", Active);
        Assert.Contains("Player(Clone)", s.Show());

        // After a second drop, the main menu button leads back to the menu scene.
        s.Server.DropGameClients();
        s.Run("wait 0.1\npress BtnMainMenu\nwait 0.1");
        Assert.Equal("Menu Utama", Active);
    }

    [Fact]
    public void W1_DebugConnectsAtOnceToTheInspectorsAddress()
    {
        // A bare listener on loopback port 7770 is the address the debug connection expects. The
        // static DebugConnect flag is reset in finally so that it cannot carry over into later
        // Sessions.
        var local = new TcpListener(IPAddress.Loopback, 7770);
        local.Start();
        try
        {
            Scenes.DebugConnect = true;
            using var s = new Session();
            var log = s.Run("scene Globalmain\nwait 0.1");
            Assert.Contains("Client connected to localhost:7770", log);
            // The absence of this log line shows that the server-list step was skipped.
            Assert.DoesNotContain("done Getting info", log);
            Assert.NotNull(Player);
        }
        finally
        {
            Scenes.DebugConnect = false;
            local.Stop();
        }
    }

    [Fact]
    public void W2_SpawnedPlayer_NameRoleAvatar_ControlsByPlatform()
    {
        using (var s = new Session())
        {
            // Set before login: Gender 1 selects the female avatar and Hair 3 its hair index, both
            // checked below on the spawned player.
            PlayerPrefs.SetString("PlayerAvatarData", "{\"Gender\":1,\"Hair\":3}");
            Enter(s, Teacher, "dosen123");
            Assert.Contains("Name \"Budi Santoso\"", s.Show());
            var stat = Player.GetComponent<PlayerStat>();
            Assert.Equal(("Dosen", "Dosen"), (stat._playerRole, stat._playerRoleClient));
            var avatar = Player.GetComponent<PlayerAvatar>();
            Assert.Same(avatar.female, avatar.curent);
            Assert.True(avatar.female.gameObject.activeSelf);
            Assert.Equal(3, avatar.female.hairActiveIndex);
            // This Session is created without a platform, and it shows the Windows tips instead of
            // the mobile controls; the Android Session below shows the reverse.
            Assert.True(GameManager._instace.WindowsControllTips.activeSelf);
            Assert.False(GameManager._instace.MobileControlUI.activeSelf);
        }
        using (var s = new Session(platform: "Android"))
        {
            // An Android guest with no avatar data in its prefs gets the role "Normal" and the
            // male avatar.
            s.Run("press BtnGuest\nset MainMenuManager._input_Name Rina\npress BtnPlayGuest\nwait 7");
            Assert.Contains("Name \"Rina\"", s.Show());
            Assert.Equal("Normal", Player.GetComponent<PlayerStat>()._playerRole);
            Assert.Same(Player.GetComponent<PlayerAvatar>().male, Player.GetComponent<PlayerAvatar>().curent);
            Assert.True(GameManager._instace.MobileControlUI.activeSelf);
            Assert.False(GameManager._instace.WindowsControllTips.activeSelf);
        }
    }

    /// <summary>
    /// Opens the join form, types the code and password, submits, and returns the show output after
    /// 0.1 s.
    /// </summary>
    static string JoinRoom(Session s, ServerStandIn.Room room) =>
        s.Run($"press btnJoin\nset ClassRoomPanelManager.tinputCode {room.Code}\nset ClassRoomPanelManager.tinputPw {room.Pw}\npress btnjoinroom\nwait 0.1\nshow");

    [Fact]
    public void C1_C2_TeacherRooms_JoinFailedStartingReady_ClassroomConnectsWithVoice()
    {
        using var s = new Session();
        // With a long launch time the new room stays "launching" for the whole first part of the
        // test.
        s.Server.RoomLaunchSeconds = 3600;
        Enter(s, Teacher, "dosen123");
        s.Run("press PapanRuangKelas\nwait 0.1\npress btnCreate\npress btncreateRoom\nwait 0.1");
        var room = s.Server.Data.Rooms.Single();
        var shown = s.Show();
        Assert.Contains("Room Status:Launching", shown);
        Assert.Contains("Room Meet Code:" + room.Code, shown);
        s.Run("press btnDeleteRoom\nwait 0.1");
        Assert.Empty(s.Server.Data.Rooms);
        Assert.Contains("panelcreatenoroom", s.Show());

        s.Run("press btncreateRoom\nwait 0.1");
        room = s.Server.Data.Rooms.Single();
        // Prefixing "0000" always makes a password that differs from the real one, so the join
        // fails.
        Assert.Contains("Failed To Join Room!", JoinRoom(s, new ServerStandIn.Room { Code = room.Code, Pw = "0000" + room.Pw }));
        // The correct code and password while the room is launching give the starting message, and
        // the game stays in the world.
        Assert.Contains("This Room Is Starting", JoinRoom(s, room));
        Assert.Equal("Globalmain", Active);

        // From now on a room is ready at once, so refresh reports it ready and joining saves the
        // code and password to PlayerPrefs before loading.
        s.Server.RoomLaunchSeconds = 0;
        s.Run("press btnCreate\npress btnRefresh\nwait 0.1");
        Assert.Contains("Room Status:Ready To Join!", s.Show());
        JoinRoom(s, room);
        Assert.Equal("LoaderScene", Active);
        Assert.Equal((room.Code, room.Pw), (PlayerPrefs.GetString("room_meet_code"), PlayerPrefs.GetString("room_meet_pw")));

        var log = s.Run("wait 3.5\nwait 2.5");
        Assert.Equal("RuangKelas", Active);
        Assert.Contains($"Client connected to 127.0.0.1:{room.Port}", log);
        Assert.NotNull(Player);
        var voice = Session.Find<AgoraVoiceManager>().rtcEngine;
        Assert.Equal(("pakbudi", room.VcToken, true), (voice.ChannelId, voice.Token, voice.InChannel));
    }

    static string Board()
    {
        // Returns the texture name on the board mesh, or null when it has none, after asserting
        // that the panel image shows the same texture.
        var wb = Session.Find<WhiteboardManager>();
        var board = wb.papanRenderer.GetComponent<MeshRenderer>().material.mainTexture?.name;
        Assert.Equal(board, wb.papanPanelImg.texture?.name);
        return board;
    }

    [Fact]
    public void C3_Whiteboard_UploadAndPages_PanelsByRole_LateJoinersSeeTheMaterial()
    {
        // One server shared by both Sessions, so the student later finds the room and material
        // that the teacher left.
        var server = new ServerStandIn.WebServer();
        server.Start(0);
        server.RoomLaunchSeconds = 0;
        var dir = Directory.CreateTempSubdirectory().FullName;
        var pdf = Path.Combine(dir, "materi.pdf");
        var builder = new PdfDocumentBuilder();
        // Three blank A4 pages, enough to test turning past the end.
        for (int i = 0; i < 3; i++) builder.AddPage(PageSize.A4);
        File.WriteAllBytes(pdf, builder.Build());
        try
        {
            using (var s = new Session(server: server))
            {
                Enter(s, Teacher, "dosen123");
                s.Run("press PapanRuangKelas\nwait 0.1\npress btnCreate\npress btncreateRoom\nwait 0.1");
                var room = server.Data.Rooms.Single();
                JoinRoom(s, room);
                s.Run("wait 6\nwait 10");
                Assert.Equal("no_materi", Board());

                var shown = s.Run("key O\nshow");
                Assert.Contains($"textroomId \"Classroom Code:{room.Code}\"", shown);
                Assert.Contains($"textroomPw \"Classroom Password:{room.Pw}\"", shown);
                // The file line answers the picker; 8 s later page 1 is shown, rendered at
                // 1920x1080.
                s.Run($"press btnSelect\nfile {pdf}\npress btnUpload\nwait 8");
                Assert.Equal("PDF page 1 (1920x1080)", Board());
                Assert.Contains("textCurentFile \"Curent Class Learning Material:materi.pdf\"", s.Show());

                s.Run("key P");
                Assert.Contains("btnNext", s.Show());
                // Three Next presses starting on page 1 go 1→2→3 and then stay on 3, the last
                // page.
                s.Run("press btnNext\nwait 0.6\npress btnNext\nwait 0.6\npress btnNext\nwait 0.6");
                Assert.Equal("PDF page 3 (1920x1080)", Board());
                var turned = Session.Find<WhiteboardManager>().papanPanelImg.texture;
                s.Run("press btnPrev\nwait 0.6");
                Assert.Equal("PDF page 2 (1920x1080)", Board());
                // Unity's == is true for a destroyed object as well as for a null reference, so
                // this passes when the texture of page 3 was released after the page change.
                Assert.True(turned == null);

                // Dropped: the classroom's own reconnect rejoins, and the board shows the material again.
                server.DropGameClients();
                s.Run("wait 0.1\npress BtnReconnectClassroom\nwait 4");
                Assert.Equal("RuangKelas", Active);
                // Right after rejoining, the board has no texture; within 16 s it shows the page
                // the teacher left, page 2, not page 1.
                Assert.Null(Board());
                s.Run("wait 16");
                Assert.Equal("PDF page 2 (1920x1080)", Board());
            }
            using (var s = new Session(server: server))
            {
                Enter(s, Student, "siswa123");
                s.Run("press PapanRuangKelas\nwait 0.1");
                JoinRoom(s, server.Data.Rooms.Single());
                // A late joiner gets the current page. As a student they see the material panel
                // but neither the page buttons nor the upload panel.
                s.Run("wait 6\nwait 18");
                Assert.Equal("PDF page 2 (1920x1080)", Board());
                var shown = s.Run("key P\nkey O\nshow");
                Assert.Contains("PanelMateri", shown);
                Assert.DoesNotContain("btnNext", shown);
                Assert.DoesNotContain("PanelUpload", shown);
            }
        }
        finally
        {
            // Stops the shared server and removes the temporary PDF's folder, even when an
            // assertion failed.
            server.Stop();
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void C3_TeacherOnAndroid_PickerOffersThePdf()
    {
        var pdf = Path.Combine(Directory.CreateTempSubdirectory().FullName, "materi.pdf");
        // A single byte is enough, because this test only checks that picking the file offers the
        // upload button.
        File.WriteAllBytes(pdf, new byte[] { 1 });
        using var s = new Session(platform: "Android");
        s.Server.RoomLaunchSeconds = 0;
        Enter(s, Teacher, "dosen123");
        s.Run("press PapanRuangKelas\nwait 0.1\npress btnCreate\npress btncreateRoom\nwait 0.1");
        JoinRoom(s, s.Server.Data.Rooms.Single());
        var shown = s.Run($"wait 6\nkey O\npress btnSelect\nfile {pdf}\nshow");
        Assert.Contains("btnUpload [button]", shown);
        File.Delete(pdf);
    }
}

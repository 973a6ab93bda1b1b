// The world's own objects: what GameManager holds (HUD, TPS camera, mobile controls,
// interact and emote buttons, PC tips, the H menu), gallery, banner, clickables, portals, dialogs,
// media, lift, announcements and the small parts. Jump and sprint are held buttons (an EventTrigger's
// pointer down/up): `click MobileButtonHelper.JumpDown` / `JumpUp`. CharacterControllerServerAuthorative
// has its own network object in "Dalam Gedung", not this client's, so the player is moved once.
using System.Linq;
using FishNet.Object;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityStandardAssets.CrossPlatformInput;

public static partial class Scenes
{
    /// <summary>
    /// Fills a world scene's own objects. It dereferences w.Game's centerUI, MenuUI,
    /// WindowsControllTips, MobileControlUI and ButtonInteract, so those must already exist.
    /// Objects are built in groups: HUD, mobile controls, H menu, gallery, clickables, portals,
    /// dialogs, media, lift, announcements and small parts. The server-authoritative player is
    /// added only in "Dalam Gedung".
    /// </summary>
    static partial void WorldObjects(World w)
    {
        var g = w.Game;
        Transform ui = w.MainUI, menu = g.MenuUI.transform;

        // HUD: crosshair (FPS), TPS camera, PC tips.
        g.centerUI.SetActive(true);
        // A "+" text on centerUI serves as the crosshair.
        B.Text("Crosshair", g.centerUI.transform, "+");
        // The TPS camera gets its Camera component on the following line.
        g.tpsCam = B.Add<TPSCamera>("TPSCamera", null, false);
        g.tpsCam.gameObject.AddComponent<Camera>();
        B.Text("Tips", g.WindowsControllTips.transform,
            "WASD jalan | Shift lari | Space lompat | R kamera | Tab chat | H menu | C tips | L menu radial | 1/2/3 emote | I I informasi");

        // Mobile controls.
        var mobile = g.MobileControlUI.transform;
        // buttonHelper must be set here, before BtnCamera binds g.buttonHelper.SwitchCamera. A
        // method group on a null instance throws when the delegate is created.
        g.buttonHelper = g.MobileControlUI.AddComponent<MobileButtonHelper>();
        g.joystick = B.Add<VariableJoystick>("Joystick", mobile);
        B.Text("BtnJump", mobile, "Lompat");
        B.Text("BtnSprint", mobile, "Lari");
        B.Button("BtnCamera", mobile, g.buttonHelper.SwitchCamera, "Kamera");
        // The touchpad object also carries UltimateTouchpadScreenSizeUpdater.
        B.Add<UltimateTouchpad>("Touchpad", mobile).gameObject.AddComponent<UltimateTouchpadScreenSizeUpdater>();
        var interact = g.ButtonInteract.AddComponent<ButtonInteractHelper>();
        // The interact button's Button is added here, and its click calls
        // ButtonInteractHelper.Interact.
        g.ButtonInteract.AddComponent<Button>().onClick.AddListener(interact.Interact);
        B.Text("Label", g.ButtonInteract.transform, "Interaksi");

        // ButtonEmote is created here and assigned to the GameManager. Each of its three buttons
        // calls one emote method.
        g.ButtonEmote = B.Add<ButtonEmoteHelper>("ButtonEmote", ui);
        B.Button("BtnWave", g.ButtonEmote.transform, g.ButtonEmote.Wave, "Wave");
        B.Button("BtnPoint", g.ButtonEmote.transform, g.ButtonEmote.Point, "Point");
        B.Button("BtnDance", g.ButtonEmote.transform, g.ButtonEmote.Dance, "Dance");

        // The H menu: teleports, I'm stuck, website, a settings row.
        var tp = g.teleporterHelper = g.gameObject.AddComponent<TeleporterHelper>(); // not on the menu: closing it would stop the move
        // Six teleport positions are set; three of them, here and on two following lines, also get
        // a rotation.
        tp.ruang1994Pos = new Vector3(12, 0, 40); tp.ruang1998Rot = new Vector3(0, 90, 0);
        tp.panjiPos = new Vector3(-20, 0, 15); tp.panjiRot = new Vector3(0, 180, 0);
        tp.inbisPos = new Vector3(30, 0, -10);
        tp.prestasiPos = new Vector3(5, 0, 60);
        tp.daftarPos = new Vector3(-8, 0, -30); tp.daftarRot = new Vector3(0, 270, 0);
        tp.internationalPos = new Vector3(45, 0, 25);
        // Each pair becomes a button named "Btn" plus the name and labelled with the name. For
        // example, ("Panji", tp.PanjiPosTp) gives BtnPanji labelled Panji, bound to the
        // TeleporterHelper's method.
        foreach (var (n, a) in new (string, UnityAction)[] { ("Ruang1998", tp.Ruang1998PosTp), ("Panji", tp.PanjiPosTp), ("Inbis", tp.InbisPosTp),
            ("Prestasi", tp.PrestasiPosTp), ("International", tp.InterPosTp), ("DaftarKuliah", tp.DaftarKuliahPosTp) })
            B.Button("Btn" + n, menu, a, n);
        // IamStuckHelper is added to the GameManager object, not to the menu, and the button calls
        // AskToTP.
        B.Button("BtnStuck", menu, g.gameObject.AddComponent<IamStuckHelper>().AskToTP, "Aku Nyangkut");
        var url = B.Add<OpenURL>("BtnWebsite", menu); url.url = "https://campus.example";
        // The Button is added to the OpenURL object itself, and its click calls Openurl.
        url.gameObject.AddComponent<Button>().onClick.AddListener(url.Openurl);
        var simpan = B.Add<BtnSimpanTest>("BtnSimpan", menu);
        simpan.what = "pengaturan";
        // When OnOke fires, a popup confirms the save. The click itself only runs TestSimpan.
        simpan.OnOke.AddListener(() => w.Loading.showPopupinfo("Pengaturan tersimpan"));
        simpan.gameObject.AddComponent<Button>().onClick.AddListener(simpan.TestSimpan);
        // The amount field starts at "1" and reports every change to a minimum helper set to 1.
        var jumlah = B.Input("InputJumlah", menu, "1");
        var minimum = jumlah.gameObject.AddComponent<InputFieldMinimumINT>();
        minimum.minimumValue = 1;
        jumlah.onValueChanged.AddListener(minimum.OnChange);
        var card = B.Add<CardIDHelper>("Card", menu); card.id = 7;
        // The popup text is built from the int that Onlicked passes; with id 7 that would read
        // "Kartu 7".
        card.Onlicked.AddListener(id => w.Loading.showPopupinfo("Kartu " + id));
        // Tutup calls SwitchMenu rather than hiding the menu directly.
        B.Button("BtnTutupMenu", menu, g.SwitchMenu, "Tutup");

        // Gallery detail: child 0 with creator (4 layouts, then the description), child 1 banner or
        // no creator (2 layouts, then the link button); each layout as FrameDetailManager reads it.
        var detail = B.Add<FrameDetailManager>("FrameDetail", ui);
        var withCreator = B.Obj("WithCreator", detail.transform, false).transform;
        var noCreator = B.Obj("NoCreator", detail.transform, false).transform;
        // Each of the four layouts gets, in order, a title, a framed RawImage, a close button, a
        // hint and a zoom slider.
        foreach (var name in new[] { "Landscape", "Portrait", "Layout2", "Layout3" })
        {
            var l = B.Obj(name, withCreator, false).transform;
            B.Text("Title", l);
            B.Add<RawImage>("Image", B.Obj("Frame", l).transform);
            B.Button("BtnClose", l, detail.ClosePanel, "X");
            B.Text("Hint", l, "Geser untuk zoom");
            Parts.Zoom(l);
        }
        // Desc is created after the four layouts, so it comes after them under WithCreator. The
        // member name is passed as a string.
        B.Set(detail, "desc", B.Text("Desc", withCreator));
        // The no-creator layouts are the same as above, minus the title, and only two of them.
        foreach (var name in new[] { "Landscape", "Portrait" })
        {
            var l = B.Obj(name, noCreator, false).transform;
            B.Add<RawImage>("Image", B.Obj("Frame", l).transform);
            B.Button("BtnClose", l, detail.ClosePanel, "X");
            B.Text("Hint", l, "Geser untuk zoom");
            Parts.Zoom(l);
        }
        // The link button follows both layouts under NoCreator, and its click calls OpenLink.
        detail.LinkButton = B.Button("BtnLink", noCreator, detail.OpenLink, "Buka Link").gameObject;

        // Frames: with a creator (landscape) and without (portrait).
        var gallery = B.Add<PhotoFrameManager>("Gallery");
        // The first frame has a creator and no orientation set. The second has an empty creator
        // and a portrait orientation.
        Parts.Frame(gallery.transform, "FrameFoto1", new imageInfo { title = "Gedung Rektorat", creator = "Ani Lestari", description = "Sore di kampus", image = B.Art("foto_rektorat") });
        Parts.Frame(gallery.transform, "FrameFoto2", new imageInfo { title = "Poster PMB", creator = "", image_orientation = ImageOrientation.portait, image = B.Art("poster_pmb") });

        // Ogoh-ogoh frame and its own panel.
        var ogohPanel = B.Obj("PanelGalery", ui, false);
        var ogoh = B.Add<OgohFrameHelper>("OgohFrame");
        // The ogoh frame gets a clickable with an empty label that calls Open.
        B.Clickable(ogoh.gameObject, "", ogoh.Open);
        (ogoh.Nama, ogoh.Nim) = ("Ogoh-ogoh Kala Rau", "2201001");
        ogoh.textDetail = B.Text("Detail", ogoh.transform);
        ogoh.Mrenderer = B.Add<MeshRenderer>("Picture", ogoh.transform);
        ogoh.Mrenderer.material.mainTexture = B.Art("ogoh");
        ogoh.PanelGalery = ogohPanel;
        ogoh.imgPanelDisplay = B.Add<RawImage>("Image", ogohPanel.transform);
        ogoh.txtTitle = B.Text("Title", ogohPanel.transform);
        // Closing hides the panel and calls EnableControll.
        B.Button("BtnClose", ogohPanel.transform, () => { ogohPanel.SetActive(false); g.EnableControll(); }, "X");

        // A board that opens a panel.
        var boardPanel = B.Obj("PanelPapanInfo", ui, false);
        B.Text("Text", boardPanel.transform, "Selamat datang di kampus! Gedung A: Rektorat, Gedung B: Perpustakaan.");
        B.Button("BtnClose", boardPanel.transform, () => { boardPanel.SetActive(false); g.EnableControll(); }, "X");
        // The board panel opens with DisableControll(true, false); its close button, a line above,
        // calls EnableControll again.
        B.Clickable(B.Obj("PapanInfo"), "Papan Informasi", () => { boardPanel.SetActive(true); g.DisableControll(true, false); });

        // Banner "1": the picture on child 0, a click opens it in the detail panel.
        var banner = B.Add<DynamicBanner>("Banner1");
        banner.id = "1";
        banner.meshRenderer = B.Add<MeshRenderer>("BannerImage", banner.transform);
        banner.dynamicBannerHelper = banner.gameObject.AddComponent<DynamicBannerHelper>();
        // The banner helper uses the same FrameDetailManager as the gallery frames, so a banner
        // opens in that detail panel.
        banner.dynamicBannerHelper.FrameDetailManager = detail;
        B.Clickable(banner.gameObject, "Lihat Banner", banner.dynamicBannerHelper.OpenBannerImage);

        // Portals, each saving where the player stood before the trip.
        foreach (var (name, scene) in new[] { ("PortalLoby", "Loby"), ("PortalGores", "GoresStudio"), ("PortalGedung", "Dalam Gedung"), ("PortalGlobal", "Globalmain") })
        {
            var o = B.Obj(name);
            var portal = o.AddComponent<PortalHelper>();
            var save = o.AddComponent<PositionSaveHelper>();
            // Three scenes map to dedicated PortalHelper methods; any other scene goes to
            // TPTargetScene. For example, "Globalmain" falls to the default arm. The foreach
            // variable is fresh on each pass, so each lambda keeps its own scene.
            UnityAction go = scene switch { "Loby" => portal.TPLoby, "GoresStudio" => portal.TPGores, "Dalam Gedung" => portal.TPQuaviren, _ => () => portal.TPTargetScene(scene) };
            // SavePlayerPos runs before the trip on every click.
            B.Clickable(o, "Pergi ke " + scene, () => { save.SavePlayerPos(); go(); });
        }
        var off = B.Add<OffworldTeleporter>("OffworldTeleporter");
        // The teleporter's collider is a trigger, and its target sits at (100, 0, 100).
        off.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        off.targtet = B.Obj("OffworldTarget");
        off.targtet.transform.position = new Vector3(100, 0, 100);

        // Dialogs: the NPC asks (OK/Cancel); OK checks the account: a guest is told to log in (closes
        // on a click), a user gets the OK dialog whose action opens the minigame.
        var dialog = B.Add<DialogManager>("DialogManager", w.Canvas);
        dialog.mainUI = ui.gameObject;
        dialog.dialogUI = B.Obj("DialogUI", dialog.transform, false);
        dialog.tName = B.Text("Name", dialog.dialogUI.transform);
        dialog.tDialog = B.Text("Dialog", dialog.dialogUI.transform);
        var npc = B.Obj("NPCAdiio");
        var check = npc.AddComponent<MiniGameCheckAccount>();
        // The ask dialog has null text, so Parts.Dialog leaves iscontinue false, and it shows
        // OK/Cancel. The guest and OK dialogs have text and so get iscontinue true.
        var ask = Parts.Dialog(npc, "DialogAsk", dialog, null);
        ask.showOkCancle = true;
        check.GuestDialog = Parts.Dialog(npc, "DialogGuest", dialog, "Kamu harus login dulu untuk ikut event ini ya!");
        check.OKDialog = Parts.Dialog(npc, "DialogOK", dialog, "Oke! Kumpulkan koin sebanyak-banyaknya ya!");
        check.OKDialog.closedialogwhendone = true;
        // The OK dialog closes when done, and its done action calls OpenSceneMinigame.
        check.OKDialog.actionWhenDone.AddListener(check.OKDialog.OpenSceneMinigame);
        // This lambda reads dialog.btn when it runs, so it covers both buttons added below. Each
        // choice hides both before acting.
        UnityAction hideButtons = () => dialog.btn.ForEach(b => b.SetActive(false));
        dialog.btn.Add(B.Button("BtnOK", dialog.dialogUI.transform, () => { hideButtons(); check.Check(); }, "OK", false).gameObject);
        dialog.btn.Add(B.Button("BtnCancel", dialog.dialogUI.transform, () => { hideButtons(); dialog.ForceCloseDialog(); }, "Batal", false).gameObject);
        // Clicking the NPC starts the ask dialog, labelled Adiio.
        B.Clickable(npc, "Adiio", ask.PlayDialog);

        var radial = B.Add<RadialMenuUI>("RadialMenu", ui);
        // toSwitch holds three Animators in the order Emote, Kamera, Peta.
        radial.toSwitch = new[] { "Emote", "Kamera", "Peta" }.Select(n => B.Add<Animator>("Radial" + n, radial.transform)).ToArray();

        // Media.
        var video = B.Obj("VideoScreen");
        video.AddComponent<MeshRenderer>().material.mainTexture = B.Art("video_frame");
        video.AddComponent<VideoPlayer>().url = "https://video.example/profil-kampus.mp4";
        video.AddComponent<BoxCollider>().isTrigger = true;
        video.AddComponent<Controll_Video>().thumbnail = B.Art("video_thumbnail");
        var wall = B.Add<MultipleVideoEnable>("VideoWall");
        // Range(1, 3) yields 1, 2 and 3, giving Screen1 to Screen3. ToArray runs the lazy Select
        // at once, so the screens are made here.
        wall.BaseGO = Enumerable.Range(1, 3).Select(i =>
        {
            var s = B.Obj("Screen" + i, wall.transform);
            s.AddComponent<MeshRenderer>(); s.AddComponent<AudioSource>(); s.AddComponent<VideoPlayer>();
            return s;
        }).ToArray();
        B.Clickable(B.Obj("BtnNextVideo", wall.transform), "Video berikutnya", wall.NextVid);
        B.Clickable(B.Obj("BtnPrevVideo", wall.transform), "Video sebelumnya", wall.PreVideo);
        var online = B.Add<OnlineVideoLoader>("OnlineVideo");
        online.videoPlayer = online.gameObject.AddComponent<VideoPlayer>();
        online.videoUrl = "https://video.example/kampus-360.mp4";
        var pictures = B.Add<Switch_Pictures>("PictureBoard");
        // AddRange enumerates the Select immediately, adding three textures in order.
        pictures.fotoTexture.AddRange(new[] { "foto_a", "foto_b", "foto_c" }.Select(n => B.Art(n)));
        pictures.fotoMeshPlace = pictures.gameObject.AddComponent<MeshRenderer>();
        B.Clickable(B.Obj("BtnNextPicture", pictures.transform), "Foto berikutnya", pictures.Next);
        B.Clickable(B.Obj("BtnPrevPicture", pictures.transform), "Foto sebelumnya", pictures.Previous);
        var slides = B.Add<NextBackImageToMaterial>("Slideshow");
        slides.listTexture.AddRange(new[] { "slide_1", "slide_2", "slide_3" }.Select(n => B.Art(n)));
        slides.targetRenderer = slides.gameObject.AddComponent<MeshRenderer>();
        // The next and back objects are made first, both assigned to the slideshow and given
        // clickables.
        slides.butnnext = B.Obj("BtnNextSlide", slides.transform);
        slides.butnprev = B.Obj("BtnPrevSlide", slides.transform);
        B.Clickable(slides.butnnext, "Berikutnya", slides.Next);
        B.Clickable(slides.butnprev, "Sebelumnya", slides.Prev);

        // Lift doors: a scene network object, alive once connected.
        var lift = B.Obj("Lift", null, false);
        // The lift root carries a NetworkObject and the LiftManager that both doors share.
        lift.AddComponent<NetworkObject>();
        var liftManager = lift.AddComponent<LiftManager>();
        // Doors for floors 1 and 2, each given its floor number, the shared manager and its own
        // Animator.
        for (int floor = 1; floor <= 2; floor++)
        {
            var door = B.Add<PintuLift>("PintuLift" + floor, lift.transform);
            door.floorNumber = floor;
            door.liftManager = liftManager;
            door.animator = door.gameObject.AddComponent<Animator>();
        }

        // Announcements.
        var info = B.Add<InformasiManager>("InformasiManager", w.Canvas);
        // The text, date and image prefabs are built under w.Prefabs; announcements go into
        // Content inside the panel.
        info.prefabText = B.Text("InfoText", w.Prefabs);
        info.prefabdate = B.Text("InfoDate", w.Prefabs);
        info.prefabImage = B.Add<RawImage>("InfoImage", w.Prefabs);
        info.panel = B.Obj("PanelInformasi", info.transform, false);
        info.root = B.Obj("Content", info.panel.transform);
        B.Button("BtnClose", info.panel.transform, info.Close, "Tutup");
        // The open button sits on MainUI, outside the announcements panel.
        B.Button("BtnInformasi", ui, info.OpenPanel, "Informasi");

        // Small parts.
        var cursor = B.Add<MouseCursor>("MouseCursor");
        cursor.gameObject.AddComponent<SpriteRenderer>();
        cursor.handCursor = B.Sprite("cursor_hand");
        cursor.normalCursor = B.Sprite("cursor_normal");
        // A second cursor swapper with its own normal and button art, separate from MouseCursor's
        // sprites above.
        var cursorControl = B.Add<Mouse_Change_Control>("CursorControl");
        cursorControl.cursor_normal = B.Art("cursor_normal");
        cursorControl.cursor_OnButton = B.Art("cursor_button");
        B.Add<MouseClickManager>("MouseClickManager");
        B.Add<Myrotation>("Kompas").transform.rotation = Quaternion.Euler(0, 90, 0);
        B.Add<MB_ExampleMover>("Mover").axis = 1;
        B.Add<MB_ExampleSkinnedMeshDescription>("SkinnedMeshInfo");
        var ball = B.Add<JoystickPlayerExample>("JoystickBall");
        ball.rb = ball.gameObject.AddComponent<Rigidbody>();
        // The ball reuses g.joystick, assigned earlier with the mobile controls, so it must be
        // built after them.
        ball.variableJoystick = g.joystick;
        ball.speed = 5;
        var rig = B.Add<MobileControlRig>("MobileControlRig");
        B.Obj("TouchJoystick", rig.transform);
        B.Obj("TouchButtons", rig.transform);

        // Player_Movement: its own controller object.
        var walker = B.Add<Player_Movement>("FreeWalker");
        // FreeWalker has its own CharacterController, camera and ground check. It gets speeds of 3
        // and 6, FOV 60 to 70, gravity -9.81, jump height 3 and a 0.2 ground check.
        walker.controller = walker.gameObject.AddComponent<CharacterController>();
        walker.playerRoot = walker.transform;
        walker.playerCam = B.Add<Camera>("WalkerCamera", walker.transform);
        walker.groundCheck = B.Obj("GroundCheck", walker.transform).transform;
        walker.jogSpeed = 3; walker.sprintSpeed = 6; walker.defaultFOV = 60; walker.sprintFOV = 70; walker.FOVChangeSpeed = 5;
        walker.sprintKeyCode = KeyCode.LeftShift; walker.jumpKeyCode = KeyCode.Space; walker.gravity = -9.81f; walker.jumpHeight = 3; walker.groundCheckDistance = 0.2f;

        if (w.Scene != "Dalam Gedung") return; // elsewhere the player's PlayerInput is the one found
        // In "Dalam Gedung" only, a second player with its own NetworkObject, PlayerInput and
        // camera rotator is added.
        var auth = B.Obj("ServerAuthPlayer", null, false);
        auth.AddComponent<NetworkObject>();
        auth.AddComponent<CharacterController>();
        auth.AddComponent<PlayerInput>();
        var authLook = auth.AddComponent<PlayerCameraRotator>();
        authLook.cameras = B.Obj("Camera", auth.transform);
        authLook.cameras.AddComponent<Camera>();
        authLook.cameras.AddComponent<AudioListener>();
        // The Animator is added in the same expression and passed by member name to
        // CharacterControllerServerAuthorative.
        B.Set(auth.AddComponent<CharacterControllerServerAuthorative>(), "_animator", auth.AddComponent<Animator>());
    }

    /// <summary>The world objects builder's helpers, nested so that other area files may use the same names.</summary>
    static class Parts
    {
        internal static void Zoom(Transform layout)
        {
            var s = B.Add<Slider>("Zoom", layout);
            // The zoom slider runs from 1 to 3 and starts at 1.
            s.minValue = 1; s.maxValue = 3; s.value = 1;
        }

        /// <summary>A frame: children 0–3 its layouts by orientation (a picture on each), then its caption.</summary>
        internal static void Frame(Transform parent, string name, imageInfo info)
        {
            var f = B.Add<PhotoFrameObject>(name, parent);
            f.imageDetail = info;
            // The frame's clickable has an empty label and calls OpenFrameDetailPanel.
            B.Clickable(f.gameObject, "", f.OpenFrameDetailPanel);
            foreach (var layout in new[] { "Landscape", "Portrait", "Layout2", "Layout3" })
                B.Add<MeshRenderer>("Picture", B.Obj(layout, f.transform).transform);
            var panel = B.Obj("Panel", B.Obj("Caption", f.transform).transform).transform;
            f.titleText = B.Text("Title", B.Obj("TitleBox", panel).transform);
            f.creatorText = B.Text("Creator", B.Obj("CreatorBox", panel).transform);
        }

        internal static PlayDialogSimple Dialog(GameObject npc, string name, DialogManager manager, string text)
        {
            var d = B.Add<PlayDialogSimple>(name, npc.transform);
            d.dialogManager = manager;
            // iscontinue is true only when text is given. With null text, d.dialog is left
            // untouched.
            d.iscontinue = text != null;
            if (text != null) d.dialog = text;
            return d;
        }
    }
}

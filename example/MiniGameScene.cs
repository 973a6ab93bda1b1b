// "MiniGame1", the coin game: MiniGame1GameManager with the mobile controls (joystick, touchpad; jump
// and sprint are held buttons: `click MobileButtonHelper.JumpDown` / `JumpUp`), PC tips and the H menu;
// MiniGame1Controller with its panels and a pool of 60 inactive coin roots (child 0 holds the "Coin"
// and the "Diamond" model), of which it turns 50 on; the offline player tagged "Player".
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Builds the coin minigame scene. The player, canvas and controller are made before B.Fill
    /// runs on the GameManager and on the end panel. The lines right after each Fill read fields
    /// that this builder never assigns directly.
    /// </summary>
    static partial void MiniGame()
    {
        // Gives the scene's UI an EventSystem with a StandaloneInputModule so buttons receive
        // pointer input.
        EventSystem();
        var canvas = B.Obj("Canvas").transform;
        canvas.gameObject.AddComponent<Canvas>();
        var mg = B.Add<MiniGame1Controller>("MiniGame1Controller");
        // This single PortalHelper handles every Keluar and Main Lagi button in the scene.
        var portal = mg.gameObject.AddComponent<PortalHelper>();

        // Offline player.
        var p = B.Obj("Player");
        p.tag = "Player";
        p.AddComponent<CharacterController>();
        p.AddComponent<PlayerOfflineInput>();
        var move = p.AddComponent<PlayerOfflineCharacterController>();
        var look = p.AddComponent<PlayerOfflineCameraRotator>();
        var bob = p.AddComponent<OfflineHeadBob>();
        var cam = B.Obj("PlayerCamera", p.transform);
        // The camera is a child of the player, 1.6 units above its origin, and is tagged
        // MainCamera.
        cam.transform.localPosition = new Vector3(0, 1.6f, 0);
        cam.tag = "MainCamera";
        // The movement controller gets the Camera component, while the rotator and head bob get
        // the camera GameObject (cam).
        B.Set(move, "_playerCam", cam.AddComponent<Camera>());
        cam.AddComponent<AudioListener>();
        // Points the movement controller back at the scene's MiniGame1Controller.
        move.game1GameManager = mg;
        move.audicling = p.AddComponent<AudioSource>();
        // Movement rate 4, jump speed 5 and touch rotation sensitivity 100. The camera rotator
        // gets the same touch value, 100, a few lines below.
        B.Set(move, "_moveRate", 4f);
        B.Set(move, "_jumpSpeed", 5f);
        B.Set(move, "RotationSensitivityTouch", 100f);
        look.sensitifity = 1f;
        B.Set(look, "cameras", cam);
        B.Set(look, "RotationSensitivityTouch", 100f);
        B.Set(bob, "Targetcamera", cam);

        // GameManager: mobile controls, PC tips, H menu.
        var gm = B.Add<MiniGame1GameManager>("GameManager", canvas);
        gm._currentPlayer = p;
        gm.MobileControlUI = B.Obj("MobileControlUI", canvas, false);
        var mobile = gm.MobileControlUI.transform;
        gm.buttonHelper = gm.MobileControlUI.AddComponent<MobileButtonHelper>();
        gm.joystick = B.Add<VariableJoystick>("Joystick", mobile);
        B.Add<UltimateTouchpad>("Touchpad", mobile);
        B.Text("BtnJump", mobile, "Lompat");
        B.Text("BtnSprint", mobile, "Lari");
        // The next two statements dereference gm.WindowsControllTips and gm.MenuUI, which are not
        // assigned here, so they depend on this Fill having run.
        B.Fill(gm, canvas);
        B.Text("Tips", gm.WindowsControllTips.transform, "WASD jalan | Shift lari | Space lompat | H menu");
        // Keluar goes back to Globalmain through the controller's PortalHelper.
        B.Button("BtnKeluar", gm.MenuUI.transform, () => portal.TPTargetScene("Globalmain"), "Keluar");

        // Controller: HUD, starting and end panels, not-logged-in panel.
        mg.textcountdown = B.Text("textcountdown", canvas);
        // The score text starts at "0".
        mg.textScore = B.Text("textScore", canvas, "0");
        mg.starttingPanel = B.Obj("starttingPanel", canvas, false);
        mg.textStarttingCountdown = B.Text("textStarttingCountdown", mg.starttingPanel.transform, "Bersiap!");
        mg.notLoginPanel = B.Obj("notLoginPanel", canvas, false);
        B.Text("Info", mg.notLoginPanel.transform, "Kamu harus login untuk bermain!");
        B.Button("btnexit", mg.notLoginPanel.transform, () => portal.TPTargetScene("Globalmain"), "Keluar");
        mg.endPanel = B.Obj("endPanel", canvas, false);
        var end = mg.endPanel.transform;
        // Coba Lagi calls TrySetHiScore rather than reloading the scene.
        mg.btnretry = B.Button("btnretry", end, mg.TrySetHiScore, "Coba Lagi").gameObject;
        // Main Lagi loads "MiniGame1" by name, which Scenes.Build routes back to this same
        // builder, so the scene is rebuilt from scratch.
        mg.btnplayagain = B.Button("btnplayagain", end, () => portal.TPTargetScene("MiniGame1"), "Main Lagi").gameObject;
        mg.btnexit = B.Button("btnexit", end, () => portal.TPTargetScene("Globalmain"), "Keluar").gameObject;

        // Parent object for all coin roots, handed to the controller.
        mg.coinTransformChild = B.Obj("Coins").transform;
        for (int i = 0; i < 60; i++)
        {
            var root = B.Obj("CoinRoot", mg.coinTransformChild, false).transform;
            // Lays the 60 roots on a 10 by 6 grid with 4-unit spacing, using integer division for
            // the row. For example, i = 0 gives (-18, 1, 4), i = 9 gives (18, 1, 4), i = 10 gives
            // (-18, 1, 8) and i = 59 gives (18, 1, 24).
            root.position = new Vector3(i % 10 * 4 - 18, 1, i / 10 * 4 + 4);
            var models = B.Obj("Models", root).transform;
            foreach (var tag in new[] { "Coin", "Diamond" })
            {
                // The third argument is true only for the "Coin" model. Each model is also tagged
                // with its own name.
                var m = B.Obj(tag, models, tag == "Coin");
                m.tag = tag;
                // The sphere colliders are triggers, so the models register overlaps without
                // physically blocking the player.
                m.AddComponent<SphereCollider>().isTrigger = true;
            }
        }
        // This Fill runs after the end panel's buttons exist. The next line reads
        // mg.spinnerUploading, which it relies on.
        B.Fill(mg, end);
        B.Text("Label", mg.spinnerUploading.transform, "Mengunggah..");
    }
}

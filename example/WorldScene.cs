// The world scenes ("Globalmain", "Loby", "GoresStudio", "Dalam Gedung", and "RuangKelas" with the
// classroom's extras): the network manager with its transports and ServerInfoManager, the
// connection status UI, GameManager and the HUD, chat, ping and player count, LoadingApi,
// NotificationSystem, ImageDisplayer, and the player prefab that the NetworkManager spawns.
// The parts of each area are added by the partial methods below, each in its own file.
using FishNet.Managing;
using FishNet.Object;
using FishNet.Transporting.Bayou;
using FishNet.Transporting.Multipass;
using FishNet.Transporting.Tugboat;
using FishNet.Component.Animating;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>What the world builder made, for the area builders to link to.</summary>
public class World
{
    public string Scene;
    public Transform Canvas, MainUI, Prefabs;
    public GameManager Game;
    public GameObject Player;
    public NetworkManager Network;
    public ServerInfoManager ServerInfo;
    public UpdateConnectionStatus Status;
    public LoadingApi Loading;
    public NotificationSystem Notify;
    public ImageDisplayer Images;
    public GameObject Learning;
    public KelasManager Kelas;
}

public static partial class Scenes
{
    /// <summary>When true, the next world scene's ServerInfoManager has `debug` set, as in its inspector.</summary>
    public static bool DebugConnect;

    /// <summary>
    /// Builds one world scene in a fixed order: network manager, canvas and its panels,
    /// GameManager, network objects, the player prefab, and last the area builders. The area
    /// builders read the filled-in World to link their parts to everything made before them.
    /// </summary>
    static void World(string scene)
    {
        EventSystem();
        var w = new World { Scene = scene };
        w.Prefabs = B.Obj("Prefabs", null, false).transform;

        // Network manager: transports and the server picker.
        var net = B.Obj("NetworkManager");
        // The three transports and TransportAutoDetect sit on the same object as the
        // NetworkManager, next to the ServerInfoManager, which is handed the manager directly.
        w.Network = net.AddComponent<NetworkManager>();
        net.AddComponent<Tugboat>();
        net.AddComponent<Bayou>();
        net.AddComponent<Multipass>();
        net.AddComponent<TransportAutoDetect>();
        w.ServerInfo = net.AddComponent<ServerInfoManager>();
        w.ServerInfo.networkManager = w.Network;
        // DebugConnect is read once here, so it has to be set before the scene is built to take
        // effect for that scene.
        w.ServerInfo.debug = DebugConnect;

        // Canvas: HUD (shown once connected), connection status.
        w.Canvas = B.Obj("MainCanvas").transform;
        w.Canvas.gameObject.AddComponent<Canvas>();
        w.MainUI = B.Obj("MainUI", w.Canvas, false).transform;
        w.Status = B.Add<UpdateConnectionStatus>("ConnectionStatus", w.Canvas);
        // The status component is given the HUD root, the canvas, and the starting and disconnect
        // panels built below. Its Reconnect and GoToMainMenu methods back the two disconnect
        // buttons.
        w.Status.mainUI = w.MainUI.gameObject;
        w.Status.mainCanvas = w.Canvas.gameObject;
        w.Status.statusUI = B.Obj("StatusUI", w.Canvas, false);
        w.Status.startingUI = B.Obj("StartingUI", w.Status.statusUI.transform, false);
        B.Text("ConnectingText", w.Status.startingUI.transform, "Connecting..");
        w.Status.disconnectUI = B.Obj("DisconnectUI", w.Status.statusUI.transform, false);
        B.Text("DisconnectText", w.Status.disconnectUI.transform, "Disconnected From Server");
        B.Button("BtnReconnect", w.Status.disconnectUI.transform, w.Status.Reconnect, "Reconnect");
        B.Button("BtnMainMenu", w.Status.disconnectUI.transform, w.Status.GoToMainMenu, "Main Menu");
        // This link is made only after every status panel exists, so the server picker is handed a
        // fully wired status component.
        w.ServerInfo.updateConnectionStatus = w.Status;

        w.Loading = B.Add<LoadingApi>("LoadingApi", w.Canvas);
        w.Loading.panel = B.Obj("LoadingPanel", w.Loading.transform, false);
        B.Text("Text", w.Loading.panel.transform, "Loading..");
        w.Loading.popuppanel = B.Obj("InfoPopup", w.Loading.transform, false);
        w.Loading.tinfotext = B.Text("Info", w.Loading.popuppanel.transform);
        // The OK button only hides the popup through the captured World; it calls nothing on
        // LoadingApi.
        B.Button("BtnOK", w.Loading.popuppanel.transform, () => w.Loading.popuppanel.SetActive(false), "OK");

        w.Notify = B.Add<NotificationSystem>("NotificationSystem", w.Canvas);
        w.Notify.popupPanel = B.Obj("PopUpDialog", w.Notify.transform, false);
        w.Notify.tPopupTitle = B.Text("Title", w.Notify.popupPanel.transform);
        w.Notify.tPopupMessage = B.Text("Message", w.Notify.popupPanel.transform);
        B.Button("BtnOK", w.Notify.popupPanel.transform, w.Notify.ClosePopUp, "OK");
        w.Notify.confirmPanel = B.Obj("ConfirmDialog", w.Notify.transform, false);
        w.Notify.tConfirmTitle = B.Text("Title", w.Notify.confirmPanel.transform);
        w.Notify.tConfirmMessage = B.Text("Message", w.Notify.confirmPanel.transform);
        B.Button("BtnYes", w.Notify.confirmPanel.transform, w.Notify.ConfirmYes, "Ya");
        B.Button("BtnNo", w.Notify.confirmPanel.transform, w.Notify.ConfirmNo, "Tidak");

        // The image panel is a sibling of the displayer under the canvas, not its child, so its
        // close button hides the panel directly rather than going through the displayer.
        var imagePanel = B.Obj("ImagePanel", w.Canvas, false);
        w.Images = B.Add<ImageDisplayer>("ImageDisplayer", w.Canvas);
        // A Button on the displayer's own object calls RetyDownload when that object is clicked.
        w.Images.gameObject.AddComponent<Button>().onClick.AddListener(w.Images.RetyDownload);
        w.Images.myPanel = imagePanel;
        w.Images.myText = B.Text("Title", imagePanel.transform);
        w.Images.myimage = B.Add<RawImage>("Image", imagePanel.transform);
        B.Button("BtnClose", imagePanel.transform, () => imagePanel.SetActive(false), "X");
        w.Images.loadingTexture = B.Art("loading");
        w.Images.ErrorTexture = B.Art("error");

        // GameManager and what it holds.
        w.Game = B.Add<GameManager>("GameManager", w.Canvas);
        B.Fill(w.Game, w.MainUI);

        // Network objects of the scene: alive once connected.
        var chat = B.Obj("Chat", w.Canvas, false);
        // Chat and PlayerCounter each get a NetworkObject, which FishNet needs before their
        // network behaviours can run.
        chat.AddComponent<NetworkObject>();
        var chatSystem = chat.AddComponent<ChatSystem>();
        B.Fill(chatSystem);
        var message = B.Obj("ChatMessage", w.Prefabs);
        // The chat message template lives under Prefabs. Its ConversationManager's _msg points at
        // its own text, and ChatSystem gets the whole object as _chatPrefab.
        B.Set(message.AddComponent<ConversationManager>(), "_msg", message.AddComponent<TextMeshProUGUI>());
        B.Set(chatSystem, "_chatPrefab", message);

        var counter = B.Obj("PlayerCounter", w.Canvas, false);
        counter.AddComponent<NetworkObject>();
        B.Fill(counter.AddComponent<PlayerCounter>());
        B.Fill(B.Add<PingDisplays>("Ping", w.MainUI));

        // The player prefab must exist before the area builders run so they can link to w.Player.
        // Its NetworkObject becomes what the NetworkManager spawns.
        w.Player = Player(w);
        w.Network.PlayerPrefab = w.Player.GetComponent<NetworkObject>();

        // These are partial methods, and C# drops one that has no implementation together with its
        // call, so the scene still builds without that area.
        WorldObjects(w);
        Learning(w);
        QuizManage(w);
        Classroom(w);
        MinigameWorld(w);
    }

    /// <summary>The player prefab: an inactive template the NetworkManager spawns for this client.</summary>
    static GameObject Player(World w)
    {
        var p = B.Obj("Player", null, false);
        p.tag = "Player";
        p.AddComponent<NetworkObject>();
        p.AddComponent<CharacterController>();
        p.AddComponent<CapsuleCollider>();
        var input = p.AddComponent<PlayerInput>();
        var move = p.AddComponent<PlayerCharacterController>();
        var look = p.AddComponent<PlayerCameraRotator>();
        var ray = p.AddComponent<PlayerRaycast>();
        var stat = p.AddComponent<PlayerStat>();
        var avatar = p.AddComponent<PlayerAvatar>();
        var bob = p.AddComponent<HeadBob>();
        p.AddComponent<PlayerLoadPossitionHelper>();

        var camObj = B.Obj("PlayerCamera", p.transform);
        // Puts the camera at eye height, 1.6 above the player's root; HeadBob takes this local y
        // as the rest height it bobs around.
        camObj.transform.localPosition = new Vector3(0, 1.6f, 0);
        // The MainCamera tag makes this the camera that Camera.main returns.
        camObj.tag = "MainCamera";
        var cam = camObj.AddComponent<Camera>();
        camObj.AddComponent<AudioListener>();

        var male = B.Obj("Male", p.transform);
        var female = B.Obj("Female", p.transform, false);
        // Both arrays hold the male entry at index 0 and the female at index 1. The controller and
        // PlayerStat receive them in that order.
        var animators = new[] { male.AddComponent<Animator>(), female.AddComponent<Animator>() };
        var netAnimators = new[] { male.AddComponent<NetworkAnimator>(), female.AddComponent<NetworkAnimator>() };
        avatar.male = male.AddComponent<CharacterCustomization>();
        avatar.female = female.AddComponent<CharacterCustomization>();
        B.Set(avatar, "maleObj", male);
        B.Set(avatar, "femaleObj", female);

        var nameCanvas = B.Add<Canvas>("NameCanvas", p.transform);
        // Places the name canvas at 2.1, half a unit above the camera's 1.6.
        nameCanvas.transform.localPosition = new Vector3(0, 2.1f, 0);
        stat._textName = B.Text("Name", nameCanvas.transform);
        stat._canvas = nameCanvas;
        B.Set(stat, "_animator", netAnimators);

        B.Set(move, "_playerCam", cam);
        B.Set(move, "_animator", animators);
        B.Set(move, "_netAnimator", netAnimators);
        // Movement tuning: move rate 4 and jump speed 5. A touch rotation sensitivity of 100 is
        // set on both the controller and the rotator.
        B.Set(move, "_moveRate", 4f);
        B.Set(move, "_jumpSpeed", 5f);
        B.Set(move, "RotationSensitivityTouch", 100f);
        look.cameras = camObj;
        look.sensitifity = 1f;
        B.Set(look, "RotationSensitivityTouch", 100f);
        ray._FpsCamera = cam;
        // ~0 sets every bit, so the interaction ray tests all layers.
        ray.layerMask = ~0;
        // HeadBob moves this camera object, the same one the controller and the raycast use.
        B.Set(bob, "Camera", camObj);
        // KursiOut is a child of the player, so it moves with the player.
        input._kursiOutPos = B.Obj("KursiOut", p.transform).transform;
        return p;
    }

    static partial void WorldObjects(World w);
    static partial void Learning(World w);
    static partial void QuizManage(World w);
    static partial void Classroom(World w);
    static partial void MinigameWorld(World w);
}

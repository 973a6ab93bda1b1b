// The classroom: in every world scene the ClassRoomPanelManager (a teacher creates, refreshes and
// deletes a room; anyone joins one by code and password), opened from the room board in the world.
// In "RuangKelas" also the whiteboard (WhiteboardManager on a network object, alive once connected)
// with its material panel (P) and upload panel (O), the voice chat, and ReconnectClassroom.
using FishNet.Object;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds the room panel for every world scene; everything after the scene check runs only in
    /// "RuangKelas".
    /// </summary>
    static partial void Classroom(World w)
    {
        var c = B.Add<ClassRoomPanelManager>("ClassRoomPanelManager", w.Canvas);
        // The assignment inside the parentheses stores the panel in c.panelmain and yields it, so
        // its transform parents the controls below.
        var main = (c.panelmain = B.Obj("panelmain", c.transform, false)).transform;
        B.Button("BtnClose", main, c.closePanel, "X");
        c.loadingicon = B.Obj("loadingicon", main, false);
        c.panelCreate = B.Obj("panelCreate", main, false);
        c.panelJoin = B.Obj("panelJoin", main, false);
        // These two lambdas swap panelCreate and panelJoin, so at most one of them shows after a
        // click; both buttons start inactive.
        c.btnCreate = B.Button("btnCreate", main, () => { c.panelJoin.SetActive(false); c.panelCreate.SetActive(true); }, "Create Room", false).gameObject;
        c.btnJoin = B.Button("btnJoin", main, () => { c.panelCreate.SetActive(false); c.panelJoin.SetActive(true); }, "Join Room", false).gameObject;

        // The no-room and room-available panels both start inactive.
        c.panelcreatenoroom = B.Obj("panelcreatenoroom", c.panelCreate.transform, false);
        B.Text("Info", c.panelcreatenoroom.transform, "You have no room yet");
        c.btncreateRoom = B.Button("btncreateRoom", c.panelcreatenoroom.transform, c.CreateRoom, "Create").gameObject;
        var room = (c.panelcreateroomavailabe = B.Obj("panelcreateroomavailabe", c.panelCreate.transform, false)).transform;
        c.troomstatus = B.Text("troomstatus", room);
        c.troomcode = B.Text("troomcode", room);
        c.troompw = B.Text("troompw", room);
        B.Button("btnRefresh", room, c.RefreshMyRoomStatus, "Refresh");
        c.btnDeleteRoom = B.Button("btnDeleteRoom", room, c.DeleteMyRoom, "Delete Room", false).gameObject;

        var join = c.panelJoin.transform;
        c.tinputCode = B.Input("tinputCode", join);
        c.tinputPw = B.Input("tinputPw", join);
        c.btnjoinroom = B.Button("btnjoinroom", join, c.TryConnectClasRoom, "Join").gameObject;
        c.tjoinStatus = B.Text("tjoinStatus", join);
        // The join status text starts hidden.
        c.tjoinStatus.gameObject.SetActive(false);
        // B.Clickable adds a UIClickable3D with this tooltip, hooks openPanel to its _OnInteract
        // event and adds a BoxCollider, so the board under AreaRuangKelas can be hit and used.
        B.Clickable(B.Obj("PapanRuangKelas", B.Obj("AreaRuangKelas").transform), "Ruang Kelas Virtual", c.openPanel);

        // Other world scenes stop here with only the room panel and its board.
        if (w.Scene != "RuangKelas") return;

        // The whiteboard: a scene network object, with the 3D board and the UI it drives.
        var board = B.Obj("Whiteboard", null, false);
        // The board is created inactive, with the NetworkObject added before the
        // WhiteboardManager.
        board.AddComponent<NetworkObject>();
        var wb = board.AddComponent<WhiteboardManager>();
        // papanRenderer holds the GameObject, not the MeshRenderer component.
        wb.papanRenderer = B.Add<MeshRenderer>("Papan", board.transform).gameObject;
        // B.Art gives a blank 8x8 texture carrying only this name.
        wb.downloadingTexture = B.Art("downloading");
        wb.noMateriTexture = B.Art("no_materi");
        wb.gameManager = w.Game;

        // The helper is stored on the whiteboard and linked back to it on the next line, so each
        // side can reach the other.
        var mp = wb.materiPanelHelper = B.Add<MateriPanelHelper>("MateriPanelHelper", w.Canvas);
        mp.whiteboardManager = wb;
        var mpp = (mp.panel = B.Obj("PanelMateri", mp.transform, false)).transform;
        wb.papanPanelImg = B.Add<RawImage>("papanPanelImg", mpp);
        // Prev and next start inactive and call the whiteboard's RpcPrev and RpcNext directly.
        mp.btnPrev = B.Button("btnPrev", mpp, wb.RpcPrev, "<", false).gameObject;
        mp.btnNext = B.Button("btnNext", mpp, wb.RpcNext, ">", false).gameObject;
        B.Button("BtnClose", mpp, mp.Close, "X");

        var up = wb.uploadMateriPanelHelper = B.Add<UploadMateriPanelHelper>("UploadMateriPanelHelper", w.Canvas);
        var upp = (up.panel = B.Obj("PanelUpload", up.transform, false)).transform;
        up.textroomId = B.Text("textroomId", upp);
        up.textroomPw = B.Text("textroomPw", upp);
        up.textCurentFile = B.Text("textCurentFile", upp);
        up.textCurentFileSelected = B.Text("textCurentFileSelected", upp);
        // File selection and upload are whiteboard methods; the upload button starts inactive.
        wb.btnSelect = B.Button("btnSelect", upp, wb.OpenFile, "Pilih PDF").gameObject;
        wb.txtfilepath = B.Text("txtfilepath", upp).gameObject;
        wb.btnUpload = B.Button("btnUpload", upp, wb.UploadToServer, "Upload", false).gameObject;
        wb.txtWaitingUpload = B.Text("txtWaitingUpload", upp).gameObject;
        wb.txtWaitingUpload.SetActive(false);
        B.Button("BtnClose", upp, up.Close, "X");

        // The voice manager is a separate root object, reached through w.ServerInfo.
        w.ServerInfo.agoraVoiceManager = B.Add<AgoraVoiceManager>("AgoraVoiceManager");
        w.Status.whiteboardManager = wb;
        // Parented to disconnectUI, so this button is visible only when that UI is active.
        B.Button("BtnReconnectClassroom", w.Status.disconnectUI.transform, w.Status.ReconnectClassroom, "Reconnect Classroom");
    }
}

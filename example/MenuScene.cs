// "Menu Utama" (build index 0): the AuthManager kept across scenes, the login / register / guest /
// logged-in panels of LoginRegisUI (panelLogin and panelRegis open inside panelInit), the full-name
// form, control choice, update and production checks, frame limit, resolution switch, the server's
// scene picker and the cursor.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds every object of the menu scene in one pass. Several click handlers below read fields
    /// of LoginRegisUI or GantiNamaLengkapManager that are assigned only further down. This works
    /// because lambdas read those fields when clicked, not when the button is made.
    /// </summary>
    static partial void Menu()
    {
        // Runs first so the scene has an EventSystem with a StandaloneInputModule; without one,
        // Unity UI buttons receive no pointer input.
        EventSystem();
        var auth = B.Add<AuthManager>("AuthManager");
        // LoadingAnim sits under the AuthManager object and carries only the "Loading.." text made
        // on the next line.
        auth.LoadingAnim = B.Obj("LoadingAnim", auth.transform, false);
        B.Text("Text", auth.LoadingAnim.transform, "Loading..");

        // One object hosts the frame limit, the server scene picker and the cursor swap, so all
        // three share its lifetime.
        var setting = B.Obj("GameSetting");
        setting.AddComponent<SetFpsLimit>();
        setting.AddComponent<ServerScenePicker>();
        var cursor = setting.AddComponent<Mouse_Change_Control>();
        cursor.cursor_normal = B.Art("cursor_normal");
        cursor.cursor_OnButton = B.Art("cursor_OnButton");

        var canvas = B.Obj("Canvas").transform;
        canvas.gameObject.AddComponent<Canvas>();
        var main = B.Obj("MainUI", canvas, false).transform;
        var menu = canvas.gameObject.AddComponent<MainMenuManager>();
        // The member name reaches MainMenuManager as a string, so the compiler does not check it.
        // Renaming that member needs the same change here and in the _input_Name call further
        // down.
        B.Set(menu, "MainUI", main.gameObject);
        // LoginRegisUI shares the canvas object with MainMenuManager. The guest panel's buttons
        // use both through the captured ui and menu variables.
        var ui = canvas.gameObject.AddComponent<LoginRegisUI>();

        // Panels, in the states LoginRegisUI.Start expects (it turns panelInit or panelAlreadyLogin on).
        ui.panelInit = B.Obj("panelInit", main, false);
        var init = ui.panelInit.transform;
        // ui.panelRegis and ui.panelLogin are still null at this point and are assigned a few
        // statements later. The lambda captures ui and reads the panels at click time. Each opener
        // also hides the other panel, so at most one of login and register is shown after a click.
        var openLogin = B.Button("BtnOpenLogin", init, () => { ui.panelRegis.SetActive(false); ui.panelLogin.SetActive(true); }, "Login").gameObject;
        var openRegis = B.Button("BtnOpenRegister", init, () => { ui.panelLogin.SetActive(false); ui.panelRegis.SetActive(true); }, "Register").gameObject;
        // Guest and Exit call LoginRegisUI methods directly, with no panel switching here.
        B.Button("BtnGuest", init, ui.LoginGuest, "Guest");
        B.Button("BtnExit", init, ui.ExitGame, "Exit");

        ui.panelLogin = B.Obj("panelLogin", init, false);
        var login = ui.panelLogin.transform;
        ui.tEmailLogin = B.Add<InputField>("tEmailLogin", login);
        ui.tPasswordLogin = B.Add<InputField>("tPasswordLogin", login);
        ui.tInfoLogin = B.Text("tInfoLogin", login);
        // The info text starts switched off.
        ui.tInfoLogin.gameObject.SetActive(false);
        B.Button("BtnLogin", login, ui.Login, "Login");
        // Closing hides only the login panel and leaves panelInit as it was.
        B.Button("BtnCloseLogin", login, () => ui.panelLogin.SetActive(false), "X");

        ui.panelRegis = B.Obj("panelRegis", init, false);
        // panelAlreadyLogin and panelGuest are children of MainUI, beside panelInit, not inside
        // it.
        ui.panelAlreadyLogin = B.Obj("panelAlreadyLogin", main, false);
        ui.panelGuest = B.Obj("panelGuest", main, false);
        var already = ui.panelAlreadyLogin.transform;
        ui.tUsername = B.Text("tUsername", already);
        // The next line dereferences ui.tInfoRegis, which this builder never assigns itself. That
        // line therefore depends on this Fill call on the register panel having run first.
        B.Fill(ui, ui.panelRegis.transform);
        ui.tInfoRegis.gameObject.SetActive(false);
        B.Button("BtnRegister", ui.panelRegis.transform, ui.Register, "Register");
        B.Button("BtnCloseRegis", ui.panelRegis.transform, () => ui.panelRegis.SetActive(false), "X");

        var gn = B.Add<GantiNamaLengkapManager>("GantiNamaLengkap", main);
        gn.changepanel = B.Obj("changepanel", gn.transform, false);
        gn.okepanel = B.Obj("okepanel", gn.transform, false);
        gn.okedesc = B.Text("okedesc", gn.okepanel.transform);
        // OK only hides okepanel; okedesc, made just above, is the text shown in that panel.
        B.Button("BtnOkNama", gn.okepanel.transform, () => gn.okepanel.SetActive(false), "OK");
        // As with the register panel, tInfoChangeFullname is read on the next line without being
        // assigned here, so this Fill must come before it.
        B.Fill(gn, gn.changepanel.transform);
        gn.tInfoChangeFullname.gameObject.SetActive(false);
        B.Button("BtnSimpanNama", gn.changepanel.transform, gn.ChangeFullname, "Simpan");
        B.Button("BtnCloseNama", gn.changepanel.transform, () => gn.changepanel.SetActive(false), "X");

        // The logged-in panel's buttons call MainMenuManager and LoginRegisUI methods. Ganti Nama
        // opens changepanel, which lives under MainUI rather than inside this panel.
        B.Button("BtnPlay", already, menu.LoadLoaderScene, "Play");
        B.Button("BtnSkip", already, menu.LoadMenuUtamaSKIPFIX, "Skip");
        B.Button("BtnAvatar", already, menu.LoadAvatarCust, "Avatar");
        B.Button("BtnGantiNama", already, () => gn.changepanel.SetActive(true), "Ganti Nama");
        B.Button("BtnLogout", already, ui.Logout, "Logout");
        // A second button named BtnExit, under a different parent from the one in panelInit; both
        // call ExitGame.
        B.Button("BtnExit", already, ui.ExitGame, "Exit");

        var guest = ui.panelGuest.transform;
        B.Set(menu, "_input_Name", B.Add<InputField>("_input_Name", guest));
        B.Button("BtnPlayGuest", guest, menu.LoadLoaderSceneGuest, "Play");
        // SetPlayerName runs before LoadAvatarCust, in that order, on each click.
        B.Button("BtnAvatarGuest", guest, () => { menu.SetPlayerName(); menu.LoadAvatarCust(); }, "Avatar");
        // Back swaps the guest panel for panelInit, the reverse of the guest path.
        B.Button("BtnBackGuest", guest, () => { ui.panelGuest.SetActive(false); ui.panelInit.SetActive(true); }, "Back");

        var controls = B.Add<SetController>("SetController", main);
        B.Button("BtnMouse", controls.transform, controls.SetMouse, "Mouse");
        B.Button("BtnTouch", controls.transform, controls.SetTouch, "Touch");

        // ResolutionChanger wires its own button in Start.
        B.Add<ResolutionChanger>("ResolutionChanger", main).switchResolutionButton = B.Button("BtnResolution", main, null, "Resolusi");

        var update = B.Add<UpdateChecker>("UpdateChecker", canvas);
        update.updatePopup = B.Obj("updatePopup", update.transform, false);
        update.updateMessage = B.Add<Text>("updateMessage", update.updatePopup.transform);
        update.updateMessage.text = "Versi baru tersedia, silakan update!";
        // The update button is given a null action here, and no listener is added to it anywhere
        // in this builder.
        update.updateButton = B.Button("updateButton", update.updatePopup.transform, null, "Update");
        B.Button("BtnCloseUpdate", update.updatePopup.transform, () => update.updatePopup.SetActive(false), "Nanti");

        // Only the Login and Register openers go into effectedObjects; Guest and Exit are left
        // out.
        B.Add<ProductionChecker>("ProductionChecker", canvas).effectedObjects = new List<GameObject> { openLogin, openRegis };
    }
}

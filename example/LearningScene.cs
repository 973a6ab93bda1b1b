// The world's learning system: "KelasSystem" (KelasManager, QuisManager, CopyMapelManager,
// BatchAddMuridHelper, UploadMateriPdfHelper, PDFMateriDisplayer), its panels, the card prefabs the
// scripts fill by child index, and the world objects that open them.
using Michsky.UI.ModernUIPack;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Panels default to inactive; Btn labels a button with its own name; Off and On give actions
    /// that hide or show an object, and actions joined with + run left to right.
    /// </summary>
    static GameObject Pnl(string n, Transform p, bool on = false) => B.Obj(n, p, on);
    static Button Btn(string n, Transform p, UnityAction a) => B.Button(n, p, a, n);
    static UnityAction Off(GameObject g) => () => g.SetActive(false);
    static UnityAction On(GameObject g) => () => g.SetActive(true);

    /// <summary>A add/edit form as ShowAddMateri/ShowAddModul read it: child 1 the window, its children 1 title, 3 and 5 inputs, 6 add, 7 save.</summary>
    static GameObject Form(string n, Transform p, out TMP_InputField name, out TMP_InputField desc, UnityAction add, UnityAction save)
    {
        // Child order matters: Bg is 0, Window is 1; in the window BtnTutupForm 0, Judul 1,
        // LabelNama 2, InputNama 3, LabelDeskripsi 4, InputDeskripsi 5, BtnTambahData 6,
        // BtnSimpanData 7.
        var f = Pnl(n, p);
        B.Obj("Bg", f.transform);
        var win = B.Obj("Window", f.transform).transform;
        Btn("BtnTutupForm", win, Off(f));
        B.Text("Judul", win);
        B.Text("LabelNama", win, "Nama");
        name = B.Input("InputNama", win);
        B.Text("LabelDeskripsi", win, "Deskripsi");
        desc = B.Input("InputDeskripsi", win);
        // The data action runs first, then the form closes.
        Btn("BtnTambahData", win, add + Off(f));
        Btn("BtnSimpanData", win, save + Off(f));
        return f;
    }

    /// <summary>
    /// Builds the learning system for a world: one object with all its scripts, the panels, the
    /// card prefabs and the clickable world objects, then fills any UI field still unlinked.
    /// </summary>
    static partial void Learning(World w)
    {
        // All six scripts share the one KelasSystem object.
        var sys = B.Obj("KelasSystem");
        var k = sys.AddComponent<KelasManager>();
        var q = sys.AddComponent<QuisManager>();
        var copy = sys.AddComponent<CopyMapelManager>();
        var batch = sys.AddComponent<BatchAddMuridHelper>();
        sys.AddComponent<UploadMateriPdfHelper>();
        var pdf = sys.AddComponent<PDFMateriDisplayer>();
        pdf.kelasManager = k;
        // The world keeps the system object and the KelasManager for use elsewhere.
        w.Learning = sys;
        w.Kelas = k;
        var ui = B.Obj("KelasUI", w.Canvas).transform;

        // Join / create a class.
        k.joinPanel = Pnl("PanelJoinKelas", ui);
        var jp = k.joinPanel.transform;
        k.dropdownkelas = B.Add<TMP_Dropdown>("PilihKelas", jp);
        // The listener drops the new index and just calls OnSwitchDropdown.
        k.dropdownkelas.onValueChanged.AddListener(_ => k.OnSwitchDropdown());
        k.btnJoin = Btn("BtnJoin", jp, k.JumpToKelas);
        k.createkelaspanel = Pnl("PanelBuatKelas", jp);
        // btnCreateKelas stores the GameObject while btnJoin keeps the Button.
        k.btnCreateKelas = Btn("BtnBuatKelas", jp, On(k.createkelaspanel)).gameObject;
        // Closing hides the panel, then hands control back through GameManager._instace, which
        // must be set by the time of the click.
        Btn("BtnTutupJoin", jp, Off(k.joinPanel) + (() => GameManager._instace.EnableControll()));
        k.inputcreateNewkelasName = B.Input("InputNamaKelas", k.createkelaspanel.transform);
        Btn("BtnSimpanKelas", k.createkelaspanel.transform, k.CreateNewKelas);
        Btn("BtnBatalKelas", k.createkelaspanel.transform, Off(k.createkelaspanel));
        k.restrictedpanel = Pnl("PanelRestricted", jp);
        B.Text("Info", k.restrictedpanel.transform, "Silakan login untuk masuk kelas");
        k.tclassName = B.Text("NamaKelas", ui);

        // The teacher's class: detail, subject, module, students.
        k.manageKelasPanel = Pnl("PanelManageKelas", ui);
        var mk = k.manageKelasPanel.transform;
        // Within the manage panel only the detail panel starts active, though the manage panel
        // itself starts hidden.
        k.panelManageKelas = Pnl("PanelDetailKelas", mk, true);
        k.panelManageMateri = Pnl("PanelMapel", mk);
        k.panelManageModul = Pnl("PanelModul", mk);
        var murid = Pnl("PanelMurid", mk);
        var dk = k.panelManageKelas.transform;
        k.tnamakelasDetail = B.Text("NamaKelas", dk);
        k.tjumlahmurid = B.Text("JumlahMurid", dk);
        k.cardmateriroot = B.Obj("ListMapel", dk);
        Btn("BtnTambahMapel", dk, k.ShowAddMateri);
        // Shows the student panel first, then loads the students.
        Btn("BtnKelolaMurid", dk, On(murid) + k.GetManageMurid);
        Btn("BtnProgresKelas", dk, k.GetKelasProgress);
        Btn("BtnTutupKelas", dk, Off(k.manageKelasPanel) + (() => GameManager._instace.EnableControll()));

        var dm = k.panelManageMateri.transform;
        k.tnamamateri = B.Text("NamaMapel", dm);
        k.tminimumModulinmateri = B.Text("MinimumModul", dm);
        k.cardmodulroot = B.Obj("ListModul", dm);
        Btn("BtnEditMapel", dm, k.ShowEditMateri);
        k.btnPublishmateri = Btn("BtnPublikasi", dm, k.PublishMateriKelas).gameObject;
        Btn("BtnHapusMapel", dm, k.RemoveMateriKelas);
        // Duplicating opens the CopyMapelManager panel built below.
        k.btnCopyMateri = Btn("BtnDuplikasi", dm, copy.OpenPanel).gameObject;
        Btn("BtnTambahModul", dm, k.ShowAddModul);
        Btn("BtnKembaliMapel", dm, k.BackBtnOnMapel);

        var dmo = k.panelManageModul.transform;
        k.tnamamodul = B.Text("NamaModul", dmo);
        k.tdeskripsimodul = B.Text("DeskripsiModul", dmo);
        Btn("BtnEditModul", dmo, k.ShowEditModul);
        k.buttonUploadPdf = Btn("BtnUploadPdf", dmo, k.UploadMateriModul).gameObject;
        k.buttonEditYoutubeUrl = Btn("BtnLinkYoutube", dmo, k.ShowEditLinkYTPanel).gameObject;
        var pdfPanel = Pnl("PanelPDF", ui);
        k.btnShowPdf = B.Obj("BtnLihatPdf", dmo);
        // This object has no Button, so press reaches it through CardIDHelper; its string event
        // shows the PDF panel and then loads that PDF.
        k.btnShowPdf.AddComponent<CardIDHelper>().OnClicked3.AddListener(s => { pdfPanel.SetActive(true); pdf.LoadPDF(s); });
        // OpenURL objects get a separate Button whose click calls Openurl.
        var yt = B.Add<OpenURL>("BtnLihatVideo", dmo);
        yt.gameObject.AddComponent<Button>().onClick.AddListener(yt.Openurl);
        k.btnShowYT = yt.gameObject;
        k.btnAddQuis = Btn("BtnBuatQuis", dmo, k.CreateNewQuis).gameObject;
        k.btnmanageQuis = B.Obj("BtnKelolaQuis", dmo);
        // The manage-quiz CardIDHelper gets no listener here.
        k.btnmanageQuis.AddComponent<CardIDHelper>();
        Btn("BtnKembaliModul", dmo, k.BackBtnOnModul);

        k.panelAddEditMateri = Form("PanelFormMapel", mk, out k.inputfieldmateriname, out k.inputfielddeskripsimateri, k.AddMateri, k.EditMateri);
        // The extra label and input go into the form's window after index 7, so the indexed
        // children keep their places.
        B.Text("LabelJumlahModul", k.panelAddEditMateri.transform.GetChild(1), "Minimum Modul");
        k.inputfieldJumlahmodul = B.Input("InputJumlahModul", k.panelAddEditMateri.transform.GetChild(1));
        k.panelAddEditModul = Form("PanelFormModul", mk, out k.inputfieldModulname, out k.inputfielddeskripsiModul, k.DoAddModul, k.DoEditModul);
        k.panelLinkYoutube = Pnl("PanelLinkYoutube", mk);
        k.inputfieldlinkYT = B.Input("InputLinkYT", k.panelLinkYoutube.transform);
        // Saves the link, then closes its panel.
        Btn("BtnSimpanLink", k.panelLinkYoutube.transform, k.DoEditLinkYoutubeModul + Off(k.panelLinkYoutube));

        k.tManagejumlahmurid = B.Text("JumlahMurid", murid.transform);
        k.cardmuridoot = B.Obj("ListMurid", murid.transform);
        k.tinputUSername = B.Input("InputUsername", murid.transform);
        Btn("BtnTambahMurid", murid.transform, k.AddMuridKelas);
        Btn("BtnBatchAdd", murid.transform, batch.BatchAdd);
        // Closing the student panel hides it and reloads the class detail.
        Btn("BtnTutupMurid", murid.transform, Off(murid) + k.GetKelasDetail);

        copy.panel = Pnl("PanelDuplikasi", mk);
        copy.dropdownkelas = B.Add<TMP_Dropdown>("KelasTujuan", copy.panel.transform);
        copy.buttonDupe = Btn("BtnDuplikasiKe", copy.panel.transform, copy.Duplikasi);
        Btn("BtnTutupDuplikasi", copy.panel.transform, Off(copy.panel));

        // The student's subject list, module list, module detail, review list.
        k.listmateriPanel = Pnl("PanelListMapel", ui);
        var lm = k.listmateriPanel.transform;
        k.rootlistmateri = B.Obj("ListMapelMurid", lm);
        // The certificate button starts inactive.
        var sert = B.Add<OpenURL>("BtnSertifikat", lm, false);
        sert.gameObject.AddComponent<Button>().onClick.AddListener(sert.Openurl);
        k.btnDownloadSertif = sert.gameObject;
        Btn("BtnTutupListMapel", lm, Off(k.listmateriPanel) + (() => GameManager._instace.EnableControll()));

        k.listmodulPanel = Pnl("PanelListModul", ui);
        var lmo = k.listmodulPanel.transform;
        B.Text("NamaMapel", B.Obj("Header", lmo).transform);
        k.rootListmodul = B.Obj("ListModulMurid", lmo);
        k.progressbarComplete = B.Add<Slider>("Progres", lmo);
        // The progress slider runs from 0 to 100.
        k.progressbarComplete.maxValue = 100;
        k.tprogressComplete = B.Text("TeksProgres", lmo);
        // The certificate card starts hidden, its button inside it.
        k.cardDownloadsertif = Pnl("CardSertifikat", lmo);
        var sert2 = B.Add<OpenURL>("BtnSertifikatMapel", k.cardDownloadsertif.transform);
        sert2.gameObject.AddComponent<Button>().onClick.AddListener(sert2.Openurl);
        k.ButtonDownloadSertif = sert2.gameObject;
        Btn("BtnKembaliListModul", lmo, Off(k.listmodulPanel));

        k.detailmodulpanel = Pnl("PanelDetailModul", ui);
        var dd = k.detailmodulpanel.transform;
        k.tnamaModul = B.Text("NamaModul", dd);
        k.tdeskripsiModul = B.Text("DeskripsiModul", dd);
        k.buttonpanelmodul = B.Obj("Tombol", dd);
        var bp = k.buttonpanelmodul.transform;
        Btn("BtnTutupDetail", bp, Off(k.detailmodulpanel));
        // Same PDF listener as BtnLihatPdf; the PDF, video and quiz buttons all start inactive.
        B.Obj("BtnPdf", bp, false).AddComponent<CardIDHelper>().OnClicked3.AddListener(s => { pdfPanel.SetActive(true); pdf.LoadPDF(s); });
        var video = B.Add<OpenURLWithAttemp>("BtnVideo", bp, false);
        video.gameObject.AddComponent<Button>().onClick.AddListener(video.Openurl);
        // The quiz button passes its string to AttempQuis.
        B.Obj("BtnQuis", bp, false).AddComponent<CardIDHelper>().OnClicked3.AddListener(k.AttempQuis);
        // The review button is created and then hidden.
        Btn("BtnReview", bp, k.OpenReviewPanel).gameObject.SetActive(false);

        k.reviewPanel = Pnl("PanelReview", ui);
        k.rootlistReviewQuis = B.Obj("ListReview", k.reviewPanel.transform);
        Btn("BtnTutupReview", k.reviewPanel.transform, Off(k.reviewPanel));

        // PDF viewer.
        pdf.materiPanel = B.Add<RawImage>("HalamanPDF", pdfPanel.transform);
        Btn("BtnPrev", pdfPanel.transform, pdf.Prev);
        Btn("BtnNext", pdfPanel.transform, pdf.Next);
        Btn("BtnTutupPDF", pdfPanel.transform, Off(pdfPanel));
        pdf.downloadingTexture = B.Art("downloading");
        pdf.nomateritexture = B.Art("nomateri");

        // Quiz.
        q.quispanel = Pnl("PanelQuis", ui);
        var qp = q.quispanel.transform;
        q.tjudulquis = B.Text("JudulQuis", qp);
        q.tdurasiquis = B.Text("Durasi", qp);
        q.rootListsoal = B.Obj("ListSoal", qp);
        // The question list stacks cards vertically.
        q.rootListsoal.AddComponent<VerticalLayoutGroup>();
        q.btnselesai = Btn("BtnSelesai", qp, q.SendJawaban).gameObject;
        q.btnkembali = Btn("BtnKembaliQuis", qp, Off(q.quispanel)).gameObject;
        q.donepanel = Pnl("PanelHasil", ui);
        q.skor = B.Text("Skor", q.donepanel.transform);
        q.minimumskor = B.Text("MinimumSkor", q.donepanel.transform);
        q.messagetext = B.Text("Pesan", q.donepanel.transform);
        // Closing the result panel hides it and refreshes the module list.
        Btn("BtnTutupHasil", q.donepanel.transform, Off(q.donepanel) + k.RefreshListModul);
        // Green and red mark right and wrong answers.
        q.benarColor = Color.green;
        q.salahColor = Color.red;

        // Card prefabs.
        var p = w.Prefabs;
        // Children: Judul 0 (with Nama 0/0), Ikon 1, Published 2, Terkunci 3, the last two hidden.
        var cm = B.Obj("CardMapel", p);            // teacher: 0/0 name, 2 published, 3 locked
        B.Text("Nama", B.Obj("Judul", cm.transform).transform);
        B.Obj("Ikon", cm.transform);
        B.Text("Published", cm.transform, "Published").gameObject.SetActive(false);
        B.Text("Terkunci", cm.transform, "Terkunci").gameObject.SetActive(false);
        // Onlicked gives an int; the card swaps from detail to subject panel before opening that
        // subject.
        cm.AddComponent<CardIDHelper>().Onlicked.AddListener(i =>
        {
            k.panelManageKelas.SetActive(false);
            k.panelManageMateri.SetActive(true);
            k.OpenManageMateri(i);
        });
        k.cardmateriprefab = cm;

        // Children: Nama 0, Tombol 1 with BtnBukaModul 1/0 and BtnHapusModul 1/1.
        var cmo = B.Obj("CardModul", p);           // 0 name, 1/0 open, 1/1 remove
        B.Text("Nama", cmo.transform);
        var t = B.Obj("Tombol", cmo.transform).transform;
        // Swaps subject panel for module panel, then opens the module by its int.
        B.Obj("BtnBukaModul", t).AddComponent<CardIDHelper>().Onlicked.AddListener(i =>
        {
            k.panelManageMateri.SetActive(false);
            k.panelManageModul.SetActive(true);
            k.OpenManageModul(i);
        });
        B.Obj("BtnHapusModul", t).AddComponent<CardIDHelper>().OnClicked3.AddListener(k.RemoveModulKelas);
        k.cardmodulprefab = cmo;

        // Children: Username 0, Tombol 1 with BtnHapusMurid 1/0.
        var cmu = B.Obj("CardMurid", p);           // 0 username, 1/0 remove
        B.Text("Username", cmu.transform);
        B.Obj("BtnHapusMurid", B.Obj("Tombol", cmu.transform).transform).AddComponent<CardIDHelper>().OnClicked3.AddListener(k.RemoveMurid);
        k.cardmuridprefab = cmu;

        // Children: Judul 0, Info 1, Ikon 2, Selesai 3 (hidden), Progres 4.
        var cs = B.Obj("CardMapelMurid", p);       // 0/0 name, 1/0 teacher, 3 complete, 4 progress
        B.Text("Nama", B.Obj("Judul", cs.transform).transform);
        B.Text("Guru", B.Obj("Info", cs.transform).transform);
        B.Obj("Ikon", cs.transform);
        B.Text("Selesai", cs.transform, "Selesai").gameObject.SetActive(false);
        B.Add<ProgressBar>("Progres", cs.transform);
        // Onlicked2 opens the module list for this subject.
        cs.AddComponent<CardIDHelper>().Onlicked2.AddListener(k.OpenListModul);
        k.cardprefablistmateri = cs;

        // Children: Nama 0, Tombol 1 with BtnDetailModul 1/0 and Selesai 1/1 (hidden).
        var cl = B.Obj("CardModulMurid", p);       // 0 name, 1/0 open, 1/1 complete
        B.Text("Nama", cl.transform);
        var tl = B.Obj("Tombol", cl.transform).transform;
        B.Obj("BtnDetailModul", tl).AddComponent<CardIDHelper>().Onlicked.AddListener(k.OpenDetailModul);
        B.Text("Selesai", tl, "Selesai").gameObject.SetActive(false);
        k.cardprefablistmodul = cl;

        // Children: LabelTanggal 0, Tanggal 1, LabelSkor 2, Skor 3, BtnLihatReview 4.
        var cr = B.Obj("CardReview", p);           // 1 date, 3 score, 4 open
        B.Text("LabelTanggal", cr.transform, "Tanggal");
        B.Text("Tanggal", cr.transform);
        B.Text("LabelSkor", cr.transform, "Skor");
        B.Text("Skor", cr.transform);
        B.Obj("BtnLihatReview", cr.transform).AddComponent<CardIDHelper>().Onlicked.AddListener(q.ReviewQuis);
        k.cardprefablistreviewQuis = cr;

        // Quiz card: 0 the question (ToggleGroup, the options under it), 1 the question image; an Image for review colours.
        var cq = B.Obj("CardSoal", p);
        // The card's Image starts disabled.
        cq.AddComponent<Image>().enabled = false;
        var h = cq.AddComponent<SoalOptionHelper>();
        var soal = B.Text("Soal", cq.transform);
        // One ToggleGroup on Soal holds all ten option toggles, text and image, so only one choice
        // is on at a time.
        var g = soal.gameObject.AddComponent<ToggleGroup>();
        var img = B.Add<RawImage>("GambarSoal", cq.transform);
        var qi = img.gameObject.AddComponent<QuisImageManager>();
        img.gameObject.AddComponent<LayoutElement>();
        qi.loadingTexture = B.Art("loading");
        qi.ErrorTexture = B.Art("error");
        // Per letter Soal gets TeksX (its Toggle inside) and then GambarX, so its children run
        // TeksA, GambarA, TeksB, and so on; all start hidden.
        foreach (var c in "ABCDE")
        {
            var text = B.Text("Teks" + c, soal.transform);
            text.gameObject.SetActive(false);
            var tt = B.Add<Toggle>("Opsi" + c, text.transform);
            var gp = B.Obj("Gambar" + c, soal.transform, false);
            var oi = B.Add<QuisOptionImageManager>("ImageOpsi" + c, gp.transform);
            oi.gameObject.AddComponent<RawImage>();
            // Option images reuse the question image's loading and error textures.
            oi.loadingTexture = qi.loadingTexture;
            oi.ErrorTexture = qi.ErrorTexture;
            var tg = B.Add<Toggle>("OpsiGambar" + c, gp.transform);
            tt.group = tg.group = g;
            B.Set(h, "opsiText" + c, tt);
            B.Set(h, "opsiGambar" + c, tg);
            // opsiSelected points at the same toggle as the text option.
            B.Set(h, "opsiSelected" + c, tt);
        }
        q.cardprefabsoal = cq;

        // The world: the class board opens the join panel; in the class room, the teacher's desk
        // opens the class management, the subject board the student's subject list, the door leads back.
        var area = B.Obj("AreaKelas").transform;
        B.Clickable(B.Obj("PapanKelas", area), "Masuk Kelas", k.OpenJoinPanel);
        var room = B.Obj("RuangBelajar", area).transform;
        // The class room sits 60 units along x inside AreaKelas.
        room.position = new Vector3(60, 0, 0);
        // PositionRk marks the entry point in the room.
        k.PositionRk = B.Obj("PosisiMasuk", room);
        // The desk shows the manage panel, then loads the class detail.
        B.Clickable(B.Obj("MejaGuru", room), "Kelola Kelas", On(k.manageKelasPanel) + k.GetKelasDetail);
        B.Clickable(B.Obj("PapanMateri", room), "Daftar Mapel", k.OpenListMateriDumy);
        B.Clickable(B.Obj("PintuKeluar", room), "Keluar Kelas", k.TPBack);
        // Runs last, so only fields of KelasManager not linked above get new children of ui named
        // after them; with no names passed, GameObject fields start inactive.
        B.Fill(k, ui);
    }
}

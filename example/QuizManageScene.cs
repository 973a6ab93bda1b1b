// Quiz management: ManageQuisManager with its import/export and image upload helpers
// on the learning-system object, its panel (minimum score and duration, question cards, export and
// import, the edit view of one question with three image buttons per option), and KelasManager's
// btnmanageQuis opening it with the module and quiz ids.
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Opsi = ButtonOpsiImageQuizManageHelper.TypeButon;

public static partial class Scenes
{
    /// <summary>
    /// Adds quiz management to a world. Three things are built in turn: the settings panel, a
    /// question-card prefab and an edit view. The edit view has five answer rows, each with three
    /// image buttons.
    /// </summary>
    static partial void QuizManage(World w)
    {
        // Without a learning-system object nothing is built, and KelasManager's button is left
        // unlinked too.
        if (w.Learning == null) return;
        // The manager and its three helpers all sit on the same learning-system object.
        var m = w.Learning.AddComponent<ManageQuisManager>();
        var io = w.Learning.AddComponent<ImportExportSoalQuisHelper>();
        w.Learning.AddComponent<UploadGambarSoalQuisHelper>();
        w.Learning.AddComponent<UploadGambarOpsiQuisHelper>();

        var panel = B.Obj("ManageQuisPanel", w.Canvas, false).transform;
        m.panelManageQuis = panel.gameObject;
        B.Text("Title", panel, "Kelola Quis");
        B.Text("LabelSkorMinimum", panel, "Skor Minimum");
        // Minimum score accepts 0 and up; the duration field below accepts 1 and up.
        m.tskorminimum = NumberInput("InputSkorMinimum", panel, 0);
        B.Text("LabelDurasi", panel, "Durasi (menit)");
        m.tdurasi = NumberInput("InputDurasi", panel, 1);
        // The button is made with a null action. Its click goes to BtnSimpanTest.TestSimpan, while
        // SimpanSettingQuis is attached to OnOke rather than to the click.
        var simpan = B.Button("BtnSimpanSetting", panel, null, "Simpan Pengaturan").gameObject.AddComponent<BtnSimpanTest>();
        simpan.what = "pengaturan quis";
        simpan.OnOke.AddListener(m.SimpanSettingQuis);
        simpan.GetComponent<Button>().onClick.AddListener(simpan.TestSimpan);
        B.Button("BtnTambahSoal", panel, m.ShowAddSoal, "Tambah Soal");
        // Export and import go through ImportExportSoalQuisHelper, not through ManageQuisManager.
        B.Button("BtnExportSoal", panel, io.OpenExportSoalJawaban, "Export Soal");
        B.Button("BtnImportSoal", panel, io.OpenImportSoalJawaban, "Import Soal");
        // Tutup hides the panel directly without calling the manager.
        B.Button("BtnTutupQuis", panel, () => panel.gameObject.SetActive(false), "Tutup");
        m.rootcardsoal = B.Obj("ListSoal", panel);

        // A question card: its text, then edit and delete carrying the question's index.
        var card = B.Obj("CardSoalQuis", w.Prefabs);
        B.Text("Soal", card.transform);
        CardButton("BtnEditSoal", card.transform, m.ShowEditSoal, "Edit");
        CardButton("BtnHapusSoal", card.transform, m.ShowDeleteSoal, "Hapus");
        m.cardsoalprefab = card;

        var edit = B.Obj("EditSoalPanel", panel, false).transform;
        m.panelEditSoal = edit.gameObject;
        m.tjudulEditSoal = B.Text("Title", edit);
        m.tsoal = B.Input("InputSoal", edit);
        m.btnUploadGambarSoal = B.Button("BtnUploadGambarSoal", edit, m.UploadGambarSoal, "Upload Gambar Soal").gameObject;
        var fields = new TMP_InputField[5];
        for (int i = 0; i < 5; i++)
        {
            // Each index gives a lowercase option key and an uppercase label. For example, i = 2
            // gives opsi "c" and up "C", hence OpsiC, JawabanC, BtnGambarC, BtnHapusGambarC and
            // BtnLihatGambarC.
            string opsi = "abcde"[i].ToString(), up = opsi.ToUpper();
            var row = B.Obj("Opsi" + up, edit).transform;
            B.Text("Huruf", row, up + ".");
            // Fields are collected in order a to e and then assigned to tjawaban1 to tjawaban5, so
            // tjawaban1 is option A.
            fields[i] = B.Input("Jawaban" + up, row);
            // The lambda picks which method of the newly made helper the button calls. This loop
            // adds 15 helpers to buttonOpsiGambar, three per option.
            OpsiButton(m, "BtnGambar" + up, row, opsi, Opsi.ADDEDIT, "Tambah Gambar", h => h.AddEditGambar);
            OpsiButton(m, "BtnHapusGambar" + up, row, opsi, Opsi.DELETE, "Hapus Gambar", h => h.DeleteGambar);
            OpsiButton(m, "BtnLihatGambar" + up, row, opsi, Opsi.LIHAT, "Lihat Gambar", h => h.LihatGambar);
        }
        (m.tjawaban1, m.tjawaban2, m.tjawaban3, m.tjawaban4, m.tjawaban5) = (fields[0], fields[1], fields[2], fields[3], fields[4]);
        B.Text("LabelJawabanBenar", edit, "Jawaban Benar");
        m.djawabanbenar = B.Add<TMP_Dropdown>("JawabanBenar", edit);
        // Options are appended A to E, the same order as the answer fields, so dropdown index 0
        // stands for A.
        foreach (var huruf in new[] { "A", "B", "C", "D", "E" }) m.djawabanbenar.options.Add(new TMP_Dropdown.OptionData(huruf));
        B.Button("BtnSimpanSoal", edit, m.SimpanSoal, "Simpan Soal");
        B.Button("BtnTutupEditSoal", edit, m.CloseEditSoal, "Tutup");

        // The link goes through Onlicked2 of the CardIDHelper already on KelasManager's button, so
        // that button must already carry one.
        w.Kelas.btnmanageQuis.GetComponent<CardIDHelper>().Onlicked2.AddListener(m.OpenManageQuis);
    }

    /// <summary>
    /// Makes a TMP input whose every value change is passed to an InputFieldMinimumINT holding the
    /// given minimum.
    /// </summary>
    static TMP_InputField NumberInput(string name, Transform parent, int minimum)
    {
        var input = B.Input(name, parent);
        var min = input.gameObject.AddComponent<InputFieldMinimumINT>();
        min.minimumValue = minimum;
        input.onValueChanged.AddListener(min.OnChange);
        return input;
    }

    /// <summary>
    /// The button's own click calls CardIDHelper.Onclick, and the int-taking handler is attached to
    /// Onlicked. The int therefore comes from CardIDHelper, not from the button.
    /// </summary>
    static void CardButton(string name, Transform card, UnityAction<int> onClick, string label)
    {
        var b = B.Button(name, card, null, label);
        var id = b.gameObject.AddComponent<CardIDHelper>();
        id.Onlicked.AddListener(onClick);
        b.onClick.AddListener(id.Onclick);
    }

    /// <summary>One of an option's image buttons, hidden until ButtonOpsiImageQuizManageHelper.Init shows it.</summary>
    static void OpsiButton(ManageQuisManager m, string name, Transform row, string opsi, Opsi type, string label,
        System.Func<ButtonOpsiImageQuizManageHelper, UnityAction> onClick)
    {
        var b = B.Button(name, row, null, label, false);
        // The helper is created before onClick(h) runs, so the listener binds to this button's own
        // helper. That helper gets the option key, the button type and the manager.
        var h = b.gameObject.AddComponent<ButtonOpsiImageQuizManageHelper>();
        h.opsi = opsi;
        h.typeButon = type;
        h.manageQuis = m;
        b.onClick.AddListener(onClick(h));
        // The manager keeps every option image helper in buttonOpsiGambar, in creation order.
        m.buttonOpsiGambar.Add(h);
    }
}

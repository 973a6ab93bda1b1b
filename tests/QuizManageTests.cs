// Quiz management as the seeded teacher (jobs T8-T10): questions added, edited and deleted, the
// minimum score and duration (seen by the student's next attempt), question and option images,
// export to a file and import into another quiz; then the rules those rest on.
using System;
using System.IO;
using Xunit;

/// <summary>
/// Runs quiz management as the seeded teacher through typed commands. A second session, on the same
/// server, checks what a student sees.
/// </summary>
public class QuizManageTests
{
    /// <summary>
    /// The seeded teacher into the world, class "Informatika A", subject "Algoritma", its module
    /// `modul` (creating its quiz first when asked), then the module's quiz management.
    /// </summary>
    static Session Teacher(int modul = 1, bool buatQuis = false)
    {
        // Opens a session for the seeded teacher, enters the world, walks into the class, opens
        // the teacher's desk and the subject card, and then the quiz of the given module.
        var s = new Session();
        s.Login("dosen@campus.example", "dosen123");
        s.EnterWorld();
        // The waits let the class jump and each panel finish loading before the next press.
        // Without them the press finds no button.
        s.Run(@"click KelasManager.OpenJoinPanel
wait 0.5
click KelasManager.JumpToKelas
wait 4.5
press MejaGuru
wait 0.3
press CardMapel(Clone)
wait 0.3");
        // The module index and the create flag pass straight to OpenQuis, which the import test
        // also calls on its own.
        OpenQuis(s, modul, buatQuis);
        return s;
    }

    /// <summary>
    /// Builds one script from the module index. The create-quiz press is added only when buatQuis
    /// is true, for a module that has no quiz yet, and it must come before the manage press.
    /// </summary>
    static void OpenQuis(Session s, int modul, bool buatQuis) =>
        s.Run($"press BtnBukaModul {modul}\nwait 0.3\n" + (buatQuis ? "press BtnBuatQuis\nwait 0.3\n" : "") + "press BtnKelolaQuis\nwait 0.3");

    /// <summary>A PNG header with its size: what the game's texture reads.</summary>
    static string Png(string dir, string name, int w, int h)
    {
        // 24 bytes: the fixed header and its chunk name fill bytes 0–15, and the size goes in the
        // bytes after.
        var d = new byte[24];
        new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(d, 0);
        // Only the low byte of each size is written, so sizes above 255 are truncated by the cast.
        // For example, 300 becomes 44.
        d[19] = (byte)w;
        d[23] = (byte)h;
        // The file is written to the given folder, and its full path is returned for a file
        // command.
        var path = Path.Combine(dir, name);
        File.WriteAllBytes(path, d);
        return path;
    }

    /// <summary>
    /// Each call makes a new, uniquely named temporary folder, so files from one test never clash
    /// with another's.
    /// </summary>
    static string Dir() => Directory.CreateTempSubdirectory("quis").FullName;

    [Fact]
    public void T8_AddEditDeleteQuestions_SaveSettings_StudentsNextAttemptSeesThem()
    {
        // The seeded quiz of module 1 starts with three questions, and the third is about the
        // properties of an algorithm.
        using var s = Teacher();
        Assert.Contains("Soal \"3. Sifat algoritma", s.Show());
        // Adds a fourth question with five options and the correct answer index 1, edits question
        // 2, deletes question 3, then saves a minimum score of 80 and a duration of 15. Each save
        // and delete waits for the server and closes its result dialog with OK.
        s.Run(@"press BtnTambahSoal
set ManageQuisManager.tsoal Tipe data bilangan bulat adalah ...
set ManageQuisManager.tjawaban1 float
set ManageQuisManager.tjawaban2 integer
set ManageQuisManager.tjawaban3 string
set ManageQuisManager.tjawaban4 boolean
set ManageQuisManager.tjawaban5 char
set ManageQuisManager.djawabanbenar 1
press BtnSimpanSoal
wait 0.3
press BtnOK
press BtnEditSoal 2
set ManageQuisManager.tsoal Simbol flowchart untuk keputusan adalah ...
set ManageQuisManager.tjawaban3 Belah ketupat
set ManageQuisManager.djawabanbenar 2
press BtnSimpanSoal
wait 0.3
press BtnOK
press BtnTutupEditSoal
press BtnHapusSoal 3
press BtnYes
wait 0.3
press BtnOK
set ManageQuisManager.tskorminimum 80
set ManageQuisManager.tdurasi 15
press BtnSimpanSetting
press BtnYes
wait 0.3
press BtnOK");
        // After the deletion the list is renumbered: the added question moves from 4 to 3.
        var shown = s.Show();
        Assert.Contains("Soal \"1. Algoritma adalah ...\"", shown);
        Assert.Contains("Soal \"2. Simbol flowchart untuk keputusan adalah ...\"", shown);
        Assert.Contains("Soal \"3. Tipe data bilangan bulat adalah ...\"", shown);
        Assert.DoesNotContain("Sifat algoritma", shown);
        Assert.Contains("InputSkorMinimum [input \"80\"]", shown);
        Assert.Contains("InputDurasi [input \"15\"]", shown);

        // The student session shares the teacher's server, so it reads the saved quiz. Disposing
        // it leaves that server running, because the session does not own it.
        using var ani = new Session(server: s.Server);
        ani.Login("siswa@campus.example", "siswa123");
        ani.EnterWorld();
        var quis = ani.Run(@"click KelasManager.OpenJoinPanel
wait 0.5
click KelasManager.JumpToKelas
wait 4.5
press PapanMateri
wait 0.3
press CardMapelMurid(Clone)
wait 0.3
press BtnDetailModul
wait 0.3
press BtnQuis
wait 0.3
show");
        Assert.Contains("\"Simbol flowchart untuk keputusan adalah ...\"", quis);
        Assert.Contains("\"Tipe data bilangan bulat adalah ...\"", quis);
        Assert.Contains("TeksC \"Belah ketupat\"", quis);
        Assert.DoesNotContain("Sifat algoritma", quis);
        // A duration of 15 minutes shows as 15:00 on the timer.
        Assert.Contains("Waktu tersisa: 15:00", quis);
        // Finishing the attempt shows the minimum score that was saved.
        Assert.Contains("MinimumSkor \"Minimum Skor: 80\"", ani.Run("press BtnSelesai\nwait 0.3\nshow"));
    }

    [Fact]
    public void T9_QuestionAndOptionImages_ViewReplaceDelete_SurviveASave()
    {
        var dir = Dir();
        using var s = Teacher();
        // Starts a PDF upload, confirms it and then cancels the file choice, which leaves the
        // module's PDF unchanged, as checked below. Then it uploads a question image and an image
        // for option A.
        s.Run($@"press BtnUploadPdf
press BtnYes
cancel
press BtnEditSoal 1
press BtnUploadGambarSoal
file {Png(dir, "soal.png", 7, 2)}
wait 0.3
press BtnOK
press BtnGambarA
press BtnYes
file {Png(dir, "lama.png", 4, 3)}
wait 0.3
press BtnOK");
        // Stored image names join the question number, the option letter if any, and the uploaded
        // file name: for example, soal1_soal.png and soal1a_lama.png.
        Assert.Equal("soal1_soal.png", Session.Find<ManageQuisManager>().currentdetailQuisResponse.questions[0].link_gambar);
        Assert.Equal("modul1_pengenalan_algoritma.pdf", s.Server.Data.Modules[0].Pdf);
        var shown = s.Show();
        // An option with an image hides its text field, shows a delete button and relabels its
        // image button.
        Assert.Contains("Label \"Ganti Gambar\"", shown);
        Assert.DoesNotContain("JawabanA", shown);
        Assert.Contains("BtnHapusGambarA", shown);
        Assert.Contains("Image [image soal1a_lama.png]", s.Run("press BtnLihatGambarA\nwait 1\nshow"));

        // Saving the question keeps the image of the option whose field is hidden.
        s.Run("press BtnClose\nset ManageQuisManager.tsoal Algoritma ialah ...\npress BtnSimpanSoal\nwait 0.3\npress BtnOK");
        // The hidden option keeps its value as "#gambar#" followed by the image name. Saving the
        // question does not clear it.
        Assert.Equal("#gambar#soal1a_lama.png", Session.Find<ManageQuisManager>().currentdetailQuisResponse.questions[0].jawaban1);
        Assert.Contains("Soal \"1. Algoritma ialah ...\"", s.Show());

        // A second upload replaces the option's image, and the new file name takes over the stored
        // name.
        s.Run($"press BtnGambarA\npress BtnYes\nfile {Png(dir, "baru.png", 6, 5)}\nwait 0.3\npress BtnOK");
        Assert.Contains("Image [image soal1a_baru.png]", s.Run("press BtnLihatGambarA\nwait 1\nshow"));

        // Deleting the image brings back an empty text field, removes the delete button and
        // restores the add label.
        shown = s.Run("press BtnClose\npress BtnHapusGambarA\npress BtnYes\nwait 0.3\nshow");
        Assert.Contains("Title \"Sukses Hapus Gambar Opsi Quis a\"", shown);
        Assert.Contains("JawabanA [input \"\"]", shown);
        Assert.DoesNotContain("BtnHapusGambarA", shown);
        Assert.Contains("Label \"Tambah Gambar\"", shown);
    }

    [Fact]
    public void T10_ExportToFile_ImportIntoAnotherQuiz()
    {
        // The export file goes into its own temporary folder.
        var file = Path.Combine(Dir(), "soal.json");
        using var s = Teacher();
        s.Run($"press BtnExportSoal\nfile {file}\nwait 0.1");
        // The success message ends with the full path that was chosen, and the written file holds
        // the question texts.
        Assert.Contains("Soal Sudah Di Export Ke " + file, s.Show());
        Assert.Contains("Sifat algoritma yang harus berhenti", File.ReadAllText(file));

        s.Run("press BtnOK\npress BtnTutupQuis\npress BtnKembaliModul\nwait 0.3");
        // Module 2 has no quiz yet, so one is created first and starts with no question cards.
        OpenQuis(s, 2, true);
        Assert.DoesNotContain("CardSoalQuis", s.Show());
        var shown = s.Run($"press BtnImportSoal\nfile {file}\nwait 0.5\nshow");
        Assert.Contains("Message \"3 soal diimport\"", shown);
        Assert.Contains("Soal \"1. Algoritma adalah ...\"", shown);
        Assert.Contains("Soal \"3. Sifat algoritma", shown);
        // All three exported questions come back in their order, and the quiz data now counts 3.
        Assert.Equal(3, Session.Find<ManageQuisManager>().currentdetailQuisResponse.questions.Count);
    }

    [Fact]
    public void NewQuiz_EmptyQuestionRefused_FirstQuestionThenOpensForImages()
    {
        using var s = Teacher(2, true);
        // Saving a question with no text is refused with a message. Image buttons stay hidden
        // until the question has been stored once.
        var shown = s.Run("press BtnTambahSoal\npress BtnSimpanSoal\nwait 0.3\nshow");
        Assert.Contains("Message \"Soal tidak boleh kosong!\"", shown);
        Assert.DoesNotContain("BtnGambarA", shown);
        Assert.DoesNotContain("BtnUploadGambarSoal", shown);

        // After the first save the editor stays open as question 1. Its image upload is now
        // available, and the typed option is kept.
        shown = s.Run("press BtnOK\nset ManageQuisManager.tsoal Flowchart dibaca dari ...\nset ManageQuisManager.tjawaban1 atas\npress BtnSimpanSoal\nwait 0.3\nshow");
        Assert.Contains("Soal \"1. Flowchart dibaca dari ...\"", shown);
        Assert.Contains("Title \"Edit Soal 1\"", shown);
        Assert.Contains("BtnUploadGambarSoal", shown);
        Assert.Contains("JawabanA [input \"atas\"]", shown);
    }

    [Fact]
    public void Settings_DurationKeptAtLeastOne_ScoreOver100RefusedAndReloaded()
    {
        using var s = Teacher();
        // A duration of 0 shows as 1 as soon as it is set, before any save.
        var shown = s.Run("set ManageQuisManager.tdurasi 0\nshow");
        Assert.Contains("InputDurasi [input \"1\"]", shown);
        // A minimum score of 150 is refused. Both fields are then reloaded from the stored 60 and
        // 10, which also undoes the duration edit.
        shown = s.Run("set ManageQuisManager.tskorminimum 150\npress BtnSimpanSetting\npress BtnYes\nwait 0.3\nshow");
        Assert.Contains("Title \"Gagal Simpan Pengaturan Quis\"", shown);
        Assert.Contains("InputSkorMinimum [input \"60\"]", shown);
        Assert.Contains("InputDurasi [input \"10\"]", shown);

        // A save with duration 0 succeeds and stores 1, because the field already holds 1.
        shown = s.Run("press BtnOK\nset ManageQuisManager.tdurasi 0\npress BtnSimpanSetting\npress BtnYes\nwait 0.3\nshow");
        Assert.Contains("Title \"Sukses Simpan Pengaturan Quis\"", shown);
        Assert.Contains("InputDurasi [input \"1\"]", shown);
    }
}

// The learning system (jobs T1–T7, T11–T13, S1–S6) from the world, as the seeded teacher (pakbudi)
// and student (ani) drive it with typed commands.
using System;
using System.IO;
using System.Linq;
using ServerStandIn;
using TMPro;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Writer;
using UnityEngine;
using Xunit;

public class LearningTests
{
    /// <summary>
    /// Logs in with the seeded teacher account when dosen is true and with the seeded student
    /// account otherwise, then enters the world and waits 2 seconds so the scene has settled before
    /// the caller runs its own commands; the platform is handed on to Session unchanged.
    /// </summary>
    static Session Enter(bool dosen, string platform = null)
    {
        var s = new Session(platform: platform);
        if (dosen) s.Login("dosen@campus.example", "dosen123"); else s.Login("siswa@campus.example", "siswa123");
        s.EnterWorld();
        s.Run("wait 2");
        return s;
    }

    /// <summary>Into the world, the class of that dropdown index joined, then the teacher's desk or the student's subject board.</summary>
    static Session InClass(bool dosen, int kelas = 0, string platform = null)
    {
        var s = Enter(dosen, platform);
        // The class is picked by setting the dropdown index before BtnJoin, so index 0 joins the
        // first class in the list. The 4.5 second wait matches the one T1 uses before it checks
        // the player's new position after joining.
        s.Run($"press PapanKelas\nwait 0.2\nset KelasManager.dropdownkelas {kelas}\npress BtnJoin\nwait 4.5\npress {(dosen ? "MejaGuru" : "PapanMateri")}\nwait 0.3");
        return s;
    }

    /// <summary>
    /// Builds a new path in the temp folder from "learn-", a GUID in N format (32 hex digits, no
    /// hyphens) and the extension, so tests that run side by side never share a file.
    /// </summary>
    static string Temp(string ext) => Path.Combine(Path.GetTempPath(), "learn-" + Guid.NewGuid().ToString("N") + ext);
    /// <summary>
    /// The player object of the running game, read through GameManager's static _instace; tests use
    /// its transform to check where joining or leaving a class puts the player.
    /// </summary>
    static GameObject Me => GameManager._instace._currentPlayer;
    /// <summary>
    /// Counts non-overlapping matches by how much the text shrinks once they are removed. For
    /// example, Count("aXbXc", "X") is (5 - 3) / 1 = 2. part must not be empty, because
    /// string.Replace rejects an empty value to replace.
    /// </summary>
    static int Count(string text, string part) => (text.Length - text.Replace(part, "").Length) / part.Length;

    [Fact]
    public void T1_TeacherListsJoinsAndLeavesClasses_StudentWithoutClassHasNoCreateOrJoin()
    {
        using (var s = Enter(true))
        {
            var start = Me.transform.position;
            var o = s.Run("press PapanKelas\nwait 0.2\nshow");
            // The starred entry is the one the dropdown shows as selected, and both of the
            // teacher's seeded classes are listed.
            Assert.Contains("[dropdown *Informatika A* | Informatika B]", o);
            Assert.Contains("BtnBuatKelas [button]", o);
            // Index 1 joins the second class. The next checks expect the class name board to show
            // it and the player to sit within 0.1 of (60, 0, 0).
            s.Run("set KelasManager.dropdownkelas 1\npress BtnJoin\nwait 4.5");
            Assert.Contains("NamaKelas \"Kelas<br>Informatika B\"", s.Show());
            Assert.True(Vector3.Distance(Me.transform.position, new Vector3(60, 0, 0)) < 0.1f);
            // Leaving through the exit door must put the player back within 0.1 of where they
            // stood before joining.
            s.Run("press PintuKeluar\nwait 4.5");
            Assert.True(Vector3.Distance(Me.transform.position, start) < 0.1f);
        }
        // A second student account that is in no class gets an empty dropdown, a disabled join
        // button and no create button.
        using (var s = new Session())
        {
            s.Login("siswa2@campus.example", "siswa123");
            s.EnterWorld();
            var o = s.Run("wait 2\npress PapanKelas\nwait 0.2\nshow");
            Assert.Contains("PilihKelas [dropdown ]", o);
            Assert.Contains("BtnJoin [button, disabled]", o);
            Assert.DoesNotContain("BtnBuatKelas", o);
        }
        using (var s = new Session())
            Assert.Contains("PanelRestricted", s.Run("press BtnGuest\npress BtnPlayGuest\nwait 11\npress PapanKelas\nwait 0.2\nshow"));
    }

    [Fact]
    public void T2_CreateClass_EmptyNameShowsServerMessage()
    {
        using var s = Enter(true);
        // Saving with the name field left empty must bring up the failure popup with the server's
        // message text.
        var o = s.Run("press PapanKelas\nwait 0.2\npress BtnBuatKelas\npress BtnSimpanKelas\nwait 0.2\nshow");
        Assert.Contains("Title \"Gagal Membuat Kelas\"", o);
        Assert.Contains("Message \"Nama kelas tidak boleh kosong!\"", o);
        // After a valid name the new class is added at the end of the dropdown, the create panel
        // closes and the server keeps the class with GuruId 1, the logged-in teacher.
        o = s.Run("set KelasManager.inputcreateNewkelasName Informatika C\npress BtnSimpanKelas\nwait 0.2\nshow");
        Assert.Contains("Title \"Sukses Membuat Kelas\"", o);
        Assert.Contains("[dropdown *Informatika A* | Informatika B | Informatika C]", o);
        Assert.DoesNotContain("PanelBuatKelas", o);
        Assert.Contains(s.Server.Data.Classes, k => k.Nama == "Informatika C" && k.GuruId == 1);
    }

    [Fact]
    public void T3_ClassDetailShowsStudentsAndSubjectCards()
    {
        using var s = Enter(true);
        // Subjects are added straight to the server data before the desk opens, so the card list
        // is read from the server at that point. The new subject has OwnerId 1 and MinimumModul 1
        // and no Published value set.
        s.Server.Data.Subjects.Add(new Mapel { Id = 50, KelasId = 1, OwnerId = 1, Nama = "Jaringan", MinimumModul = 1 });
        var o = s.Run("press PapanKelas\nwait 0.2\npress BtnJoin\nwait 4.5\npress MejaGuru\nwait 0.3\nshow");
        Assert.Contains("NamaKelas \"Informatika A\"", o);
        Assert.Contains("JumlahMurid \"Total 1 Murid\"", o);
        Assert.Contains("Nama \"Algoritma\"", o);
        Assert.Contains("Nama \"Basis Data\"", o);
        Assert.Contains("Nama \"Jaringan\"", o);
        // Of the three cards, the test expects two to be shown as published and exactly one, the
        // added one, as locked.
        Assert.Equal(2, Count(o, "Published \"Published\""));
        Assert.Equal(1, Count(o, "Terkunci \"Terkunci\""));
    }

    [Fact]
    public void T4_AddEditPublishRemoveSubject_OthersSubjectIsRefused()
    {
        using var s = InClass(true);
        // A new subject needs a minimum of one module. It is created with none, so it shows as
        // locked.
        var o = s.Run(@"press BtnTambahMapel
set KelasManager.inputfieldmateriname Struktur Data
set KelasManager.inputfielddeskripsimateri Larik dan senarai
set KelasManager.inputfieldJumlahmodul 1
press BtnTambahData
wait 0.3
show");
        Assert.Contains("Title \"Sukses Membuat Mapel\"", o);
        Assert.Contains("Terkunci \"Terkunci\"", o);
        // The card index counts from 1, so 3 is the subject just created after the two seeded
        // ones.
        o = s.Run("press CardMapel(Clone) 3\nwait 0.3\nshow");
        Assert.Contains("NamaMapel \"Struktur Data\"", o);
        Assert.Contains("MinimumModul \"Minimum 1 Modul\"", o);
        // With no modules yet, publishing is disabled. Adding one module below then lets it be
        // published.
        Assert.Contains("BtnPublikasi [button, disabled]", o);
        o = s.Run("press BtnEditMapel\nset KelasManager.inputfieldmateriname Struktur Data Lanjut\npress BtnSimpanData\nwait 0.3\nshow");
        Assert.Contains("Title \"Sukses Update Mapel\"", o);
        Assert.Contains("NamaMapel \"Struktur Data Lanjut\"", o);
        o = s.Run("press BtnTambahModul\nset KelasManager.inputfieldModulname Larik\npress BtnTambahData\nwait 0.3\npress BtnPublikasi\npress BtnYes\nwait 0.3\nshow");
        Assert.Contains("Title \"Sukses Publikasikan Mapel\"", o);
        // Publishing takes the new subject from locked to published, so all three cards now count
        // as published, and the server flag is checked as well.
        Assert.Equal(3, Count(o, "Published \"Published\""));
        Assert.True(s.Server.Data.Subjects.Single(m => m.Nama == "Struktur Data Lanjut").Published);

        // Card 2 is the seeded second subject. Per the test name it belongs to someone else, so
        // the server refuses the delete and the subject stays in the data.
        o = s.Run("press CardMapel(Clone) 2\nwait 0.3\npress BtnHapusMapel\npress BtnYes\nwait 0.3\nshow");
        Assert.Contains("Title \"Gagal Hapus Mapel\"", o);
        Assert.Contains(s.Server.Data.Subjects, m => m.Nama == "Basis Data");
        // Returns to the subject list first, then deletes the subject created earlier, which
        // leaves two subject cards.
        o = s.Run("press BtnKembaliMapel\nwait 0.3\npress CardMapel(Clone) 3\nwait 0.3\npress BtnHapusMapel\npress BtnYes\nwait 0.3\nshow");
        Assert.Contains("Title \"Sukses Hapus Mapel\"", o);
        Assert.Equal(2, Count(o, "CardMapel(Clone)"));
    }

    [Fact]
    public void T5_ModulesAddEditVideoLinkOpenRemove()
    {
        using var s = InClass(true);
        // Card 1 is the first seeded subject. It has two modules, and the first one has a PDF and
        // a quiz but no video link.
        var o = s.Run("press CardMapel(Clone) 1\nwait 0.3\nshow");
        Assert.Contains("Nama \"Pengenalan Algoritma\"", o);
        Assert.Contains("Nama \"Flowchart\"", o);
        o = s.Run("press BtnBukaModul 1\nwait 0.3\nshow");
        Assert.Contains("NamaModul \"Pengenalan Algoritma\"", o);
        Assert.Contains("BtnLihatPdf", o);
        Assert.Contains("BtnKelolaQuis", o);
        Assert.DoesNotContain("BtnLihatVideo", o);
        Assert.DoesNotContain("BtnBuatQuis", o);

        // The new module is added as the third card, which is why BtnBukaModul 3 opens it.
        s.Run("press BtnKembaliModul\nwait 0.3\npress BtnTambahModul\nset KelasManager.inputfieldModulname Rekursi\npress BtnTambahData\nwait 0.3");
        o = s.Run("press BtnBukaModul 3\nwait 0.3\npress BtnEditModul\nset KelasManager.inputfieldModulname Rekursi Dasar\npress BtnSimpanData\nwait 0.3\nshow");
        Assert.Contains("Title \"Sukses Update\"", o);
        Assert.Contains("NamaModul \"Rekursi Dasar\"", o);
        // A module just created has no PDF, so the PDF view button must not be shown.
        Assert.DoesNotContain("BtnLihatPdf", o);
        // Saving a link and then pressing the video button must record that URL among the ones the
        // game opened.
        o = s.Run("press BtnLinkYoutube\nset KelasManager.inputfieldlinkYT https://video.example/rekursi\npress BtnSimpanLink\nwait 0.3\npress BtnLihatVideo\nshow");
        Assert.Contains("Message \"Link Materi Video telah diupdate!\"", o);
        Assert.Contains("https://video.example/rekursi", Application.OpenedUrls);

        o = s.Run("press BtnKembaliModul\nwait 0.3\npress BtnHapusModul 3\npress BtnYes\nwait 0.3\nshow");
        Assert.Contains("Title \"Sukses Hapus Modul\"", o);
        Assert.Equal(2, Count(o, "CardModul(Clone)"));
        // StartsWith covers both the first and the edited name, so neither may remain on the
        // server after the delete.
        Assert.DoesNotContain(s.Server.Data.Modules, m => m.Nama.StartsWith("Rekursi"));
    }

    [Fact]
    public void T6_UploadModulePdfAndViewIt()
    {
        var pdf = Temp(".pdf");
        // Builds a real two-page A4 PDF with PdfPig so the viewer's page count can be checked
        // against a known number.
        var b = new PdfDocumentBuilder();
        b.AddPage(PageSize.A4);
        b.AddPage(PageSize.A4);
        File.WriteAllBytes(pdf, b.Build());
        using var s = InClass(true);
        // BtnYes confirms the upload and the file command then answers the file picker with the
        // temp PDF. Module 2 is the second module of the first subject.
        var o = s.Run($"press CardMapel(Clone) 1\nwait 0.3\npress BtnBukaModul 2\nwait 0.3\npress BtnUploadPdf\npress BtnYes\nfile {pdf}\nwait 0.3\nshow");
        Assert.Contains("Title \"Sukses Upload PDF\"", o);
        Assert.Contains("BtnLihatPdf", o);
        var modul = s.Server.Data.Modules.Single(m => m.Nama == "Flowchart");
        // The server bucket is keyed by the module's Pdf value and must hold the exact bytes that
        // were uploaded.
        Assert.Equal(File.ReadAllBytes(pdf), s.Server.Data.Bucket[modul.Pdf]);
        // 595x842 is the A4 page size PdfPig writes, in points, so the first page is shown at that
        // size.
        Assert.Contains("HalamanPDF [image PDF page 1 (595x842)]", s.Run("press BtnLihatPdf\nwait 2\nshow"));
        Assert.Equal(2, Session.Find<PDFMateriDisplayer>().MaxPage);
        File.Delete(pdf);
    }

    [Fact]
    public void T7_CreateQuiz_SecondOneShowsError()
    {
        using var s = InClass(true);
        // Module 2 starts with no quiz. Creating one swaps the create button for the manage
        // button.
        var o = s.Run("press CardMapel(Clone) 1\nwait 0.3\npress BtnBukaModul 2\nwait 0.3\npress BtnBuatQuis\nwait 0.3\nshow");
        Assert.Contains("BtnKelolaQuis", o);
        Assert.DoesNotContain("BtnBuatQuis", o);
        var quis = s.Server.Data.Quizzes.Single(q => q.ModulId == 2);
        // The manage button carries the new quiz's id in its CardIDHelper.id2, which the quiz
        // manager screens read.
        Assert.Equal(quis.Id, Session.Find<KelasManager>().btnmanageQuis.GetComponent<CardIDHelper>().id2);
        // The create button is no longer shown, so the method is called directly. The server must
        // answer with an error and keep a single quiz for the module.
        o = s.Run("click KelasManager.CreateNewQuis\nwait 0.3\nshow");
        Assert.Contains("Title \"Error Membuat Quis\"", o);
        Assert.Single(s.Server.Data.Quizzes, q => q.ModulId == 2);
    }

    [Fact]
    public void T11_StudentsAddByUsernameBatchAndRemove()
    {
        var csv = Temp(".csv");
        // The CSV has a header row and two rows, and the second username is quoted. The first
        // username is the one added by hand below, so it is already in the class when the batch
        // runs.
        File.WriteAllText(csv, "no,username,nama\n1,citra,Citra Dewi\n2,\"dodi\",Dodi Pratama\n");
        using var s = InClass(true);
        var o = s.Run("press BtnKelolaMurid\nwait 0.3\nshow");
        Assert.Contains("JumlahMurid \"Total 1 Murid\"", o);
        Assert.Contains("Username \"ani\"", o);
        // An unknown username and a student already in the class each give their own server
        // message and add no one.
        o = s.Run("set KelasManager.tinputUSername zzz\npress BtnTambahMurid\nwait 0.3\nshow");
        Assert.Contains("Message \"Username tidak ditemukan!\"", o);
        o = s.Run("set KelasManager.tinputUSername ani\npress BtnTambahMurid\nwait 0.3\nshow");
        Assert.Contains("Message \"Murid sudah ada di kelas ini!\"", o);
        o = s.Run("set KelasManager.tinputUSername citra\npress BtnTambahMurid\nwait 0.3\nshow");
        Assert.Contains("Title \"Sukses Menambahkan Murid\"", o);
        Assert.Contains("Username \"citra\"", o);
        // The first picker is cancelled. The log line must then appear only once, so a cancelled
        // pick sends nothing. The usernames reach the log with the quotes removed, each followed
        // by '#'.
        o = s.Run($"press BtnBatchAdd\ncancel\npress BtnBatchAdd\nfile {csv}\nwait 0.3\nshow");
        Assert.Equal(1, Count(o, "[Log] citra#dodi#"));
        Assert.Contains("Title \"Sukses Batch Add Murid\"", o);
        // One seeded student, one added by hand and one new from the batch make three. The
        // username already in the class is not counted twice.
        Assert.Contains("JumlahMurid \"Total 3 Murid\"", o);
        Assert.Contains("Username \"dodi\"", o);
        // Removes the first card, the seeded student with id 3. The class list then holds only ids
        // 4 and 5, in that order.
        o = s.Run("press BtnHapusMurid 1\npress BtnYes\nwait 0.3\nshow");
        Assert.Contains("Title \"Sukses Hapus Murid\"", o);
        Assert.DoesNotContain("Username \"ani\"", o);
        Assert.Equal(new[] { 4, 5 }, s.Server.Data.Classes[0].Murid);
        File.Delete(csv);
    }

    [Fact]
    public void T11_BatchAddOnAndroid_PickerOffersTheCsv()
    {
        var csv = Temp(".csv");
        File.WriteAllText(csv, "no,username,nama\n1,citra,Citra Dewi\n");
        // The same batch add on the Android platform must also take the CSV from the picker. One
        // new student plus the seeded one gives a total of two.
        using var s = InClass(true, platform: "Android");
        var o = s.Run($"press BtnKelolaMurid\nwait 0.3\npress BtnBatchAdd\nfile {csv}\nwait 0.3\nshow");
        Assert.Contains("JumlahMurid \"Total 2 Murid\"", o);
        File.Delete(csv);
    }

    [Fact]
    public void T12_CopySubjectToAnotherClass_SameClassRefused()
    {
        using var s = InClass(true);
        // Dropdown index 1 of the copy manager is the second class, with KelasId 2, and a
        // confirmation popup naming the subject comes before the copy.
        var o = s.Run("press CardMapel(Clone) 1\nwait 0.3\npress BtnDuplikasi\nwait 0.3\nset CopyMapelManager.dropdownkelas 1\npress BtnDuplikasiKe\nshow");
        Assert.Contains("Title \"Duplikasi Mapel Algoritma ?\"", o);
        o = s.Run("press BtnYes\nwait 0.3\nshow");
        Assert.Contains("Title \"Sukses Duplikasi Mapel \"", o);
        // The copy must be the only subject in class 2. It keeps the name and the published state,
        // and both modules come with it.
        var copy = s.Server.Data.Subjects.Single(m => m.KelasId == 2);
        Assert.True(copy.Nama == "Algoritma" && copy.Published);
        Assert.Equal(2, s.Server.Data.ModulOf(copy).Count);
        // Index 0 is the class the subject already sits in, so the server refuses the copy with
        // its message.
        o = s.Run("press BtnDuplikasi\nwait 0.3\nset CopyMapelManager.dropdownkelas 0\npress BtnDuplikasiKe\npress BtnYes\nwait 0.3\nshow");
        Assert.Contains("Title \"Gagal Duplikasi Mapel \"", o);
        Assert.Contains("Message \"Kelas tujuan sama dengan kelas asal!\"", o);
    }

    [Fact]
    public void T13_ClassProgressPageOpens()
    {
        using var s = InClass(true);
        s.Run("press BtnProgresKelas");
        // The progress page URL carries the class id and the class name, with the space
        // percent-encoded.
        Assert.Contains("https://campus.example/progressmaterikelas.html?id=1&name=Informatika%20A", Application.OpenedUrls);
    }

    [Fact]
    public void S1_SubjectListWithProgress_CertificateOnceAllComplete()
    {
        using var s = InClass(false);
        // The student's board lists every subject with its teacher and schedule on two lines. No
        // certificate is offered while nothing is complete.
        var o = s.Show();
        Assert.Contains("Nama \"Algoritma\"", o);
        Assert.Contains("Guru \"Budi Santoso<br>Senin 08:00\"", o);
        Assert.Contains("Guru \"Sari Wulandari<br>Rabu 10:00\"", o);
        Assert.DoesNotContain("BtnSertifikat", o);
        var d = s.Server.Data;
        // Opening the board again after closing it reloads the progress from the server, so data
        // added here shows on the next open.
        d.Opens.Add(new Opened { UserId = 3, ModulId = 2, Kind = "video" });
        o = s.Run("press BtnTutupListMapel\npress PapanMateri\nwait 0.3\nshow");
        var bars = UnityEngine.Object.FindObjectsOfType<Michsky.UI.ModernUIPack.ProgressBar>().Select(p => p.currentPercent).OrderBy(p => p);
        // One opened video in the first subject, which needs at least two modules, gives 50
        // percent, and the other subject stays at 0. Sorting makes the check independent of card
        // order.
        Assert.Equal(new[] { 0f, 50f }, bars);
        Assert.DoesNotContain("BtnSertifikat", o);
        // With the minimum set to 0 the first subject's bar must read 33. The minimum is then set
        // back to 2 for the steps that follow.
        d.Subjects[0].MinimumModul = 0;
        s.Run("press BtnTutupListMapel\npress PapanMateri\nwait 0.3");
        Assert.Contains(33f, UnityEngine.Object.FindObjectsOfType<Michsky.UI.ModernUIPack.ProgressBar>().Select(p => p.currentPercent));
        d.Subjects[0].MinimumModul = 2;

        d.Opens.Add(new Opened { UserId = 3, ModulId = 3, Kind = "video" });
        // A completed, sent attempt on quiz 1 with a score of 100, together with the opened
        // videos, must show two modules as done and offer the certificate.
        d.Attempts.Add(new Attempt { Id = 900, QuisId = 1, UserId = 3, Sent = true, Complete = true, Skor = 100 });
        o = s.Run("press BtnTutupListMapel\npress PapanMateri\nwait 0.3\nshow");
        Assert.Equal(2, Count(o, "Selesai \"Selesai\""));
        Assert.Contains("BtnSertifikat [button]", o);
        var url = Session.Find<KelasManager>().btnDownloadSertif.GetComponent<OpenURL>().url;
        // The certificate link is built on the API base from the domain settings, and pressing the
        // button opens exactly that URL.
        Assert.StartsWith(AuthManager.instance.domainSetting.ApiBase + "downloadsertifikat.php?e=", url);
        s.Run("press BtnSertifikat");
        Assert.Contains(url, Application.OpenedUrls);
        // A student who presses the teacher's desk must not get the class management panel.
        Assert.DoesNotContain("PanelManageKelas", s.Run("press BtnTutupListMapel\npress MejaGuru\nwait 0.3\nshow"));
    }

    [Fact]
    public void S2_ModuleListAndDetail_ReviewButtonOnceAttempted()
    {
        using var s = InClass(false);
        s.Server.Data.Opens.Add(new Opened { UserId = 3, ModulId = 2, Kind = "video" });
        // Module 2's opened video counts it as done, so the first subject shows one of two modules
        // done, or 50 percent.
        var o = s.Run("press CardMapelMurid(Clone) 1\nwait 0.3\nshow");
        Assert.Contains("NamaMapel \"Algoritma\"", o);
        Assert.Contains("TeksProgres \"Progres 50 %\"", o);
        Assert.Equal(1, Count(o, "Selesai \"Selesai\""));
        o = s.Run("press BtnDetailModul 1\nwait 0.3\nshow");
        Assert.Contains("NamaModul \"Pengenalan Algoritma\"", o);
        Assert.Contains("BtnPdf", o);
        Assert.Contains("BtnQuis", o);
        // Module 1 has a PDF and a quiz but no video, while module 2 has only a video. The buttons
        // shown follow what each module has.
        Assert.DoesNotContain("BtnVideo", o);
        Assert.DoesNotContain("BtnReview", o);
        o = s.Run("press BtnDetailModul 2\nwait 0.3\nshow");
        Assert.Contains("NamaModul \"Flowchart\"", o);
        Assert.Contains("BtnVideo", o);
        Assert.DoesNotContain("BtnPdf", o);
        Assert.DoesNotContain("BtnQuis", o);
        // A sent attempt, even one that is not complete, makes the review button appear on module
        // 1.
        s.Server.Data.Attempts.Add(new Attempt { Id = 900, QuisId = 1, UserId = 3, Sent = true, Jawaban = "a#a#a#", ApakahBenar = "n#n#y#", Skor = 33 });
        Assert.Contains("BtnReview [button]", s.Run("press BtnDetailModul 1\nwait 0.3\nshow"));
        // With the minimum set to 0, the student's progress text is expected to read 33 percent.
        s.Server.Data.Subjects[0].MinimumModul = 0;
        o = s.Run("press BtnTutupDetail\npress BtnKembaliListModul\npress CardMapelMurid(Clone) 1\nwait 0.3\nshow");
        Assert.Contains("TeksProgres \"Progres 33 %\"", o);
    }

    [Fact]
    public void S3_ReadModulePdf_RecordsAttemptAndPagesClamp()
    {
        using var s = InClass(false);
        // Opening the PDF records a "pdf" open for this student and module, and the first page of
        // the seeded file is shown at 612x792.
        var o = s.Run("press CardMapelMurid(Clone) 1\nwait 0.3\npress BtnDetailModul 1\nwait 0.3\npress BtnPdf\nwait 2\nshow");
        Assert.Contains("HalamanPDF [image PDF page 1 (612x792)]", o);
        Assert.Contains(s.Server.Data.Opens, x => x.UserId == 3 && x.ModulId == 1 && x.Kind == "pdf");
        var pdf = Session.Find<PDFMateriDisplayer>();
        // On page 0, Prev stays on page 0, so the page index starts at zero and stops at the first
        // page.
        s.Run("press BtnPrev\nwait 0.2");
        Assert.Equal(0, pdf.CurentPage);
        // Holds the texture of the first page so the test can check that it is gone after the page
        // turns.
        var turned = pdf.materiPanel.texture;
        // Four presses of Next from page 0 stop at index 2, the third and last page, which is
        // 1920x1080.
        Assert.Contains("HalamanPDF [image PDF page 3 (1920x1080)]", s.Run("press BtnNext\npress BtnNext\npress BtnNext\npress BtnNext\nwait 0.2\nshow"));
        Assert.Equal(2, pdf.CurentPage);
        // Uses == rather than Assert.Null because Unity's overloaded equality reports a destroyed
        // object as equal to null.
        Assert.True(turned == null);
    }

    [Fact]
    public void S4_WatchModuleVideo_RecordsAttemptAndCompletesModule()
    {
        using var s = InClass(false);
        // Watching module 2's video opens its URL and records a "video" open. Reopening the
        // subject then shows one of two modules done.
        var o = s.Run("press CardMapelMurid(Clone) 1\nwait 0.3\npress BtnDetailModul 2\nwait 0.3\npress BtnVideo\nwait 0.3\npress BtnTutupDetail\npress BtnKembaliListModul\npress CardMapelMurid(Clone) 1\nwait 0.3\nshow");
        Assert.Contains("https://video.example/flowchart", Application.OpenedUrls);
        Assert.Contains(s.Server.Data.Opens, x => x.UserId == 3 && x.ModulId == 2 && x.Kind == "video");
        Assert.Contains("TeksProgres \"Progres 50 %\"", o);
    }

    /// <summary>Presses, on each shown question card (in the shown order), the option pick gives for its question.</summary>
    static void Answer(Session s, Func<Soal, string> pick)
    {
        // The cards come from the quiz manager's list in the order they are shown, which may
        // differ from the order on the server.
        var cards = Session.Find<QuisManager>().tempcardsoald;
        for (int i = 0; i < cards.Count; i++)
        {
            // Child 0 of a card holds the question text. Single throws if no question, or more
            // than one, has exactly that text.
            var text = cards[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text;
            // Option buttons are named Opsi plus the upper-case letter, and the number after them
            // is the card's 1-based position.
            s.Run($"press Opsi{pick(s.Server.Data.Questions.Single(x => x.Teks == text)).ToUpper()} {i + 1}");
        }
    }

    static string Chosen(Soal q)
    {
        // Uses StartsWith because the review screen adds a marker after the question text, as S6
        // shows.
        var card = Session.Find<QuisManager>().tempcardsoald.Single(c => c.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text.StartsWith(q.Teks));
        // Joins the letters A to E whose toggle is on, so it returns "B" for one pick and "" when
        // nothing is picked.
        return "ABCDE".Where(c => card.transform.GetChild(0).Find("Teks" + c).Find("Opsi" + c).GetComponent<UnityEngine.UI.Toggle>().isOn).Aggregate("", (a, c) => a + c);
    }

    /// <summary>
    /// The path back from the world to the first module's quiz, used once the world scene has been
    /// loaded again.
    /// </summary>
    const string ToQuiz = "press PapanMateri\nwait 0.3\npress CardMapelMurid(Clone) 1\nwait 0.3\npress BtnDetailModul 1\nwait 0.3\npress BtnQuis\nwait 0.3";

    [Fact]
    public void S5_TakeQuiz_AnswersRestoredAfterLeaving_WrongAnswersLowerScore()
    {
        using var s = InClass(false);
        var o = s.Run("press CardMapelMurid(Clone) 1\nwait 0.3\npress BtnDetailModul 1\nwait 0.3\npress BtnQuis\nwait 0.3\nshow");
        Assert.Contains("JudulQuis \"Pengenalan Algoritma\"", o);
        // The timer may already have ticked once when the screen is shown, so either reading is
        // accepted.
        Assert.Matches("Durasi \"Waktu tersisa: (10:00|09:59)\"", o);
        Assert.Equal(3, Count(o, "CardSoal(Clone)"));
        var soal = s.Server.Data.Questions;
        // Answers each question correctly except the third, which gets option E.
        Answer(s, q => q == soal[2] ? "e" : q.Benar);
        s.Run("wait 5.5");
        // Loads the world scene again and goes back to the same quiz. The answers picked before
        // leaving must come back as B, C, E.
        s.Run("scene Globalmain\nwait 8\npress PapanKelas\nwait 0.2\npress BtnJoin\nwait 4.5\n" + ToQuiz);
        Assert.Equal(new[] { "B", "C", "E" }, soal.Select(Chosen));
        o = s.Run("press BtnSelesai\nwait 0.3\nshow");
        // Two of three right give 66, which passes the minimum of 60, so the message is shown in
        // green.
        Assert.Contains("Skor \"Skor Kamu: 66\"", o);
        Assert.Contains("MinimumSkor \"Minimum Skor: 60\"", o);
        Assert.Contains("Pesan \"<color=green>", o);
        s.Run("press BtnTutupHasil\nwait 0.3\npress BtnDetailModul 1\nwait 0.3\npress BtnQuis\nwait 0.3");
        // A new attempt starts with no answers picked.
        Assert.Equal(new[] { "", "", "" }, soal.Select(Chosen));
        // Only the first question is answered right, so the score is 33 and the message is shown
        // in red.
        Answer(s, q => q == soal[0] ? "b" : "d");
        o = s.Run("press BtnSelesai\nwait 0.3\nshow");
        Assert.Contains("Skor \"Skor Kamu: 33\"", o);
        Assert.Contains("Pesan \"<color=red>", o);
    }

    [Fact]
    public void S5_TimeRunningOutSendsTheAnswers()
    {
        using var s = InClass(false);
        // Cuts the quiz duration to 1. Waiting 62 seconds lets the timer run out, which must send
        // the answers and close the quiz.
        s.Server.Data.Quizzes[0].Duration = 1;
        s.Run("press CardMapelMurid(Clone) 1\nwait 0.3\npress BtnDetailModul 1\nwait 0.3\npress BtnQuis\nwait 0.3");
        Answer(s, q => q.Benar);
        var o = s.Run("wait 62\nshow");
        Assert.DoesNotContain("PanelQuis", o);
        Assert.Contains("Skor \"Skor Kamu: 100\"", o);
        Assert.Contains(s.Server.Data.Attempts, a => a.UserId == 3 && a.Sent && a.Skor == 100);
    }

    [Fact]
    public void S5_FailedSend_QuizStaysOpenWithTheError()
    {
        using var s = InClass(false);
        s.Run("press CardMapelMurid(Clone) 1\nwait 0.3\npress BtnDetailModul 1\nwait 0.3\npress BtnQuis\nwait 0.3");
        // With the server stopped, sending the answers fails. The quiz must stay open and show the
        // error popup.
        s.Server.Stop();
        var o = s.Run("press BtnSelesai\nwait 0.3\nshow");
        Assert.Contains("PanelQuis", o);
        Assert.Contains("Title \"Gagal Mengirim Jawaban\"", o);
    }

    [Fact]
    public void S6_ReviewQuizMarksRightAndWrong()
    {
        using var s = InClass(false);
        // A finished attempt whose answers are B, A, B and whose marks are right, wrong, wrong.
        s.Server.Data.Attempts.Add(new Attempt { Id = 900, QuisId = 1, UserId = 3, Seed = 7, Sent = true, Complete = true, Skor = 66, Jawaban = "b#a#b#", ApakahBenar = "y#n#n#", Done = DateTime.Now });
        var o = s.Run("press CardMapelMurid(Clone) 1\nwait 0.3\npress BtnDetailModul 1\nwait 0.3\npress BtnReview\nwait 0.3\nshow");
        Assert.Contains("Skor \"66\"", o);
        o = s.Run("press BtnLihatReview 1\nwait 0.3\nshow");
        Assert.Contains("JudulQuis \"Review Quis\"", o);
        // The review adds a green "(Benar)" after a right question and "(Salah)" after each wrong
        // one, and shows a back button in place of the finish button.
        Assert.Contains("Soal \"Algoritma adalah ...<color=green>  (Benar)\"", o);
        Assert.Equal(2, Count(o, "(Salah)"));
        Assert.Contains("BtnKembaliQuis [button]", o);
        Assert.DoesNotContain("BtnSelesai", o);
        // The saved answers are shown as picked toggles, and pressing an option reports that it
        // cannot be changed.
        Assert.Equal(new[] { "B", "A", "B" }, s.Server.Data.Questions.Select(Chosen));
        Assert.Contains("(OpsiA is not interactable)", s.Run("press OpsiA 1"));
    }
}

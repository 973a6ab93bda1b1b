// Stand-in for the game's PHP web API of the learning system: classes and their students, subjects
// (mapel), modules with their PDF and video, quizzes (questions, images, import, settings), attempts,
// scores, reviews and each student's progress.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
    public partial class WebServer
    {
        const string NotDosen = "Hanya dosen yang dapat mengubah data ini!";
        static readonly object[] None = new object[0];
        static readonly object NoModulInfo = new { module = new { id = "", nama_modul = "", upload_link_materi = "", video_link_materi = "", deskripsi_materi = "", id_quis = "", ishavequis = false } };
        static readonly object NoSoalList = new { attempttime = "", datetimenow = "", duration = 0, seed = 0, lastjawaban = "", questions = None };

        void AddLearningRoutes()
        {
            var routes = new Dictionary<string, Func<Req, object>>
            {
                ["getkelaslist.php"] = KelasList, ["getkelasdetail.php"] = KelasDetail, ["createkelas.php"] = CreateKelas,
                ["getlistmuridkelas.php"] = MuridList, ["addmuridkelas.php"] = AddMurid, ["removemuridkelas.php"] = RemoveMurid,
                ["batchaddmuridkelas.php"] = BatchAddMurid,
                ["addmaterikelas.php"] = AddMapel, ["updatematerikelas.php"] = UpdateMapel, ["publishmateri.php"] = PublishMapel,
                ["deletematerikelas.php"] = DeleteMapel, ["copymapel.php"] = CopyMapel, ["getmaterikelas.php"] = PublishedMapel,
                ["getlistmoduldikelas.php"] = r => ModulList(r, false), ["getlistmodulandinfo.php"] = r => ModulList(r, true),
                ["addmodulkelas.php"] = AddModul, ["updatemodulkelas.php"] = UpdateModul, ["deletemodulkelas.php"] = DeleteModul,
                ["setlinkyoutubemodul.php"] = SetVideo, ["getmodulinfo.php"] = ModulInfo, ["uploadmateripdf.php"] = UploadPdf,
                ["attemptmateripdf.php"] = r => Opened(r, "pdf"), ["attemptmaterivideo.php"] = r => Opened(r, "video"),
                ["createquis.php"] = CreateQuis, ["getdetailquis.php"] = DetailQuis, ["updatesettingquis.php"] = QuisSetting,
                ["addsoalquis.php"] = r => SaveSoal(r, false), ["updatesoalquis.php"] = r => SaveSoal(r, true),
                ["deletesoalquis.php"] = DeleteSoal, ["uploadimagequis.php"] = SoalImage, ["uploadimageoptionquis.php"] = OptionImage,
                ["deleteimageoptionquis.php"] = DeleteOptionImage, ["uploadexportsoal.php"] = ImportSoal,
                ["attemptquis.php"] = AttemptQuis, ["sendjawabantimerquis.php"] = AutosaveJawaban, ["sendjawabanquis.php"] = SendJawaban,
                ["getreviewquis.php"] = ReviewQuis,
            };
            foreach (var kv in routes) api[kv.Key] = kv.Value;
        }

        // ---- answers' shapes ----

        object MateriJson(Mapel s) => new
        {
            id_materi = s.Id.ToString(), nama_materi = s.Nama, deskripsi_materi = s.Deskripsi, upload_link_materi = "", published = s.Published,
            minimum_modul = s.MinimumModul, guru_name = Data.Accounts.Find(a => a.Id == s.OwnerId)?.NamaLengkap ?? "", jadwal = s.Jadwal
        };

        object ModulJson(Modul m, Account user)
        {
            var last = user == null ? null : Data.LastAttempt(m, user.Id);
            return new
            {
                id_modul = m.Id.ToString(), nama_modul = m.Nama, upload_link_materi = m.Pdf, video_link_materi = m.Video, deskripsi_materi = m.Deskripsi,
                is_complete = user != null && Data.IsComplete(m, user.Id), last_attempt_date = last == null ? "" : Stamp(last.Value),
                id_quis = Data.QuisOf(m)?.Id.ToString() ?? ""
            };
        }

        static object SoalJson(Soal s) => new
        {
            id = s.Id.ToString(), soal = s.Teks, jawaban1 = s.Jawaban[0], jawaban2 = s.Jawaban[1], jawaban3 = s.Jawaban[2],
            jawaban4 = s.Jawaban[3], jawaban5 = s.Jawaban[4], jawabanbenar = s.Benar, link_gambar = s.Gambar
        };

        static object SendShape(int score, int min, bool complete) => new { score, minimum_score = min, is_complete = complete };

        /// <summary>"a".."e" (any case) as the lower-case letter, else null.</summary>
        static string Letter(string s)
        {
            s = (s ?? "").Trim().ToLowerInvariant();
            return s.Length == 1 && "abcde".Contains(s) ? s : null;
        }

        /// <summary>An answers string "a#b#" cut or padded with "z" to n answers ("" stays "").</summary>
        static string Fit(string answers, int n)
        {
            if (string.IsNullOrEmpty(answers)) return "";
            var parts = answers.Split('#', StringSplitOptions.RemoveEmptyEntries).Concat(Enumerable.Repeat("z", n)).Take(n);
            return string.Concat(parts.Select(p => p + "#"));
        }

        bool Owns(string userId, Mapel s) => Data.User(userId)?.Id == s.OwnerId;

        // ---- classes and students ----

        object KelasList(Req r)
        {
            var u = Data.User(r["user_id"]);
            if (u == null) return No("User tidak ditemukan!", new { kelas = None });
            return Ok(new
            {
                kelas = Data.Classes.Where(k => k.GuruId == u.Id || k.Murid.Contains(u.Id) || Data.Subjects.Any(s => s.KelasId == k.Id && s.OwnerId == u.Id))
                    .Select(k => new { id_kelas = k.Id, nama_kelas = k.Nama })
            });
        }

        object KelasDetail(Req r)
        {
            var k = Data.Get(Data.Classes, r["id_kelas"]);
            if (k == null) return No("Kelas tidak ditemukan!", new { nama_kelas = "", jumlah_murid = 0, materials = None });
            return Ok(new { nama_kelas = k.Nama, jumlah_murid = k.Murid.Count, materials = Data.Subjects.Where(s => s.KelasId == k.Id).Select(MateriJson) });
        }

        object CreateKelas(Req r)
        {
            var u = Data.User(r["id_user"]);
            if (u?.Role != "Dosen") return No("Hanya dosen yang dapat membuat kelas!");
            if (r["nama_kelas"].Trim() == "") return No("Nama kelas tidak boleh kosong!");
            var k = new Kelas { Id = Data.NewId(), Nama = r["nama_kelas"].Trim(), GuruId = u.Id };
            Data.Classes.Add(k);
            return Ok(null, k.Id.ToString());
        }

        object MuridList(Req r)
        {
            var k = Data.Get(Data.Classes, r["id_kelas"]);
            if (k == null) return No("Kelas tidak ditemukan!", new { users = None });
            return Ok(new { users = k.Murid.Select(id => Data.Accounts.Find(a => a.Id == id)).Where(a => a != null).Select(a => new { user_id = a.Id.ToString(), username = a.Username }) });
        }

        /// <summary>Adds an account to a class's students: "" when added, else why not.</summary>
        string Enroll(Kelas k, string username)
        {
            var a = Data.FindUser(username);
            if (a == null) return "Username tidak ditemukan!";
            if (k.Murid.Contains(a.Id) || k.GuruId == a.Id) return "Murid sudah ada di kelas ini!";
            k.Murid.Add(a.Id);
            return "";
        }

        object AddMurid(Req r)
        {
            var k = Data.Get(Data.Classes, r["id_kelas"]);
            if (k == null) return No("Kelas tidak ditemukan!");
            if (!Data.IsDosen(r["id_user"])) return No(NotDosen);
            var why = Enroll(k, r["username"]);
            return why == "" ? Ok(null, "Murid ditambahkan!") : No(why);
        }

        object BatchAddMurid(Req r)
        {
            var k = Data.Get(Data.Classes, r["id_kelas"]);
            if (k == null) return No("Kelas tidak ditemukan!");
            if (!Data.IsDosen(r["id_user"])) return No(NotDosen);
            int n = r["usernameList"].Split('#').Select(u => u.Trim()).Where(u => u != "").Count(u => Enroll(k, u) == "");
            return Ok(null, n + " murid ditambahkan");
        }

        /// <summary>Removes a student from a class, and their progress in its subjects with them.</summary>
        object RemoveMurid(Req r)
        {
            var k = Data.Get(Data.Classes, r["id_kelas"]);
            var a = Data.User(r["id_murid"]);
            if (k == null || a == null || !k.Murid.Contains(a.Id)) return No("Murid tidak ada di kelas ini!");
            if (!Data.IsDosen(r["id_user"])) return No(NotDosen);
            k.Murid.Remove(a.Id);
            var modules = Data.Modules.Where(m => Data.Subjects.Any(s => s.Id == m.MapelId && s.KelasId == k.Id)).ToList();
            var quizzes = modules.Select(Data.QuisOf).Where(q => q != null).Select(q => q.Id).ToList();
            Data.Attempts.RemoveAll(t => t.UserId == a.Id && quizzes.Contains(t.QuisId));
            Data.Opens.RemoveAll(o => o.UserId == a.Id && modules.Any(m => m.Id == o.ModulId));
            return Ok(null, "Murid dihapus dari kelas!");
        }

        // ---- subjects ----

        object AddMapel(Req r)
        {
            var k = Data.Get(Data.Classes, r["kelas_id"]);
            if (k == null) return No("Kelas tidak ditemukan!");
            if (!Data.IsDosen(r["id_owner"])) return No(NotDosen);
            if (r["nama_materi"].Trim() == "") return No("Nama mapel tidak boleh kosong!");
            if (!int.TryParse(r["minimum_modul"].Trim(), out var min) || min < 0) return No("Minimum modul harus angka!");
            var s = new Mapel
            {
                Id = Data.NewId(), KelasId = k.Id, OwnerId = Data.User(r["id_owner"]).Id, Nama = r["nama_materi"].Trim(),
                Deskripsi = r["deskripsi_materi"], MinimumModul = min
            };
            Data.Subjects.Add(s);
            return Ok(null, s.Id.ToString());
        }

        object UpdateMapel(Req r)
        {
            var s = Data.Get(Data.Subjects, r["id_materi"]);
            if (s == null || !Owns(r["id_owner"], s)) return No("Mapel ini bukan milik anda!");
            if (r["nama_materi"].Trim() == "") return No("Nama mapel tidak boleh kosong!");
            s.Nama = r["nama_materi"].Trim();
            s.Deskripsi = r["deskripsi_materi"];
            return Ok(null, "Mapel diupdate!");
        }

        object PublishMapel(Req r)
        {
            var s = Data.Get(Data.Subjects, r["materikelasID"]);
            if (s == null || !Owns(r["user_id"], s)) return No("Mapel ini bukan milik anda!");
            if (Data.ModulOf(s).Count < Math.Max(1, s.MinimumModul)) return No("Jumlah modul belum mencapai minimum!");
            s.Published = true;
            return Ok(null, "Mapel dipublikasikan!");
        }

        object DeleteMapel(Req r)
        {
            var s = Data.Get(Data.Subjects, r["id_materi"]);
            if (s == null || !Owns(r["user_id"], s)) return No("Mapel ini bukan milik anda!");
            Data.DeleteMapel(s);
            return Ok(null, "Mapel dihapus!");
        }

        /// <summary>Copies a subject with its modules, quizzes and questions into another class, published, owned by the copier.</summary>
        object CopyMapel(Req r)
        {
            var s = Data.Get(Data.Subjects, r["selected_materikelasid"]);
            var to = Data.Get(Data.Classes, r["toidkelas"]);
            if (s == null) return No("Mapel tidak ditemukan!");
            if (to == null) return No("Kelas tujuan tidak ditemukan!");
            if (to.Id == s.KelasId) return No("Kelas tujuan sama dengan kelas asal!");
            if (!Data.IsDosen(r["id_user"])) return No(NotDosen);
            var copy = new Mapel
            {
                Id = Data.NewId(), KelasId = to.Id, OwnerId = Data.User(r["id_user"]).Id, Nama = s.Nama, Deskripsi = s.Deskripsi,
                MinimumModul = s.MinimumModul, Jadwal = s.Jadwal, Published = true
            };
            Data.Subjects.Add(copy);
            foreach (var m in Data.ModulOf(s))
            {
                var m2 = new Modul { Id = Data.NewId(), MapelId = copy.Id, Nama = m.Nama, Deskripsi = m.Deskripsi, Pdf = m.Pdf, Video = m.Video };
                Data.Modules.Add(m2);
                var q = Data.QuisOf(m);
                if (q == null) continue;
                var q2 = new Quis { Id = Data.NewId(), ModulId = m2.Id, SkorMinimum = q.SkorMinimum, Duration = q.Duration };
                Data.Quizzes.Add(q2);
                foreach (var x in Data.SoalOf(q))
                    Data.Questions.Add(new Soal { Id = Data.NewId(), QuisId = q2.Id, Teks = x.Teks, Jawaban = (string[])x.Jawaban.Clone(), Benar = x.Benar, Gambar = x.Gambar });
            }
            return Ok(null, copy.Id.ToString());
        }

        object PublishedMapel(Req r)
        {
            var k = Data.Get(Data.Classes, r["id_kelas"]);
            if (k == null) return No("Kelas tidak ditemukan!", new { materials = None });
            return Ok(new { materials = Data.Subjects.Where(s => s.KelasId == k.Id && s.Published).Select(MateriJson) });
        }

        // ---- modules ----

        object ModulList(Req r, bool forUser)
        {
            var s = Data.Get(Data.Subjects, r["materikelas_id"]);
            var u = forUser ? Data.User(r["user_id"]) : null;
            if (s == null) return No("Mapel tidak ditemukan!", new { minimum_modules = 1, modules = None });
            return Ok(new { minimum_modules = s.MinimumModul, modules = Data.ModulOf(s).Select(m => ModulJson(m, u)) });
        }

        object AddModul(Req r)
        {
            var s = Data.Get(Data.Subjects, r["materikelas_id"]);
            if (s == null) return No("Mapel tidak ditemukan!");
            if (!Data.IsDosen(r["owner_id"])) return No(NotDosen);
            if (r["nama_modul"].Trim() == "") return No("Nama modul tidak boleh kosong!");
            var m = new Modul { Id = Data.NewId(), MapelId = s.Id, Nama = r["nama_modul"].Trim(), Deskripsi = r["deskripsi_modul"] };
            Data.Modules.Add(m);
            return Ok(null, m.Id.ToString());
        }

        object UpdateModul(Req r)
        {
            var m = Data.Get(Data.Modules, r["id"]);
            if (m == null) return No("Modul tidak ditemukan!");
            if (!Data.IsDosen(r["owner_id"])) return No(NotDosen);
            if (r["nama_modul"].Trim() == "") return No("Nama modul tidak boleh kosong!");
            m.Nama = r["nama_modul"].Trim();
            m.Deskripsi = r["deskripsi_materi"];
            return Ok(null, "Modul diupdate!");
        }

        object DeleteModul(Req r)
        {
            var m = Data.Get(Data.Modules, r["id_modul"]);
            if (m == null) return No("Modul tidak ditemukan!");
            if (!Data.IsDosen(r["user_id"])) return No(NotDosen);
            Data.DeleteModul(m);
            return Ok(null, "Modul dihapus!");
        }

        object SetVideo(Req r)
        {
            var m = Data.Get(Data.Modules, r["id"]);
            if (m == null) return No("Modul tidak ditemukan!");
            if (!Data.IsDosen(r["user_id"])) return No(NotDosen);
            m.Video = r["video_link_materi"].Trim();
            return Ok(null, "Link video diupdate!");
        }

        object ModulInfo(Req r)
        {
            var m = Data.Get(Data.Modules, r["id"]);
            if (m == null) return No("Modul tidak ditemukan!", NoModulInfo);
            var q = Data.QuisOf(m);
            return Ok(new
            {
                module = new
                {
                    id = m.Id.ToString(), nama_modul = m.Nama, upload_link_materi = m.Pdf, video_link_materi = m.Video,
                    deskripsi_materi = m.Deskripsi, id_quis = q?.Id.ToString() ?? "", ishavequis = q != null
                }
            });
        }

        object UploadPdf(Req r)
        {
            var m = Data.Get(Data.Modules, r["id"]);
            if (m == null) return No("Modul tidak ditemukan!");
            if (!Data.IsDosen(r["id_owner"])) return No(NotDosen);
            if (!r.Files.TryGetValue("file", out var f) || f.Data.Length == 0) return No("File tidak ada!");
            m.Pdf = FileName("modul" + m.Id, f.Name);
            Data.Bucket[m.Pdf] = f.Data;
            return Ok(null, m.Pdf);
        }

        /// <summary>attemptmateripdf / attemptmaterivideo: the student opened the module's PDF or video.</summary>
        object Opened(Req r, string kind)
        {
            var m = Data.Get(Data.Modules, r["modulkelas_id"]);
            var u = Data.User(r["user_id"]);
            if (m == null || u == null) return No("Modul atau user tidak ditemukan!");
            Data.Opens.Add(new Opened { UserId = u.Id, ModulId = m.Id, Kind = kind, Date = DateTime.Now });
            return Ok(null, "Attempt tercatat");
        }

        // ---- quiz management ----

        /// <summary>Refused with HTTP 400: the game shows "Error Membuat Quis" from Catch.</summary>
        object CreateQuis(Req r)
        {
            var m = Data.Get(Data.Modules, r["id_modul"]);
            string why = m == null ? "Modul tidak ditemukan!" : !Data.IsDosen(r["id_user"]) ? NotDosen
                : Data.QuisOf(m) != null ? "Quis sudah ada di modul ini!" : null;
            if (why != null) return new Status { Code = 400, Body = No(why) };
            var q = new Quis { Id = Data.NewId(), ModulId = m.Id, SkorMinimum = 60, Duration = 10 };
            Data.Quizzes.Add(q);
            return Ok(null, q.Id.ToString());
        }

        object DetailQuis(Req r)
        {
            var q = Data.Get(Data.Quizzes, r["id_quis"]);
            if (q == null) return No("Quis tidak ditemukan!", new { skorminimum = "", duration = "", questions = None });
            return Ok(new { skorminimum = q.SkorMinimum.ToString(), duration = q.Duration.ToString(), questions = Data.SoalOf(q).Select(SoalJson) });
        }

        object QuisSetting(Req r)
        {
            var q = Data.Get(Data.Quizzes, r["id_quis"]);
            if (q == null) return No("Quis tidak ditemukan!");
            if (!Data.IsDosen(r["id_user"])) return No(NotDosen);
            if (!int.TryParse(r["skorminimum"].Trim(), out var min) || !int.TryParse(r["duration"].Trim(), out var dur) || min < 0 || min > 100 || dur < 1)
                return No("Skor minimum (0-100) dan durasi (menit) harus angka!");
            q.SkorMinimum = min;
            q.Duration = dur;
            return Ok(null, "Pengaturan quis disimpan!");
        }

        /// <summary>addsoalquis (a new question of id_quis) and updatesoalquis (question id; its image stays).</summary>
        object SaveSoal(Req r, bool update)
        {
            var soal = update ? Data.Get(Data.Questions, r["id"]) : null;
            var q = update ? null : Data.Get(Data.Quizzes, r["id_quis"]);
            if (update ? soal == null : q == null) return No(update ? "Soal tidak ditemukan!" : "Quis tidak ditemukan!");
            if (!Data.IsDosen(r["id_user"])) return No(NotDosen);
            var benar = Letter(r["jawabanbenar"]);
            if (r["soal"].Trim() == "") return No("Soal tidak boleh kosong!");
            if (benar == null) return No("Jawaban benar harus a-e!");
            if (soal == null) Data.Questions.Add(soal = new Soal { Id = Data.NewId(), QuisId = q.Id });
            soal.Teks = r["soal"];
            soal.Jawaban = Enumerable.Range(1, 5).Select(i => r["jawaban" + i]).ToArray();
            soal.Benar = benar;
            return Ok(null, soal.Id.ToString());
        }

        object DeleteSoal(Req r)
        {
            var s = Data.Get(Data.Questions, r["id"]);
            if (s == null) return No("Soal tidak ditemukan!");
            if (!Data.IsDosen(r["id_user"])) return No(NotDosen);
            Data.Questions.Remove(s);
            return Ok(null, "Soal dihapus!");
        }

        object SoalImage(Req r)
        {
            var s = Data.Get(Data.Questions, r["id"]);
            if (s == null) return No("Soal tidak ditemukan!");
            if (!r.Files.TryGetValue("file", out var f) || f.Data.Length == 0) return No("File tidak ada!");
            s.Gambar = FileName("soal" + s.Id, f.Name);
            Data.Bucket[s.Gambar] = f.Data;
            return Ok(null, s.Gambar);
        }

        object OptionImage(Req r)
        {
            var s = Data.Get(Data.Questions, r["id"]);
            var opsi = Letter(r["opsi"]);
            if (s == null || opsi == null) return No("Soal atau opsi tidak ditemukan!");
            if (!r.Files.TryGetValue("file", out var f) || f.Data.Length == 0) return No("File tidak ada!");
            var name = FileName("soal" + s.Id + opsi, f.Name);
            Data.Bucket[name] = f.Data;
            s.Jawaban["abcde".IndexOf(opsi)] = "#gambar#" + name;
            return Ok(null, name);
        }

        object DeleteOptionImage(Req r)
        {
            var s = Data.Get(Data.Questions, r["id"]);
            var opsi = Letter(r["opsi"]);
            if (s == null || opsi == null) return No("Soal atau opsi tidak ditemukan!");
            s.Jawaban["abcde".IndexOf(opsi)] = "";
            return Ok(null, "Gambar opsi dihapus!");
        }

        /// <summary>Appends the questions of a file ImportExportSoalQuisHelper exported ({"questions": [...]}) to the quiz.</summary>
        object ImportSoal(Req r)
        {
            var q = Data.Get(Data.Quizzes, r["id_quis"]);
            if (q == null) return No("Quis tidak ditemukan!");
            if (!r.Files.TryGetValue("file", out var f)) return No("File tidak ada!");
            JArray list;
            try { list = JObject.Parse(Encoding.UTF8.GetString(f.Data))["questions"] as JArray; }
            catch (JsonException) { list = null; }
            if (list == null) return No("File soal tidak valid!");
            int n = 0;
            foreach (var x in list.OfType<JObject>())
            {
                string S(string k) => (string)x[k] ?? "";
                if (S("soal").Trim() == "") continue;
                Data.Questions.Add(new Soal
                {
                    Id = Data.NewId(), QuisId = q.Id, Teks = S("soal"), Jawaban = Enumerable.Range(1, 5).Select(i => S("jawaban" + i)).ToArray(),
                    Benar = Letter(S("jawabanbenar")) ?? "a", Gambar = S("link_gambar")
                });
                n++;
            }
            return Ok(null, n + " soal diimport");
        }

        // ---- taking a quiz ----

        /// <summary>The user's open attempt (same seed, time and autosaved answers), or a new one.</summary>
        object AttemptQuis(Req r)
        {
            var q = Data.Get(Data.Quizzes, r["id_quis"]);
            var u = Data.User(r["id_user"]);
            if (q == null || u == null) return No("Quis atau user tidak ditemukan!", NoSoalList);
            var a = Data.OpenAttempt(q, u.Id);
            if (a == null) Data.Attempts.Add(a = new Attempt { Id = Data.NewId(), QuisId = q.Id, UserId = u.Id, Seed = random.Next(1, 1000000), Start = DateTime.Now });
            var soal = Data.SoalOf(q);
            return Ok(new
            {
                attempttime = Stamp(a.Start), datetimenow = Stamp(DateTime.Now), duration = q.Duration, seed = a.Seed,
                lastjawaban = Fit(a.Jawaban, soal.Count), questions = soal.Select(SoalJson)
            });
        }

        object AutosaveJawaban(Req r)
        {
            var q = Data.Get(Data.Quizzes, r["id_quis"]);
            var u = Data.User(r["id_user"]);
            var a = q == null || u == null ? null : Data.OpenAttempt(q, u.Id);
            if (a == null) return No("Tidak ada attempt yang aktif!", SendShape(0, q?.SkorMinimum ?? 0, false));
            a.Jawaban = r["jawaban"];
            return Ok(SendShape(0, q.SkorMinimum, false), "Jawaban tersimpan");
        }

        /// <summary>Closes the user's latest unsent attempt: score = right answers × 100 / questions.</summary>
        object SendJawaban(Req r)
        {
            var q = Data.Get(Data.Quizzes, r["id_quis"]);
            var u = Data.User(r["id_user"]);
            var a = q == null || u == null ? null : Data.Attempts.LastOrDefault(t => t.QuisId == q.Id && t.UserId == u.Id && !t.Sent);
            if (a == null) return No("Tidak ada attempt yang aktif!", SendShape(0, q?.SkorMinimum ?? 0, false));
            var soal = Data.SoalOf(q);
            var answers = Fit(r["jawaban"] == "" ? "z#" : r["jawaban"], soal.Count).Split('#', StringSplitOptions.RemoveEmptyEntries);
            var right = soal.Select((s, i) => answers[i] == s.Benar).ToList();
            a.Jawaban = string.Concat(answers.Select(x => x + "#"));
            a.ApakahBenar = string.Concat(right.Select(b => b ? "y#" : "n#"));
            a.Skor = soal.Count == 0 ? 0 : right.Count(b => b) * 100 / soal.Count;
            a.Complete = a.Skor >= q.SkorMinimum;
            a.Sent = true;
            a.Done = DateTime.Now;
            return Ok(SendShape(a.Skor, q.SkorMinimum, a.Complete), a.Complete ? "Lulus" : "Belum lulus");
        }

        object ReviewQuis(Req r)
        {
            var q = Data.Get(Data.Quizzes, r["id_quis"]);
            var u = Data.User(r["id_user"]);
            if (q == null || u == null) return No("Quis atau user tidak ditemukan!", new { info_attempt = None, questions = None });
            var soal = Data.SoalOf(q);
            return Ok(new
            {
                info_attempt = Data.Attempts.Where(a => a.QuisId == q.Id && a.UserId == u.Id && a.Sent).Select(a => new
                {
                    id = a.Id.ToString(), skor = a.Skor, iscomplete = a.Complete, complete_date = Stamp(a.Done),
                    jawaban = Fit(a.Jawaban, soal.Count), apakahbenar = Fit(a.ApakahBenar, soal.Count), seed = a.Seed
                }),
                questions = soal.Select(SoalJson)
            });
        }
    }
}

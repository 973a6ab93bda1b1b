// Stand-in for the game's PHP web API database: the accounts, classes, subjects (mapel), modules,
// quizzes, attempts, announcements, banners and game servers, in memory, seeded from seed.json and
// the files in seed/ (embedded resources). Tests may read and change it between requests; lock on it
// for anything longer than one call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace ServerStandIn
{
    public class Item { public int Id; }

    public class Account : Item
    {
        public string Email = "", Password = "", Username = "", NamaLengkap = "", NipNis = "", Role = "Mahasiswa", AvatarData = "";
        public int? HiScore;
    }

    public class Kelas : Item { public string Nama = ""; public int GuruId; public List<int> Murid = new List<int>(); }

    public class Mapel : Item
    {
        public int KelasId, OwnerId, MinimumModul;
        public string Nama = "", Deskripsi = "", Jadwal = "";
        public bool Published;
    }

    public class Modul : Item { public int MapelId; public string Nama = "", Deskripsi = "", Pdf = "", Video = ""; }

    public class Quis : Item { public int ModulId, SkorMinimum, Duration; }

    public class Soal : Item
    {
        public int QuisId;
        public string Teks = "", Benar = "a", Gambar = "";
        public string[] Jawaban = { "", "", "", "", "" };
    }

    /// <summary>One quiz attempt: open until sent (Sent), then scored.</summary>
    public class Attempt : Item
    {
        public int QuisId, UserId, Seed, Skor;
        public DateTime Start, Done;
        public string Jawaban = "", ApakahBenar = "";
        public bool Sent, Complete;
    }

    /// <summary>A student opened a module's PDF ("pdf") or video ("video").</summary>
    public class Opened { public int UserId, ModulId; public string Kind = ""; public DateTime Date; }

    public class Informasi : Item { public string Text = "", LinkFoto = "", Date = ""; }

    public class Banner : Item { public string Status = "", Orientation = "", LinkUrl = "", Image = ""; }

    /// <summary>A game server of a world scene; Port is handed out at Start (a listener when Up).</summary>
    public class GameServer { public string Scene = ""; public bool Up; public int Port; }

    /// <summary>A teacher's class room; Port stays 0 while it is launching.</summary>
    public class Room { public string Creator = "", Code = "", Pw = "", VcToken = ""; public DateTime Created; public int Port; }

    public class Versions { public string RealGamePCVersion = "", RealGameAndroidVersion = "", AndroidLink = "", PcLink = ""; }

    public class Data
    {
        public string TokenSecret = "", ScoreKey = "";
        public int NextId = 100;
        public double RoomLaunchSeconds = 2;
        public Versions Versions = new Versions();
        public List<string> Files = new List<string>();
        public List<Account> Accounts = new List<Account>();
        public List<Kelas> Classes = new List<Kelas>();
        public List<Mapel> Subjects = new List<Mapel>();
        public List<Modul> Modules = new List<Modul>();
        public List<Quis> Quizzes = new List<Quis>();
        public List<Soal> Questions = new List<Soal>();
        public List<Attempt> Attempts = new List<Attempt>();
        public List<Opened> Opens = new List<Opened>();
        public List<Informasi> Announcements = new List<Informasi>();
        public List<Banner> Banners = new List<Banner>();
        public List<GameServer> Servers = new List<GameServer>();
        public List<Room> Rooms = new List<Room>();
        /// <summary>Files served under /play/bucket/ (module PDFs, quiz and announcement images, banners).</summary>
        public Dictionary<string, byte[]> Bucket = new Dictionary<string, byte[]>();
        /// <summary>Classroom whiteboard material served under /uploads/materi/.</summary>
        public Dictionary<string, byte[]> Materi = new Dictionary<string, byte[]>();

        /// <summary>The seed: seed.json and the files it names, from this assembly's resources.</summary>
        public static Data LoadSeed()
        {
            var asm = typeof(Data).Assembly;
            byte[] Res(string name)
            {
                using var s = asm.GetManifestResourceStream(name) ?? throw new FileNotFoundException("seed resource " + name);
                var m = new MemoryStream(); s.CopyTo(m); return m.ToArray();
            }
            var d = JsonConvert.DeserializeObject<Data>(Encoding.UTF8.GetString(Res("seed.json")));
            foreach (var f in d.Files) d.Bucket[f] = Res("seed/" + f);
            return d;
        }

        public int NewId() => NextId++;

        public static T Get<T>(List<T> list, string id) where T : Item =>
            int.TryParse((id ?? "").Trim(), out var i) ? list.Find(x => x.Id == i) : null;

        public Account User(string id) => Get(Accounts, id);
        public Account FindUser(string username) => Accounts.Find(a => string.Equals(a.Username, (username ?? "").Trim(), StringComparison.OrdinalIgnoreCase));
        public bool IsDosen(string id) => User(id)?.Role == "Dosen";

        /// <summary>The login token of an account: the same across restarts (secret, id and password hashed).</summary>
        public string Token(Account a) =>
            Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(TokenSecret + ":" + a.Id + ":" + a.Password))).ToLowerInvariant()[..40];

        public Account ByToken(string token) => string.IsNullOrEmpty(token) ? null : Accounts.Find(a => Token(a) == token.Trim());

        public Quis QuisOf(Modul m) => Quizzes.Find(q => q.ModulId == m.Id);
        public List<Soal> SoalOf(Quis q) => Questions.Where(s => s.QuisId == q.Id).ToList();
        public List<Modul> ModulOf(Mapel s) => Modules.Where(m => m.MapelId == s.Id).ToList();

        /// <summary>A module is complete for a user once its quiz is passed; without a quiz, once its PDF or video was opened.</summary>
        public bool IsComplete(Modul m, int userId)
        {
            var q = QuisOf(m);
            return q != null ? Attempts.Any(a => a.QuisId == q.Id && a.UserId == userId && a.Sent && a.Complete)
                             : Opens.Any(o => o.ModulId == m.Id && o.UserId == userId);
        }

        public DateTime? LastAttempt(Modul m, int userId)
        {
            var q = QuisOf(m);
            var dates = Opens.Where(o => o.ModulId == m.Id && o.UserId == userId).Select(o => o.Date)
                .Concat(Attempts.Where(a => q != null && a.QuisId == q.Id && a.UserId == userId).Select(a => a.Sent ? a.Done : a.Start));
            return dates.Any() ? dates.Max() : null;
        }

        /// <summary>The user's open attempt of a quiz: not sent and not past its duration.</summary>
        public Attempt OpenAttempt(Quis q, int userId) =>
            Attempts.LastOrDefault(a => a.QuisId == q.Id && a.UserId == userId && !a.Sent && DateTime.Now < a.Start.AddMinutes(q.Duration));

        public void DeleteQuis(Quis q)
        {
            Questions.RemoveAll(s => s.QuisId == q.Id);
            Attempts.RemoveAll(a => a.QuisId == q.Id);
            Quizzes.Remove(q);
        }

        public void DeleteModul(Modul m)
        {
            var q = QuisOf(m);
            if (q != null) DeleteQuis(q);
            Opens.RemoveAll(o => o.ModulId == m.Id);
            Modules.Remove(m);
        }

        public void DeleteMapel(Mapel s)
        {
            foreach (var m in ModulOf(s)) DeleteModul(m);
            Subjects.Remove(s);
        }
    }
}

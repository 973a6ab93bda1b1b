// Stand-in for the game's PHP web API: accounts (login, user info, register, avatar, full name,
// role), class rooms and the classroom whiteboard upload, the minigame's hi scores and leaderboard,
// the world's game servers, banners, announcements and the served game versions.
using System;
using System.Linq;
using System.Text;

namespace ServerStandIn
{
    public partial class WebServer
    {
        static readonly object NoUser = new { id = "", username = "", nama_lengkap = "", avatar_data = "" };

        void AddAccountRoutes()
        {
            api["login.php"] = Login;
            api["getuserinfo.php"] = UserInfo;
            api["register.php"] = Register;
            api["saveavatar.php"] = SaveAvatar;
            api["changefullname.php"] = ChangeFullname;
            api["getrole.php"] = r => Data.ByToken(r["token"]) is Account a
                ? new { result = "success", role = a.Role } : new { result = "failed", role = "Normal" };
            api["createclassroom.php"] = CreateRoom;
            api["deleteclassroom.php"] = DeleteRoom;
            api["getmyclassroominfo.php"] = r => RoomInfo(Data.ByToken(r["login_token"]) is Account a ? Data.Rooms.Find(x => x.Creator == a.Username) : null, true);
            api["getclassroominfo.php"] = r => RoomInfo(FindRoom(r), true);
            api["getruangkelasaddres.php"] = r => RoomInfo(FindRoom(r), false);
            api["uploadmateri.php"] = UploadMateri;
            api["gethiscore.php"] = r => Data.ByToken(r["login_token"]) is Account a
                ? new { result = "succes", score = (a.HiScore ?? 0).ToString() } : new { result = "failed", score = "0" };
            api["sethiscore.php"] = SetHiScore;
            api["getminigameleaderboard.php"] = _ => new
            {
                result = "success",
                data = Data.Accounts.Where(a => a.HiScore != null).OrderByDescending(a => a.HiScore).ThenBy(a => a.Username)
                    .Take(10).Select(a => new { username = a.Username, score = a.HiScore.Value })
            };
            api["getserveraddr.php"] = ServerAddr;
            api["getallinformasi.php"] = r => InformasiList(int.MaxValue);
            api["getallinformasilimit.php"] = r => InformasiList(5);
        }

        // ---- accounts ----

        object Login(Req r)
        {
            var a = Data.Accounts.Find(x => x.Email.Equals(r["email"].Trim(), StringComparison.OrdinalIgnoreCase));
            if (a == null || a.Password != r["password"]) return No("Email atau password salah!", new { token = "" });
            return Answer("succes", "Login berhasil!", new { token = Data.Token(a) });
        }

        object UserInfo(Req r)
        {
            var a = Data.ByToken(r["token"]);
            if (a == null) return No("Token tidak valid!", NoUser);
            return Answer("succes", "", new { id = a.Id.ToString(), username = a.Username, nama_lengkap = a.NamaLengkap, avatar_data = a.AvatarData ?? "" });
        }

        object Register(Req r)
        {
            string email = r["email"].Trim(), username = r["username"].Trim();
            if (email == "" || r["password"] == "" || username == "" || r["nama_lengkap"].Trim() == "") return No("Data belum lengkap!");
            if (Data.Accounts.Any(a => a.Email.Equals(email, StringComparison.OrdinalIgnoreCase))) return No("Email sudah terdaftar!");
            if (Data.FindUser(username) != null) return No("Username sudah dipakai!");
            Data.Accounts.Add(new Account
            {
                Id = Data.NewId(), Email = email, Password = r["password"], Username = username,
                NipNis = r["nipnis"], NamaLengkap = r["nama_lengkap"].Trim(), Role = "Mahasiswa"
            });
            return Ok(null, "Registrasi berhasil, silakan login!");
        }

        object SaveAvatar(Req r)
        {
            var a = Data.ByToken(r["token"]);
            if (a == null) return No("Token tidak valid!");
            a.AvatarData = r["avatar_data"];
            return Ok(null, "Avatar tersimpan!");
        }

        object ChangeFullname(Req r)
        {
            var a = Data.Accounts.Find(x => x.Email.Equals(r["email"].Trim(), StringComparison.OrdinalIgnoreCase));
            if (a == null || a.Password != r["password"]) return No("Password Salah!");
            if (r["nama_lengkap"].Trim() == "") return No("Nama lengkap kosong!");
            a.NamaLengkap = r["nama_lengkap"].Trim();
            return Ok(null, "Nama lengkap diganti!");
        }

        // ---- class rooms ----

        object CreateRoom(Req r)
        {
            var a = Data.ByToken(r["login_token"]);
            if (a == null || a.Role != "Dosen") return No("Hanya dosen yang dapat membuat ruang kelas!");
            if (Data.Rooms.Any(x => x.Creator == a.Username)) return No("Anda sudah memiliki ruang kelas!");
            string code;
            do code = new string(Enumerable.Range(0, 6).Select(_ => "ABCDEFGHJKLMNPQRSTUVWXYZ23456789"[random.Next(32)]).ToArray());
            while (Data.Rooms.Any(x => x.Code == code));
            Data.Rooms.Add(new Room
            {
                Creator = a.Username, Code = code, Pw = random.Next(10000).ToString("D4"),
                VcToken = Convert.ToHexString(Guid.NewGuid().ToByteArray()).ToLowerInvariant(), Created = DateTime.Now
            });
            return Ok(null, "Ruang kelas sedang dibuat!");
        }

        object DeleteRoom(Req r)
        {
            var a = Data.ByToken(r["login_token"]);
            var room = a == null ? null : Data.Rooms.Find(x => x.Creator == a.Username);
            if (room == null) return No("Ruang kelas tidak ditemukan!");
            CloseRoom(room.Code);
            Data.Rooms.Remove(room);
            return Ok(null, "Ruang kelas dihapus!");
        }

        Room FindRoom(Req r) => Data.Rooms.Find(x => x.Code.Equals(r["room_meet_code"].Trim(), StringComparison.OrdinalIgnoreCase) && x.Pw == r["room_meet_pw"].Trim());

        /// <summary>ClassRoomInfo of a room; a room past its launch time gets its game port now.</summary>
        object RoomInfo(Room room, bool launchingIsOk)
        {
            if (room != null && room.Port == 0 && DateTime.Now >= room.Created.AddSeconds(RoomLaunchSeconds)) room.Port = Listen(room.Code);
            var info = new
            {
                ip = room == null ? "" : Host, port = room == null || room.Port == 0 ? "" : room.Port.ToString(),
                room_meet_code = room?.Code ?? "", room_meet_pw = room?.Pw ?? "", room_creator = room?.Creator ?? "", room_vc_token = room?.VcToken ?? ""
            };
            if (room == null) return No("Ruang kelas tidak ditemukan!", info);
            if (room.Port == 0 && !launchingIsOk) return No("Ruang kelas masih disiapkan!", info);
            return Ok(info, room.Port == 0 ? "Launching" : "Ready");
        }

        object UploadMateri(Req r)
        {
            if (!r.Files.TryGetValue("file", out var f) || f.Data.Length == 0) return No("File tidak ada!");
            var name = System.IO.Path.GetFileName(f.Name);
            Data.Materi[name] = f.Data;
            return Ok(null, name);
        }

        // ---- minigame ----

        /// <summary>The score arrives as MiniGame1Controller.XOREncrypt sends it: Base64 of "score#x2#tx2#tx1" XORed with the key.</summary>
        object SetHiScore(Req r)
        {
            var a = Data.ByToken(r["login_token"]);
            if (a == null) return No("Token tidak valid!");
            string[] parts;
            try
            {
                var bytes = Convert.FromBase64String(r["score"]);
                var key = Encoding.UTF8.GetBytes(Data.ScoreKey);
                for (int i = 0; i < bytes.Length; i++) bytes[i] ^= key[i % key.Length];
                parts = Encoding.UTF8.GetString(bytes).Split('#');
            }
            catch (FormatException) { return No("Skor tidak valid!"); }
            if (parts.Length != 4 || !parts.All(p => int.TryParse(p, out _)) || int.Parse(parts[1]) != 2 * int.Parse(parts[0]))
                return No("Skor tidak valid!");
            int score = int.Parse(parts[0]);
            if (a.HiScore == null || score > a.HiScore) a.HiScore = score;
            return Ok(null, "Skor tersimpan!");
        }

        // ---- world ----

        object ServerAddr(Req r)
        {
            var list = Data.Servers.Where(s => s.Scene == r["scene"]).Select(s => new { ip = Host, port = s.Port.ToString() }).ToList();
            return list.Count == 0 ? No("No Server", new { address_list = list }) : Ok(new { address_list = list });
        }

        object BannerStatus(Req r)
        {
            var b = Data.Get(Data.Banners, r["id"]);
            return new { status = b?.Status ?? "Offline", linkurl = b?.LinkUrl ?? "", orientation = b?.Orientation ?? "" };
        }

        /// <summary>The announcements, newest first (at most max of them).</summary>
        object InformasiList(int max) => new
        {
            result = "success",
            data = Data.Announcements.OrderByDescending(i => i.Date).ThenByDescending(i => i.Id).Take(max)
                .Select(i => new { id = i.Id.ToString(), text = i.Text, linkfoto = i.LinkFoto, datetimeadded = i.Date })
        };
    }
}

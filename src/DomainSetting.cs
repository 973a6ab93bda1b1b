/// <summary>
/// Where the game's web API lives: the API and bucket bases and the endpoint names under the API base.
/// </summary>
[System.Serializable]
public class DomainSetting
{
    public string ApiBase = "https://campusverse.example/play/api/";
    public string BucketBase = "https://campusverse.example/play/bucket/";

    public string LoginUrl = "login.php";
    public string UserInfoUrl = "getuserinfo.php";
    public string RegisterUrl = "register.php";
    public string SaveAvatarUrl = "saveavatar.php";
    public string ChangeFullnameUrl = "changefullname.php";
    public string RoleInfoUrl = "getrole.php";

    public string CreateClassRoomUrl = "createclassroom.php";
    public string DeleteClassRoomUrl = "deleteclassroom.php";
    public string GetMyClassRoomInfoUrl = "getmyclassroominfo.php";
    public string GetClassRoomInfoUrl = "getclassroominfo.php";

    public string GetHiScoreUrl = "gethiscore.php";
    public string SetHiScoreUrl = "sethiscore.php";
}

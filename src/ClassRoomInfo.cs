/// <summary>
/// Serializable server answers: a classroom's address, port, meeting codes and voice token, and a
/// high score, with every field a string.
/// </summary>
[System.Serializable]
public class ClassRoomInfo
{
    public string result;
    public string message;
    public string ip;
    public string port;
    public string room_meet_code;
    public string room_meet_pw;
    public string room_creator;
    public string room_vc_token;
}

[System.Serializable]
public class HiScoreResponse
{
    public string result;
    public string score;
}

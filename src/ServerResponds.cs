/// <summary>
/// Serializable reply shapes that RestClient fills from the server's JSON: a result with a message,
/// plus a token, the user's profile fields, or a role.
/// </summary>
[System.Serializable]
public class ServerResponds
{
    public string result;
    public string message;
}

[System.Serializable]
public class TokenResponse
{
    public string result;
    public string message;
    public string token;
}

[System.Serializable]
public class UserInfo
{
    public string result;
    public string message;
    public string id;
    public string username;
    public string nama_lengkap;
    public string avatar_data;
}

[System.Serializable]
public class RoleInfo
{
    public string result;
    public string role;
}

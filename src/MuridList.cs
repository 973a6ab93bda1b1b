/*
 * Serializable response holding a Murid list, initialized empty, where each Murid has string
 * user_id and username fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

[System.Serializable]
public class MuridListResponse
{
    public string result;
    public string message;
    public List<Murid> users = new List<Murid>();
}

[System.Serializable]
public class Murid
{
    public string user_id;
    public string username;
}

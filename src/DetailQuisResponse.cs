/*
 * Serializable record of string fields plus a SoalJawabanQuis list that is empty rather than null
 * when freshly constructed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

[System.Serializable]
public class DetailQuisResponse
{
    public string result;
    public string message;
    public string skorminimum;
    public string duration;
    public List<SoalJawabanQuis> questions = new List<SoalJawabanQuis>();
}

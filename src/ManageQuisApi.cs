/*
 * Serializable shapes shared by question listing and review responses: both carry SoalJawabanQuis
 * lists, while the review response adds per-attempt InfoAttempQuis records with skor, iscomplete
 * and seed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

[System.Serializable]
public class ListSoalQuisResponse
{
    public string result;
    public string message;
    public string attempttime;
    public string datetimenow;
    /// <summary>
    /// duration and seed are integers here, whereas DetailQuisResponse keeps duration as a string.
    /// </summary>
    public int duration;
    public int seed;
    public string lastjawaban;
    public List<SoalJawabanQuis> questions = new List<SoalJawabanQuis>();
}

[System.Serializable]
public class SoalJawabanQuis
{
    public string id;
    public string soal;
    public string jawaban1;
    public string jawaban2;
    public string jawaban3;
    public string jawaban4;
    public string jawaban5;
    public string jawabanbenar;
    public string link_gambar = "";
}

[System.Serializable]
public class ReviewQuisListResponse
{
    public string result;
    public string message;
    /// <summary>
    /// Unlike questions, info_attempt has no initializer, so it is null on a freshly constructed
    /// instance.
    /// </summary>
    public List<InfoAttempQuis> info_attempt;
    public List<SoalJawabanQuis> questions = new List<SoalJawabanQuis>();
}

[System.Serializable]
public class InfoAttempQuis
{
    public string id;
    public int skor;
    public bool iscomplete;
    public string complete_date;
    public string jawaban;
    public string apakahbenar;
    public int seed;
}

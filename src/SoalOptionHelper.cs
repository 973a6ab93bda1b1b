// SKELETON
using UnityEngine;
using UnityEngine.UI;
public class SoalOptionHelper : MonoBehaviour
{
    public Toggle opsiSelectedA, opsiSelectedB, opsiSelectedC, opsiSelectedD, opsiSelectedE;
    public Toggle opsiGambarA, opsiGambarB, opsiGambarC, opsiGambarD, opsiGambarE;
    public Toggle opsiTextA, opsiTextB, opsiTextC, opsiTextD, opsiTextE;
}

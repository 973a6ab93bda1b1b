/*
 * Asks for confirmation before saving changes to the item named by what, and raises OnOke only if
 * the user confirms.
 */
using UnityEngine;
using UnityEngine.Events;

public class BtnSimpanTest : MonoBehaviour
{
    public string what;
    public UnityEvent OnOke;
    public void TestSimpan()
    {
        NotificationSystem.instance.ShowConfirmDialog(OKEE, "Simpan Perubahan?", "Perubahan terhadap " + what + " ini akan di simpan");
    }

    public void OKEE()
    {
        OnOke?.Invoke();
    }
}

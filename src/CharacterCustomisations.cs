/*
 * Switches a character preview between two base bodies and cycles hair, shirt, pants, shoes and
 * accessory options. Each option is a child object under a per-gender parent in the matching
 * array. Every next/pref method wraps its index within the child count of the current gender's
 * parent, then calls Aply, which hides all options and shows the selected ones. Because every
 * array is indexed by Gender, each needs entries at 0 and 1.
 */
using UnityEngine;

public class CharacterCustomisations : MonoBehaviour
{
    /// <summary>
    /// A value of 0 shows MaleBase and any other value shows FemaleBase. It also selects the entry
    /// used in every option array.
    /// </summary>
    [SerializeField] int Gender;
    [SerializeField] int hair;
    [SerializeField] int shirt;
    [SerializeField] int pant;
    [SerializeField] int shoe;
    [SerializeField] int accesories;

    [SerializeField] GameObject MaleBase;
    [SerializeField] GameObject FemaleBase;
    [SerializeField] GameObject[] HairBase;
    [SerializeField] GameObject[] ShirtBase;
    [SerializeField] GameObject[] PantBase;
    [SerializeField] GameObject[] ShoeBase;
    [SerializeField] GameObject[] AccesoriesBase;


    /// <summary>
    /// Hides every child under the current gender's five option parents, so Aply can then turn on
    /// one per category.
    /// </summary>
    void disableOther()
    {
        for (int i = 0; i < HairBase[Gender].transform.childCount; i++) { HairBase[Gender].transform.GetChild(i).gameObject.SetActive(false); }
        for (int i = 0; i < ShirtBase[Gender].transform.childCount; i++) { ShirtBase[Gender].transform.GetChild(i).gameObject.SetActive(false); }
        for (int i = 0; i < PantBase[Gender].transform.childCount; i++) { PantBase[Gender].transform.GetChild(i).gameObject.SetActive(false); }
        for (int i = 0; i < ShoeBase[Gender].transform.childCount; i++) { ShoeBase[Gender].transform.GetChild(i).gameObject.SetActive(false); }
        for (int i = 0; i < AccesoriesBase[Gender].transform.childCount; i++) { AccesoriesBase[Gender].transform.GetChild(i).gameObject.SetActive(false); }

    }

    void Aply()
    {
        disableOther();

        if(Gender == 0)
        {
            MaleBase.gameObject.SetActive(true);
            FemaleBase.gameObject.SetActive(false);
        }
        else
        {
            MaleBase.gameObject.SetActive(false);
            FemaleBase.gameObject.SetActive(true);
        }

        try
        {
            // Indexes are used as they stand. After a gender switch, one can be past the new
            // parent's child count; GetChild then throws and control moves to the catch.
            HairBase[Gender].transform.GetChild(hair).gameObject.SetActive(true);
            ShirtBase[Gender].transform.GetChild(shirt).gameObject.SetActive(true);
            PantBase[Gender].transform.GetChild(pant).gameObject.SetActive(true);
            ShoeBase[Gender].transform.GetChild(shoe).gameObject.SetActive(true);
            AccesoriesBase[Gender].transform.GetChild(accesories).gameObject.SetActive(true);
        }
        catch
        {
            // On any failure, all five indexes reset to 0. disableOther hides anything turned on
            // before the failing line, and the first option is shown for four categories. The
            // accessory stays hidden even though its index is 0.
            hair = shirt = pant = shoe = accesories = 0;
            disableOther();
            HairBase[Gender].transform.GetChild(0).gameObject.SetActive(true);
            ShirtBase[Gender].transform.GetChild(0).gameObject.SetActive(true);
            PantBase[Gender].transform.GetChild(0).gameObject.SetActive(true);
            ShoeBase[Gender].transform.GetChild(0).gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// There are only two genders: next wraps 1 to 0 and pref wraps 0 to 1. The option indexes are
    /// kept, and Aply resets them if they fall out of range.
    /// </summary>
    public void nextGender()
    {
        Gender++;
        if (Gender > 1)
        {
            Gender = 0;
        }
        Aply();
    }

    public void prefGender()
    {
        Gender--;
        if (Gender < 0)
        {
            Gender = 1;
        }
        Aply();
    }

    public void nextHair()
    {
        hair++;

        // Stepping past the last child wraps to 0. With 3 hair children, index 2 becomes 0.
        if (hair > HairBase[Gender].transform.childCount - 1)
        {
            hair = 0;
        }

        Aply();
    }

    public void prefHair()
    {
        hair--;

        if (hair < 0)
        {
            // Stepping below 0 wraps to the last child. With 3 hair children, index 0 becomes 2.
            hair = HairBase[Gender].transform.childCount - 1;
        }

        Aply();
    }

    public void nextShirt()
    {
        shirt++;

        if (shirt > ShirtBase[Gender].transform.childCount - 1)
        {
            shirt = 0;
        }

        Aply();
    }

    public void prefShirt()
    {
        shirt--;

        if (shirt < 0)
        {
            shirt = ShirtBase[Gender].transform.childCount - 1;
        }

        Aply();
    }

    public void nextPant()
    {
        pant++;

        if (pant > PantBase[Gender].transform.childCount - 1)
        {
            pant = 0;
        }

        Aply();
    }

    public void prefPant()
    {
        pant--;

        if (pant < 0)
        {
            pant = PantBase[Gender].transform.childCount - 1;
        }

        Aply();
    }

    public void nextShoe()
    {
        shoe++;

        if (shoe > ShoeBase[Gender].transform.childCount - 1)
        {
            shoe = 0;
        }

        Aply();
    }

    public void prefShoe()
    {
        shoe--;

        if (shoe < 0)
        {
            shoe = ShoeBase[Gender].transform.childCount - 1;
        }

        Aply();
    }

    /// <summary>
    /// This uses the same wrap as the other categories. The range comes from the current gender's
    /// parent, so switching gender changes how many accessories can be cycled.
    /// </summary>
    public void nextAccesories()
    {
        accesories++;

        if (accesories > AccesoriesBase[Gender].transform.childCount - 1)
        {
            accesories = 0;
        }

        Aply();
    }

    public void prefAccesories()
    {
        accesories--;

        if (accesories < 0)
        {
            accesories = AccesoriesBase[Gender].transform.childCount - 1;
        }

        Aply();
    }
}

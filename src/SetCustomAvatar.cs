/*
 * At Start, applies a fixed head and hair index plus clothing indices set in the inspector to the
 * referenced CharacterCustomization. The hat and accessory calls are wrapped so that an exception
 * there is ignored, but the shirt, pants and shoe calls are not.
 */
using UnityEngine;

public class SetCustomAvatar : MonoBehaviour
{
    /// <summary>
    /// The initializer covers only acce, so hat starts at 0 and acce at 1.
    /// </summary>
    public int hat, acce = 1;
    public int tsirt = 3, pants = 3, shoe = 3;

    [SerializeField] public CharacterCustomization curent;

    void Start()
    {

        curent.SetHeadByIndex(2);
        curent.SetHairByIndex(2);

        try
        {
            curent.SetElementByIndex(CharacterCustomization.ClothesPartType.Hat, hat);
        }
        catch
        {

        }
        try
        {
            curent.SetElementByIndex(CharacterCustomization.ClothesPartType.Accessory, acce);
        }
        catch
        {

        }
        curent.SetElementByIndex(CharacterCustomization.ClothesPartType.TShirt, tsirt);
        curent.SetElementByIndex(CharacterCustomization.ClothesPartType.Pants, pants);
        curent.SetElementByIndex(CharacterCustomization.ClothesPartType.Shoes, shoe);
    }
}

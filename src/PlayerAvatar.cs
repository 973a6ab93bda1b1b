/*
 * Shares a player's avatar look across a FishNet session and applies it to one of two character
 * models. When the client starts, the owner loads its saved look from PlayerPrefs into localData.
 * Each client then applies the synced values it currently holds and sends localData to the server.
 * The server copies the values into the SyncVars and broadcasts OnChangeAvatar. Each observer then
 * waits half a second and applies the avatar again.
 */
#region Usings
using System;
using System.Collections;
using System.Collections.Generic;
using FishNet;
using FishNet.Object;
using UnityEngine;
using VApp.Share;
using FishNet.Object.Synchronizing; // for Network Sync var.

#endregion

public class PlayerAvatar : NetworkBehaviour
{
    #region  networkInitialize script for sync data to all client

    /// <summary>
    /// These values are written on the server in SendMyAvatarData and read on each client by
    /// AplyAvatar.
    /// </summary>
    [SyncVar] public int Head;
    [SyncVar] public int Hair;
    [SyncVar] public int Hat;
    [SyncVar] public int Accessory;
    [SyncVar] public int Shirt;
    [SyncVar] public int Pants;
    [SyncVar] public int Shoes;
    [SyncVar] public int SkinColor;
    [SyncVar] public float Height;
    [SyncVar] public float Fat;
    [SyncVar] public float Muscle;
    [SyncVar] public float Thin;
    [SyncVar] public float Slimness;
    [SyncVar] public float Breast;
    [SyncVar] public int Gender;


    /// <summary>
    /// This is the appearance SendMyAvatarData sends, overwritten for the owner from the
    /// PlayerPrefs key "PlayerAvatarData".
    /// </summary>
    public PlayerAvatarData localData;




    [SerializeField] public CharacterCustomization male;
    [SerializeField] public CharacterCustomization female;
    /// <summary>
    /// Set by AplyAvatar to male or female according to Gender.
    /// </summary>
    [SerializeField] public CharacterCustomization curent;
    [SerializeField] private GameObject maleObj;
    [SerializeField] private GameObject femaleObj;

    [Client]
    IEnumerator waitforsync()
    {
        // The fixed wait gives SyncVar changes from the server time to reach this client before
        // AplyAvatar reads them.
        yield return new WaitForSeconds(0.5f);
        AplyAvatar();
    }

    public override void OnStartClient()
    {
        base.OnStartClient();
        if (base.IsOwner)
        {

            // The current localData is serialized as the fallback, so with no saved key
            // FromJsonOverwrite rewrites localData with its own values.
            String _data = JsonUtility.ToJson(localData);
            JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString("PlayerAvatarData", _data), localData);

            AplyAvatar();

        }
        else
        {
            AplyAvatar();
        }

        // Argument order must match the SendMyAvatarData parameters; Gender is cast because the
        // SyncVar is an int.
        SendMyAvatarData(
            (int)localData.Gender,
            localData.Head,
            localData.Hair,
            localData.Hat,
            localData.Accessory,
            localData.Shirt,
            localData.Pants,
            localData.Shoes,
            localData.SkinColor,
            localData.Height,
            localData.Fat,
            localData.Muscle,
            localData.Thin,
            localData.Slimness,
            localData.Breast
        );
    }

    [ServerRpc]
    private void SendMyAvatarData(int gender, int Head, int Hair, int Hat, int Accessory, int Shirt, int Pants, int Shoes, int SkinColor, float height, float fat, float muscle, float thin, float slim, float breast)
    {
        this.Head = Head;
        this.Hair = Hair;
        this.Hat = Hat;
        this.Accessory = Accessory;
        this.Shirt = Shirt;
        this.Pants = Pants;
        this.Shoes = Shoes;
        this.SkinColor = SkinColor;
        Height = height;
        Fat = fat;
        Muscle = muscle;
        Thin = thin;
        Slimness = slim;
        Breast = breast;
        Gender = gender;
        // Runs on the server, so this call goes out to observers, who each reapply after the
        // delay.
        OnChangeAvatar();
    }

    [ObserversRpc]
    public void OnChangeAvatar()
    {
        StartCoroutine(waitforsync());
    }



    [Client]
    private void AplyAvatar()
    {
        // Gender 0 selects the male model and any other value selects the female one.
        if (Gender == 0)
        {
            // male model
            curent = male;
            maleObj.SetActive(true);
            femaleObj.SetActive(false);
            // The male model uses only Fat, Muscle and Thin, and the female model only Fat,
            // Slimness and Breast, so the other shape values have no effect on it.
            curent.SetBodyShape(CharacterCustomization.BodyShapeType.Fat, Fat);
            curent.SetBodyShape(CharacterCustomization.BodyShapeType.Muscles, Muscle);
            curent.SetBodyShape(CharacterCustomization.BodyShapeType.Thin, Thin);

        }
        else
        {
            // female model
            curent = female;
            maleObj.SetActive(false);
            femaleObj.SetActive(true);
            curent.SetBodyShape(CharacterCustomization.BodyShapeType.Fat, Fat);
            curent.SetBodyShape(CharacterCustomization.BodyShapeType.Slimness, Slimness);
            curent.SetBodyShape(CharacterCustomization.BodyShapeType.Breast, Breast);
        }
        // Indices are passed unchanged to whichever model curent now points to.
        curent.SetHeadByIndex(Head);
        curent.SetHairByIndex(Hair);
        curent.SetElementByIndex(CharacterCustomization.ClothesPartType.Hat, Hat);
        curent.SetElementByIndex(CharacterCustomization.ClothesPartType.Accessory, Accessory);
        curent.SetElementByIndex(CharacterCustomization.ClothesPartType.TShirt, Shirt);
        curent.SetElementByIndex(CharacterCustomization.ClothesPartType.Pants, Pants);
        curent.SetElementByIndex(CharacterCustomization.ClothesPartType.Shoes, Shoes);

        curent.SetHeight(Height);
        curent.SetMaterialByIndex(SkinColor);
    }

    #endregion
}

/*
 * Runs the avatar customisation screen. It loads saved avatar settings into a PlayerAvatarData,
 * applies them to the male or female CharacterCustomization model, and copies the model's current
 * choices back into that data every LateUpdate. The data is saved when the player enters the game.
 * Guests load and store the data in PlayerPrefs, while signed-in players load it from AuthManager
 * and save through AuthManager.SaveAvatar. The preview and back methods drive the UI animators and
 * swap the two button sets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class CharacterCustomisationManager : MonoBehaviour
{
    [SerializeField] PlayerAvatarData data;

    [SerializeField] private CharacterCustomization male;
    [SerializeField] private CharacterCustomization female;
    /// <summary>
    /// LateUpdate reads from curent every frame, so it must be the model that matches data.Gender.
    /// NextPrevGender and AplyAvatar keep the two in step.
    /// </summary>
    [SerializeField] private CharacterCustomization curent;

    [SerializeField] private TextMeshProUGUI nameTag;
    [SerializeField] private GameObject maleObj;
    [SerializeField] private GameObject femaleObj;


    [Header("Animation")]
    [SerializeField] private Animator[] animationUI;
    [SerializeField] private GameObject[] PreviewButton;
    [SerializeField] private GameObject[] EnterButton;

    private AsyncOperation loadingOperation;

    void Start()
    {
        LoadAvatar();
    }

    public void LoadGameScene()
    {
        PlayerPrefs.SetString("targetScene", "Globalmain");
        SceneManager.LoadScene("LoaderScene");
    }

    /// <summary>
    /// Only the gender and the shown model change here. The new model's own current choices reach
    /// data on the next LateUpdate, so body and clothes from the other gender are not carried over.
    /// </summary>
    public void NextPrevGender()
    {
        if (data.Gender == PlayerGender.Male)
        {
            data.Gender = PlayerGender.Female;
            curent = female;
            femaleObj.SetActive(true);
            maleObj.SetActive(false);
        }
        else
        {
            data.Gender = PlayerGender.Male;
            curent = male;
            femaleObj.SetActive(false);
            maleObj.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the model matching data.Gender and pushes the stored values into it. Male takes Fat,
    /// Muscles and Thin; female takes Fat, Slimness and Breast. The other two shape values stay in
    /// data without being applied.
    /// </summary>
    public void AplyAvatar()
    {
        if(data.Gender == PlayerGender.Male)
        {
            curent = male;
            maleObj.SetActive(true);
            femaleObj.SetActive(false);

            curent.SetBodyShape(CharacterCustomization.BodyShapeType.Fat, data.Fat);
            curent.SetBodyShape(CharacterCustomization.BodyShapeType.Muscles, data.Muscle);
            curent.SetBodyShape(CharacterCustomization.BodyShapeType.Thin, data.Thin);
        }
        else
        {
            curent = female;
            maleObj.SetActive(false);
            femaleObj.SetActive(true);

            curent.SetBodyShape(CharacterCustomization.BodyShapeType.Fat, data.Fat);
            curent.SetBodyShape(CharacterCustomization.BodyShapeType.Slimness, data.Slimness);
            curent.SetBodyShape(CharacterCustomization.BodyShapeType.Breast, data.Breast);
        }

        curent.SetHeadByIndex(data.Head);
        curent.SetHairByIndex(data.Hair);
        curent.SetElementByIndex(CharacterCustomization.ClothesPartType.Hat, data.Hat);
        curent.SetElementByIndex(CharacterCustomization.ClothesPartType.Accessory, data.Accessory);
        curent.SetElementByIndex(CharacterCustomization.ClothesPartType.TShirt, data.Shirt);
        curent.SetElementByIndex(CharacterCustomization.ClothesPartType.Pants, data.Pants);
        curent.SetElementByIndex(CharacterCustomization.ClothesPartType.Shoes, data.Shoes);


        curent.SetHeight(data.Height);
        curent.SetMaterialByIndex(data.SkinColor);

    }

    /// <summary>
    /// The current data is serialised first to act as the fallback. When there is no guest save, or
    /// a signed-in player has empty avatar_data, data is overwritten with its own values and stays
    /// as it was.
    /// </summary>
    public void LoadAvatar()
    {
        string getJson = JsonUtility.ToJson(data);
        string loadGuestData = PlayerPrefs.GetString("PlayerAvatarDataGuest", getJson);

        if (AuthManager.instance.isGuest)
        {    
            // FromJsonOverwrite fills the existing object, so any field missing from the JSON
            // keeps its current value.
            JsonUtility.FromJsonOverwrite(loadGuestData, data);
        }
        else
        { 
            if(!string.IsNullOrEmpty(AuthManager.instance.avatar_data))
            {
                JsonUtility.FromJsonOverwrite(AuthManager.instance.avatar_data, data);
            }
            else
            {
                JsonUtility.FromJsonOverwrite(getJson, data);
            }
        }

        if (AuthManager.instance.isGuest)
        {
            nameTag.text = PlayerPrefs.GetString("player_name");
        }
        else
        { 
            nameTag.text = AuthManager.instance.fullname;
        }

        // The loaded values must reach the model before the first LateUpdate. Otherwise LateUpdate
        // would copy the model's defaults over the loaded data.
        AplyAvatar();
    }

    public void EnterStikomverse()
    {
        string getJson = JsonUtility.ToJson(data);
        // PlayerAvatarData is written for every player. The guest copy under PlayerAvatarDataGuest
        // is the one LoadAvatar reads back for guests.
        PlayerPrefs.SetString("PlayerAvatarData", getJson);

        if (AuthManager.instance.isGuest)
        {
            PlayerPrefs.SetString("PlayerAvatarDataGuest", getJson);
        }
        else
        {
            // Signed-in players save through AuthManager with the stored token instead of the
            // guest key.
            AuthManager.instance.SaveAvatar(getJson, PlayerPrefs.GetString("token"));
        }
        LoadGameScene();
    }

    /// <summary>
    /// Fires BeginAnim on each UI animator, hides the preview buttons and shows the enter buttons.
    /// BackFromPreview undoes all three.
    /// </summary>
    public void ShowPreview()
    {
        foreach (Animator a in animationUI)
        {
            a.SetTrigger("BeginAnim");
        }
        foreach (GameObject a in PreviewButton)
        {
            a.SetActive(false);
        }
        foreach (GameObject a in EnterButton)
        {
            a.SetActive(true);
        }
        string getJson = JsonUtility.ToJson(data);
        // The avatar is also stored here, so PlayerPrefs holds the previewed choices even if
        // EnterStikomverse is never called.
        PlayerPrefs.SetString("PlayerAvatarData", getJson);

    }

    public void BackFromPreview()
    {
        foreach (Animator a in animationUI)
        {
            a.SetTrigger("Back");
        }
        foreach (GameObject a in PreviewButton)
        {
            a.SetActive(true);
        }
        foreach (GameObject a in EnterButton)
        {
            a.SetActive(false);
        }
    }

    public void BackToMenu()
    {
        PlayerPrefs.SetInt("avatomenu", 1);
        SceneManager.LoadScene("Menu Utama");
    }

    /// <summary>
    /// This runs after Update each frame, so any change made to curent during the frame is in data
    /// before a save. All five shape values are read regardless of gender, so data keeps both sets.
    /// </summary>
    private void LateUpdate()
    {
        data.Head = curent.headActiveIndex;
        data.Hair = curent.hairActiveIndex;
        data.Hat = curent.clothesActiveIndexes[CharacterCustomization.ClothesPartType.Hat];
        data.Accessory = curent.clothesActiveIndexes[CharacterCustomization.ClothesPartType.Accessory];
        data.Shirt = curent.clothesActiveIndexes[CharacterCustomization.ClothesPartType.TShirt];
        data.Pants = curent.clothesActiveIndexes[CharacterCustomization.ClothesPartType.Pants];
        data.Shoes = curent.clothesActiveIndexes[CharacterCustomization.ClothesPartType.Shoes];
        data.SkinColor = curent.materialActiveIndex;
        data.Height = curent.height;

        data.Fat = curent.fat;
        data.Muscle = curent.muscle;
        data.Thin = curent.thin;
        data.Slimness = curent.Slimness;
        data.Breast = curent.Breast;
        
    }
}





/// <summary>
/// Serializable so JsonUtility can write and read it. The int fields are indexes passed to the
/// CharacterCustomization index setters, and the floats hold height and body shape values.
/// </summary>
[System.Serializable]
public class PlayerAvatarData
{
    public int Head;
    public int Hair;
    public int Hat;
    public int Accessory;
    public int Shirt;
    public int Pants;
    public int Shoes;
    public int SkinColor;
    public float Height;

    public float Fat;
    public float Muscle;
    public float Thin;
    public float Slimness;
    public float Breast;

    public PlayerGender Gender;
}

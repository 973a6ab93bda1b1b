/// <summary>Gender 0 is male.</summary>
public enum PlayerGender
{
    Male = 0,
    Female = 1
}

/// <summary>PlayerPrefs "InputOption": 0 is touch, 1 is mouse and keyboard.</summary>
public enum InputMode
{
    Mobile = 0,
    MouseKeyboard = 1
}

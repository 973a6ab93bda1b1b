using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InputFieldMinimumINT : MonoBehaviour
{
    TMP_InputField inputField;
    public int minimumValue;
    // Start is called before the first frame update
    void Start()
    {
        inputField = GetComponent<TMP_InputField>();  
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnChange(string value)
    {
        try
        {
            if (int.Parse(value)<minimumValue)
            {
                inputField.text = minimumValue.ToString();
            }

        }
        catch
        {

        }
    }
}

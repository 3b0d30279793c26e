/*
 * Binds an InputField to an obscured preference key. Start creates the key as empty if it is
 * absent and loads it into the field, and SetPrefs writes the field's current text back.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

[RequireComponent(typeof(InputField))]
public class PlayerPrefsInputField : MonoBehaviour
{
    public string property;
    InputField field;
    void Start()
    {
        field = GetComponent<InputField>();
        if (!ObscuredPrefs.HasKey(property))
        {
            ObscuredPrefs.SetString(property, string.Empty);
        }
        field.text = ObscuredPrefs.GetString(property);
    }

    public void SetPrefs(string value)
    {
        ObscuredPrefs.SetString(property, field.text);
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lets a plain UI event flip a Toggle.
/// </summary>
[RequireComponent(typeof(Toggle))]
public class ToggleExtensions : MonoBehaviour
{
    private Toggle _toggle;
    // Start is called before the first frame update
    void Start()
    {
        _toggle = GetComponent<Toggle>();
    }

    public void Click()
    {
        _toggle.isOn = !_toggle.isOn;
    }

}

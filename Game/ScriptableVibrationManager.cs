using UnityEngine;

[CreateAssetMenu(menuName = "Scriptable Objects/Managers/Vibration")]
public class ScriptableVibrationManager : ScriptableObject
{
    /// <summary>
    /// The feedback for a success: one vibration of the device.
    /// </summary>
    public void HapticSuccess()
    {
        Handheld.Vibrate();
    }
}

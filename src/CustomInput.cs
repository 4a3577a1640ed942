using UnityEngine;

/// <summary>
/// The input settings component referenced by Settings.
/// </summary>
public class CustomInput : MonoBehaviour {
}

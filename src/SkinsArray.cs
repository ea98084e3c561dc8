using UnityEngine;

/// <summary>
/// The ships and their skins. Skins are flat, three per ship: ship n owns indices 3n to 3n+2.
/// </summary>
public class SkinsArray : MonoBehaviour
{
    public Vehicles[] vehicles;
    public Skins[] skins;
}

using UnityEngine;
using System;

/// <summary>
/// One skin: the model's material, the picture on its Garage button, and its price.
/// </summary>
[Serializable]
public class Skins
{
    public Material skinMaterial;
    public Material uiMaterial;
    public int skinPrice;
}

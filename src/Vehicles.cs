using UnityEngine;
using System;

/// <summary>
/// Serializable lets Unity save this and show it in the inspector as a field.
/// </summary>
[Serializable]
public class Vehicles
{
	public GameObject vehicleModel;		// 3D model of the vehicle.
	public string vehicleName;			// Name of the vehicle.
	public ShipLevels[] shipLevels;		// Level/rank of the vehicle. Higher the better (e.g. MIG 18 -> MIG 29)
	public Material meshSkin;			// Skin/texture of the MESH for the 3D vehicle model
}

using UnityEngine;
using System;

/// <summary>
/// Stats and price of one level of a ship. Speeds are in km/h; Price of level 0 buys the ship.
/// </summary>
[Serializable]
public class ShipLevels
{
    public float Speed;
    public float Acceleration;
    public float Nitro;
    public float NitroAcceleration;
    public float JumpForce;
    public float TurnForce;
    public float FlipForce;
    public float FlipRecharge;
    public int Price;
}

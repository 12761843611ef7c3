/*
 * Holds a battery charge that SwapBattery refills to maxCharge and switches draining on or off.
 * While draining, each Update lowers the charge by drainPerSecond per second, never below zero.
 */
using System;
using UnityEngine;

public class BatteryLevel : MonoBehaviour
{
    public float maxCharge = 100f;
    public float drainPerSecond = 1f;
    public float charge;

    private bool drain;

    void Update()
    {
        if (drain)
        {
            charge = Math.Max(0f, charge - drainPerSecond * Time.deltaTime);
        }
    }

    public void SwapBattery(bool enableBatteryDrain)
    {
        charge = maxCharge;
        drain = enableBatteryDrain;
    }
}

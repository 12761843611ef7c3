/*
 * Forces its box collider into a trigger, then gives any entering object with a BatteryLevel a
 * battery swap using the drain flag.
 */
using UnityEngine;

public class TriggerBattery : MonoBehaviour
{
    public bool enableBatteryDrain;

    private void Awake()
    {
        GetComponent<BoxCollider>().isTrigger = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        BatteryLevel batteryLevel = other.GetComponent<BatteryLevel>();
        if (batteryLevel)
        {
            batteryLevel.SwapBattery(enableBatteryDrain);
        }
    }
}

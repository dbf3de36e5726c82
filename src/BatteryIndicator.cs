/*
 * Each Awake overwrites the static _instance, so it holds the latest indicator woken.
 */
using UnityEngine;

public class BatteryIndicator : MonoBehaviour
{
    public static BatteryIndicator _instance;

    public GameObject batteryIcon;

    void Awake()
    {
        _instance = this;
    }
}

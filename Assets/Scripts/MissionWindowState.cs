/*
 * Names which mission popup is shown, or none.
 */
using UnityEngine;

[System.Serializable]
public enum MissionWindowState
{ 
    NONE,
    DAILY_CONFIRM,
    EMERGENCY_CONFIRM,
    DAILY_CLEARED_NOTIFY,
    EMERGENCY_CLEARED_NOTIFY,
    EMERGENCY_FAILED_NOTIFY
}

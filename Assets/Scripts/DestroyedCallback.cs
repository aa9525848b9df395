using UnityEngine;

/// <summary>
/// Called when an enemy is destroyed, with its object and its scientific power.
/// </summary>
public delegate void DestroyedCallback(GameObject obj, int scientificPower);

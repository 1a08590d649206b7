/*
 * Before a round ends, tags each valuable whose position lies inside the truck healer's heal area
 * with a TruckPersistedValuable marker, so later hooks can find it by that component.
 */
using UnityEngine;
using HarmonyLib;

[HarmonyPatch(typeof(RoundDirector), "EndRound")]
internal class Patch_EndRound
{
    static void Prefix()
    {
        var allValuables = Object.FindObjectsOfType<ValuableObject>();
        foreach (var v in allValuables)
        {
            if (IsInsideTruck(v))
            {
                v.gameObject.AddComponent<TruckPersistedValuable>();
                Debug.Log("[TruckPersistence] Marked " + v.name);
            }
        }
    }

    static bool IsInsideTruck(ValuableObject v)
    {
        var healer = Object.FindObjectOfType<TruckHealer>();
        if (healer == null) return false;

        Transform healTransform = healer.healSphere;
        if (healTransform == null) return false;

        var col = healTransform.GetComponent<Collider>();
        if (col == null) return false;

        // Bounds is the collider's axis-aligned world box, so points in its corners that lie
        // outside a round sphere still count as inside.
        return col.bounds.Contains(v.transform.position);
    }
}

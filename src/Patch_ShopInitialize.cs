/*
 * After shop setup, removes from potentialItems each entry whose name equals the name of a
 * valuable carrying the persistence marker.
 */
using HarmonyLib;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[HarmonyPatch(typeof(ShopManager), "ShopInitialize")]
internal class Patch_ShopInitialize
{
    static void Postfix(ShopManager __instance)
    {
        if (__instance.potentialItems == null) return;

        // Get all valuables currently marked for truck persistence
        var truckValuables = new List<ValuableObject>();
        var allValuables = Object.FindObjectsOfType<ValuableObject>();
        foreach (var v in allValuables)
        {
            if (v.GetComponent<TruckPersistedValuable>() != null)
                truckValuables.Add(v);
        }

        // Remove any potentialItems that correspond to these valuables
        __instance.potentialItems.RemoveAll(item =>
            truckValuables.Any(v => v.name == item.name)
        );

        Debug.Log("[TruckPersistence] Removed truck-persisted items from potentialItems");
    }
}

/*
 * Registers the plugin, applies the Harmony patches in the assembly, and keeps marked valuables in
 * the truck between rounds. During shop setup, a prefix marks valuables inside the heal area
 * before the original method runs. At round start, marked valuables are reparented to the truck
 * healer and frozen, once before StartRound and again after StartRoundLogic.
 */
using BepInEx;
using HarmonyLib;
using UnityEngine;

[BepInPlugin("modder.repo.truckpersistence", "Truck Persistence", "1.0.2")]
public class TruckPersistencePlugin : BaseUnityPlugin
{
    private void Awake()
    {
        Logger.LogInfo("Truck Persistence loaded!");
        Harmony harmony = new Harmony("modder.repo.truckpersistence");
        // PatchAll also picks up the nested patch classes below, because it scans every type
        // carrying a HarmonyPatch attribute.
        harmony.PatchAll();
    }
}

[HarmonyPatch(typeof(RoundDirector), "StartRound")]
internal class Patch_StartRound
{
    static void Prefix()
    {
        Debug.Log("[TruckPersistence] StartRound Prefix called");

        var allValuables = Object.FindObjectsOfType<ValuableObject>();
        foreach (var v in allValuables)
        {
            if (v.GetComponent<TruckPersistedValuable>() != null)
            {
                KeepInTruck(v);
            }
        }
    }

    /// <summary>
    /// Looks up an object named exactly Truck; logs an error and returns null if none exists.
    /// </summary>
    static Transform FindTruck()
    {
        var truck = GameObject.Find("Truck");
        if (truck == null)
        {
            Debug.LogError("[TruckPersistence] Truck not found!");
            return null;
        }
        return truck.transform;
    }

    private static void KeepInTruck(ValuableObject v)
    {
        var healer = Object.FindObjectOfType<TruckHealer>();
        // Without a healer nothing is moved, and the valuable stays wherever physics leaves it.
        if (healer == null) return;

        // Set parent directly to healer's transform
        v.transform.SetParent(healer.transform, true); // true keeps world position

        var rb = v.GetComponent<Rigidbody>();
        if (rb != null)
        {
            // Kinematic bodies ignore forces and gravity, so the valuable stays where it was
            // parented; velocities are cleared so no leftover motion carries over.
            rb.isKinematic = true;
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
        }

        Debug.Log("[TruckPersistence] Restored " + v.name);
    }

    static bool IsInsideTruck(ValuableObject v)
    {
        var healer = Object.FindObjectOfType<TruckHealer>();
        if (healer == null) return false;

        Transform healTransform = healer.healSphere;
        if (healTransform == null) return false;

        var col = healTransform.GetComponent<Collider>();
        if (col == null) return false;

        return col.bounds.Contains(v.transform.position);
    }

    [HarmonyPatch(typeof(RoundDirector), "StartRoundLogic")]
    private class Patch_StartRoundLogic
    {
        static void Postfix()
        {
            Debug.Log("[TruckPersistence] StartRoundLogic Postfix");

            var allValuables = Object.FindObjectsOfType<ValuableObject>();
            foreach (var v in allValuables)
            {
                if (v.GetComponent<TruckPersistedValuable>() != null)
                {
                    // Reapplies the same parenting and freeze after the round logic has run.
                    Patch_StartRound.KeepInTruck(v);
                }
            }
        }
    }

    [HarmonyPatch(typeof(ShopManager), "ShopInitialize")]
    private class Patch_ShopInitialize
    {
        static void Prefix()
        {
            Debug.Log("[TruckPersistence] ShopInitialize Prefix called");

            var allValuables = Object.FindObjectsOfType<ValuableObject>();
            foreach (var v in allValuables)
            {
                if (Patch_StartRound.IsInsideTruck(v))
                {
                    // Checks for an existing marker so that repeated shop setups don't stack
                    // components.
                    if (v.GetComponent<TruckPersistedValuable>() == null)
                    {
                        v.gameObject.AddComponent<TruckPersistedValuable>();
                        Debug.Log($"[TruckPersistence] Marked {v.name} for persistence");
                    }
                }
            }
        }

        static bool IsInsideTruck(Vector3 pos)
        {
            // Fixed-coordinate test: (0, 1, 6) passes, while (0, 1, 5) fails because both
            // comparisons are strict.
            return pos.y > 0f && pos.z > 5f;
        }
    }
}

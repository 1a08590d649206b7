/*
 * Tests the plug-in's patches against the stub scene. The static constructor loads the plug-in
 * once. Truck and Valuable rebuild a fresh scene of a truck, its heal sphere and moving valuables.
 * Each test then calls a round or shop method and checks which valuables got marked, what became
 * of them, or what was left in the shop list.
 */
using System.Linq;
using HarmonyLib;
using UnityEngine;
using Xunit;

// One class: its tests run one at a time over the shared scene.
public class PluginTests
{
    /// <summary>
    /// Runs once before the first test, so the patches are loaded when any test starts.
    /// </summary>
    static PluginTests() => new GameObject("Truck Persistence").AddComponent<TruckPersistencePlugin>();

    static TruckHealer Truck(bool collider = true)
    {
        // Clearing the shared scene list stops FindObjectsOfType from returning objects left
        // behind by earlier tests.
        GameObject.scene.Clear();
        var healer = new GameObject("Truck").AddComponent<TruckHealer>();
        healer.healSphere = new GameObject("Heal Sphere").transform;
        healer.healSphere.position = new Vector3(0, 1, 8);
        // Without a collider the sphere has no bounds, which the theory below uses to check that
        // nothing is marked.
        if (collider) healer.healSphere.gameObject.AddComponent<Collider>().size = new Vector3(4, 2, 4);
        return healer;
    }

    static ValuableObject Valuable(string name, float x, float y, float z)
    {
        var valuable = new GameObject(name).AddComponent<ValuableObject>();
        // A nonzero velocity lets the start-of-round test show that it is reset to zero.
        valuable.gameObject.AddComponent<Rigidbody>().velocity = new Vector3(1, 1, 1);
        valuable.transform.position = new Vector3(x, y, z);
        return valuable;
    }

    /// <summary>
    /// A valuable counts as marked when it carries a TruckPersistedValuable component.
    /// </summary>
    static bool Marked(ValuableObject v) => v.GetComponent<TruckPersistedValuable>() != null;

    static RoundDirector Round() => new GameObject("Round Director").AddComponent<RoundDirector>();

    [Fact]
    public void LoadPatchesTheRoundAndTheShop()
    {
        // Sorting the names keeps the check independent of the order Harmony lists them in, and
        // exactly these four methods must be patched.
        Assert.Equal(new[] { "EndRound", "ShopInitialize", "StartRound", "StartRoundLogic" }, Harmony.GetAllPatchedMethods().Select(m => m.Name).Order());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EndOfRoundMarksValuablesInsideTheHealSphereCollider(bool collider)
    {
        Truck(collider);
        // The sphere's bounds are centred at (0,1,8) with half-sizes (2,1,2). The Vase is offset
        // by (1,-0.5,1), which is inside. The Lamp is offset by (3,0,0), and 3 > 2 puts it
        // outside.
        var inside = Valuable("Vase", 1, 0.5f, 9);
        var outside = Valuable("Lamp", 3, 1, 8);
        Round().EndRound();
        Assert.Equal(collider, Marked(inside));
        Assert.False(Marked(outside));
    }

    [Theory]
    [InlineData("StartRound")]
    [InlineData("StartRoundLogic")]
    public void NextRoundKeepsMarkedValuablesInTheTruck(string method)
    {
        var healer = Truck();
        var marked = Valuable("Vase", 0, 1, 8);
        // Marks the Vase by hand, so this test does not rely on EndRound having run.
        marked.gameObject.AddComponent<TruckPersistedValuable>();
        var unmarked = Valuable("Lamp", 0, 1, 8);
        // Each start method is called by name, so one body covers both patches.
        typeof(RoundDirector).GetMethod(method).Invoke(Round(), null);
        var body = marked.GetComponent<Rigidbody>();
        Assert.Same(healer.transform, marked.transform.parent);
        Assert.True(body.isKinematic);
        Assert.Equal(Vector3.zero, body.velocity);
        Assert.Null(unmarked.transform.parent);
    }

    [Fact]
    public void ShopLeavesOutItemsNamedLikeMarkedValuables()
    {
        Truck();
        // Against the same bounds, the Vase is offset by (1,0.5,1) and falls inside. The Lamp is
        // offset by (3,1,1), and x is out of range. ShopInitialize itself must mark the Vase, as
        // the next assert shows.
        var vase = Valuable("Vase", 1, 1.5f, 9);
        var lamp = Valuable("Lamp", 3, 2, 9);
        var shop = new GameObject("Shop").AddComponent<ShopManager>();
        shop.potentialItems = new[] { "Vase", "Lamp", "Drone" }.Select(n => new Item { name = n }).ToList();
        shop.ShopInitialize();
        Assert.True(Marked(vase));
        Assert.False(Marked(lamp));
        // Only the item named like the marked Vase is removed, and the remaining items keep their
        // order.
        Assert.Equal(new[] { "Lamp", "Drone" }, shop.potentialItems.Select(i => i.name));

        // A null list must stay null, and the shop call must not throw.
        shop.potentialItems = null;
        shop.ShopInitialize();
        Assert.Null(shop.potentialItems);
    }
}

// The host's part: loads the plug-in, lays out the truck and the arguments (NAME=x,y,z a valuable,
// NAME a shop item), then runs a round's end, the next start and the shop.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

new GameObject("Truck Persistence").AddComponent<TruckPersistencePlugin>();
var healSphere = new GameObject("Heal Sphere").transform;
healSphere.position = new Vector3(0, 1, 8);
healSphere.gameObject.AddComponent<Collider>().size = new Vector3(4, 2, 4);
var truck = new GameObject("Truck");
truck.AddComponent<TruckHealer>().healSphere = healSphere;
var shop = new GameObject("Shop").AddComponent<ShopManager>();
shop.potentialItems = new();
foreach (var arg in args)
{
    var parts = arg.Split('=');
    if (parts.Length == 1)
    {
        shop.potentialItems.Add(new Item { name = arg });
        continue;
    }
    var p = parts[1].Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
    var valuable = new GameObject(parts[0]).AddComponent<ValuableObject>();
    valuable.gameObject.AddComponent<Rigidbody>();
    valuable.transform.position = new Vector3(p[0], p[1], p[2]);
}

var round = new GameObject("Round Director").AddComponent<RoundDirector>();
round.EndRound();
round.StartRound();
round.StartRoundLogic();
shop.ShopInitialize();

foreach (var v in UnityEngine.Object.FindObjectsOfType<ValuableObject>())
{
    bool kept = v.transform.parent == truck.transform && v.GetComponent<Rigidbody>().isKinematic;
    Console.WriteLine(v.name + (kept ? ": kept in the truck" : ": not kept"));
}
Console.WriteLine("Shop: " + string.Join(", ", shop.potentialItems.Select(i => i.name)));

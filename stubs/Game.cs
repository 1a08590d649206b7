// Stand-in for the game's classes that the patches name; their methods stay empty: the patches are the work.
using System.Collections.Generic;
using UnityEngine;

public class RoundDirector : MonoBehaviour
{
    public void EndRound() { }

    public void StartRound() { }

    public void StartRoundLogic() { }
}

public class ShopManager : MonoBehaviour
{
    public List<Item> potentialItems;

    public void ShopInitialize() { }
}

public class ValuableObject : MonoBehaviour { }

public class TruckHealer : MonoBehaviour
{
    public Transform healSphere;
}

public class Item : ScriptableObject { }

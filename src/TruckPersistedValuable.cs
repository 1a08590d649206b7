/*
 * Empty marker component; its presence alone flags a valuable for keeping.
 */
using UnityEngine;

public class TruckPersistedValuable : MonoBehaviour
{
}

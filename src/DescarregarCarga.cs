/*
 * The item unloaded at a structure to be repaired there; Inventario shows its tasks.
 */
using UnityEngine;

public class DescarregarCarga : MonoBehaviour
{
    public Item item;
}

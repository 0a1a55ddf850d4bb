/*
 * One item of an inventory: its stack, weight, sprite and slot, the tasks of an item to repair and
 * the 3D model that stands for it.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public string itemName;
    public Sprite sprite;
    public int quantidade;
    public float peso;
    public GameController.TipoSlotInventarioUI tipoSlot;
    public SlotInventarioUI slotInventarioUI;
    public GameObject prefab3dNormal;

    [Header("Item a reparar")]
    public float porcentagemReparo;
    public Tarefas tarefas;
}

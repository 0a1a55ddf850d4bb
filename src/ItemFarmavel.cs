/*
 * The 3D model of a resource; item is the Item (with its Recurso) that the model stands for.
 */
using UnityEngine;

public class ItemFarmavel : MonoBehaviour
{
    public Item item;
}

/*
 * Marks an item as a resource; items of the same tipoRecurso stack together.
 */
using UnityEngine;

public class Recurso : MonoBehaviour
{
    public GameController.Recurso tipoRecurso;
}

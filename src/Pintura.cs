/*
 * Painting task state; Tarefas counts its reward only once concluido is set.
 */
using TMPro;
using UnityEngine;

public class Pintura : MonoBehaviour
{
    public bool concluido;
    public int recompensa;
}

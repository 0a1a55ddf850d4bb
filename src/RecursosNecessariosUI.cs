/*
 * One required resource; Reparo adds each custoCompra into its repair cost sum.
 */
using TMPro;
using UnityEngine;

public class RecursosNecessariosUI : MonoBehaviour
{
    public GameController.Recurso tipoRecurso;
    public int quantidade;
    public bool concluido;
    public int custoCompra;
}

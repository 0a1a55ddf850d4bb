/*
 * Works out a repair reward once at Start from the purchase costs of the required resources.
 * Tarefas pays it only when reparado is set.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Reparo : MonoBehaviour
{ 
    public bool pronto_p_reparar;
    public bool reparado;

    public List<RecursosNecessariosUI> listaRecursosNecessarios;
    public int custoMinimo;
    public int somaCustos;
    public float porcentagemGanho;
    public int recompensa;

    void Start()
    {
        somaCustos = 0;
        for (int g = 0; g < listaRecursosNecessarios.Count; g++)
        {
            somaCustos += listaRecursosNecessarios[g].custoCompra;
        }

        // Costs 40 and 60, porcentagemGanho 0.25 and custoMinimo 10 give 100 * 0.25 + 10 = 35. An
        // empty list gives just custoMinimo.
        recompensa = Mathf.RoundToInt((somaCustos * porcentagemGanho) + custoMinimo);
    }
}

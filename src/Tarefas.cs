/*
 * Adds the rewards of the linked repair, polishing and painting tasks, counting only the finished
 * ones. Shows the sum in the shared inventory UI.
 */
using TMPro;
using UnityEngine;

public class Tarefas : MonoBehaviour
{
    public Reparo tarefaReparo;
    public Polimento tarefaPolimento;
    public Pintura tarefaPintura;
    public int recompensaTotal;

    
    void Update()
    {
               
    }

    /// <summary>
    /// The total changes only when this is called. A missing or unfinished task adds 0, so a
    /// finished repair worth 35 plus an unfinished painting worth 20 gives 35.
    /// </summary>
    public void CalculaRecompensaTotal()
    {
        int soma_reparo = 0;
        int soma_polimento = 0;
        int soma_pintura = 0;

        if (tarefaReparo != null)
        {
            if (tarefaReparo.reparado)
            {
                soma_reparo = tarefaReparo.recompensa;
            }
        }

        if (tarefaPolimento != null)
        {
            if (tarefaPolimento.concluido)
            {
                soma_polimento = tarefaPolimento.recompensa;
            }
        }

        if (tarefaPintura != null)
        {
            if (tarefaPintura.concluido)
            {
                soma_pintura = tarefaPintura.recompensa;
            }
        }

        recompensaTotal = soma_reparo + soma_polimento + soma_pintura;

        // Concatenating with an empty string turns the int into the displayed text.
        Inventario.inventario.textRecompensaTotal.text = "" + recompensaTotal;
    }
}

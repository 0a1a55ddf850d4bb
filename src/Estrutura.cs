/*
 * A structure with an inventory. Like Veiculo's doors, it looks for the player within
 * raioDeteccao and hands itself to Inventario.estrutura; when the player walks off it takes itself
 * back and closes the panels it had opened. A structure with no transfInventario accepts no
 * resources.
 */
using System.Collections.Generic;
using UnityEngine;

public class Estrutura : MonoBehaviour
{
    public string nomeEstrutura;
    public float raioDeteccao;
    public bool abrirInventario;

    [Header("Inventario")]
    public Transform transfInventario;
    public List<Item> listaItens = new List<Item>();

    void FixedUpdate()
    {
        Inventario inventario = Inventario.inventario;
        int layerMask = (1 << Player.player.gameObject.layer);

        if (Physics.OverlapSphere(transform.position, raioDeteccao, layerMask).Length != 0)
        {
            inventario.estrutura = this;
        }
        else if (inventario.estrutura == this)
        {
            if (abrirInventario)
            {
                abrirInventario = false;
                inventario.abrirInventarioPlayer = false;
                inventario.UIInventarioEstrutura.SetActive(false);
                inventario.ApagarTodosUIContentEstrutura();
                inventario.DestroiTodosUIContentItensInventarioPlayer();
            }
            inventario.estrutura = null;
            inventario.slotSelecionadoEstrutura = null;
            inventario.UIMostraTarefas();
        }
    }
}

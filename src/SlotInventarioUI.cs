/*
 * Represents one inventory item as a draggable UI slot. Selecting the slot searches the children
 * of a vehicle, structure or player inventory for the Item whose slotInventarioUI is this slot. It
 * stores that child's index in the shared Inventario as the selected slot. Dragging lifts the slot
 * onto the main canvas and follows the pointer. Dropping on a slot of the same tipoSlot moves both
 * this slot and the item's GameObject under that slot. Any other drop sends them back to the
 * inventory's content and item transforms.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SlotInventarioUI : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler
{
    public GameController.TipoSlotInventarioUI tipoSlot;

    private Vector3 posInicial;
    private Transform parentInicial;

    public Image image;
    public TextMeshProUGUI textQtd;
    public Item item;
    public Inventario inventario;
    public bool btnUIEstrutura;
    public bool slotUINaoMover;

    public void slotSelec()
    {
        VerificaBotaoSelecionado(true);
    }

    /// <summary>
    /// Matching is by reference: for example, if the third child's Item points at this slot, the
    /// index stored is 2. Each search only considers children of one transform, and every child
    /// must carry an Item or GetComponent returns null and the comparison throws. The structure
    /// branches set slotSelecionadoEstrutura and clear slotSelecionado; the player branch does the
    /// opposite, so only one index is ever set at a time.
    /// </summary>
    void VerificaBotaoSelecionado(bool ajustaDivisor)
    {
        if (transform.parent.gameObject == Inventario.inventario.contentEstrutura.gameObject) //btnUIEstrutura
        {
            // When the item's grandparent has a Veiculo, that vehicle's inventory is searched
            // first, and a match returns before the structure is searched.
            if (item.transform.parent.parent.GetComponent<Veiculo>())
            {
                Veiculo veiculoEmQuestao = item.transform.parent.parent.GetComponent<Veiculo>();
                for (int f = 0; f < veiculoEmQuestao.transfInventario.childCount; f++)
                {
                    if (veiculoEmQuestao.transfInventario.GetChild(f).GetComponent<Item>().slotInventarioUI == this)
                    {
                        inventario.slotInventarioUISelet = veiculoEmQuestao.transfInventario.GetChild(f).GetComponent<Item>().slotInventarioUI;
                        inventario.slotSelecionadoEstrutura = f;
                        inventario.slotSelecionado = null;
                        return;
                    }
                }
            }

            if (inventario.estrutura)
            {
                for (int f = 0; f < inventario.estrutura.transfInventario.childCount; f++)
                {
                    if (inventario.estrutura.transfInventario.GetChild(f).GetComponent<Item>().slotInventarioUI == this)
                    {
                        inventario.slotInventarioUISelet = inventario.estrutura.transfInventario.GetChild(f).GetComponent<Item>().slotInventarioUI;
                        inventario.slotSelecionadoEstrutura = f;
                        inventario.slotSelecionado = null;
                        return;
                    }
                }
            }
        }
        else
        {
            for (int f = 0; f < inventario.transfInventario.childCount; f++)
            {
                if (inventario.transfInventario.GetChild(f).GetComponent<Item>().slotInventarioUI == this)
                {
                    inventario.slotInventarioUISelet = inventario.transfInventario.GetChild(f).GetComponent<Item>().slotInventarioUI;
                    inventario.slotSelecionado = f;
                    inventario.slotSelecionadoEstrutura = null;
                    // The slider runs from 1 to the stack size and starts full, so a stack of 5
                    // gives range 1 to 5, value 5 and text "5".
                    if (ajustaDivisor)
                    {
                        inventario.sliderDivisorItens.minValue = 1f;
                        inventario.sliderDivisorItens.maxValue = inventario.transfInventario.GetChild(f).GetComponent<Item>().quantidade;
                        inventario.sliderDivisorItens.value = inventario.sliderDivisorItens.maxValue;
                        inventario.textQtdItemSlider.text = inventario.transfInventario.GetChild(f).GetComponent<Item>().quantidade.ToString();
                    }
                    return;
                }
            }
        }

        // Reached only when no child matched, leaving no selected slot.
        inventario.slotInventarioUISelet = null;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (slotUINaoMover) return;

        //Atribui as posições antes do Drag
        posInicial = transform.position;
        parentInicial = transform.parent;

        // Reparenting to the canvas lets the slot move freely over the other UI while it is
        // dragged.
        transform.SetParent(GameController.gameController.CanvasUI);

        transform.position = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (slotUINaoMover) return;

        transform.position = eventData.position;
        // Turning off raycasts on the dragged image makes pointerEnter at drop time report the
        // slot underneath instead of this one.
        transform.GetComponent<Image>().raycastTarget = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (slotUINaoMover) return;

        GameObject obj = eventData.pointerEnter; //o objeto da colisão no clique

        if (obj != null && obj.GetComponent<SlotInventarioUI>()) 
        { 
            //Se o objeto que que colidiu tem um SlotInventario...
            if (obj.GetComponent<SlotInventarioUI>().tipoSlot == item.tipoSlot)
            { 
                //Se os tipos de slot forem iguais...
                transform.position = obj.transform.position; // Posicionar o slot na posição do slot UI que foi colidido
                transform.SetParent(obj.transform); // Muuda o parente do slot para o colidido
                // The slot is shrunk 5 units inside the target, so a 100x100 target gives 95x95.
                transform.GetComponent<RectTransform>().sizeDelta = new Vector2(obj.GetComponent<RectTransform>().rect.width - 5, obj.GetComponent<RectTransform>().rect.height - 5);
                item.transform.SetParent(obj.transform); // Muda o parente target para o colidido

                // The item leaves the list of the inventory its slot belongs to;
                // VoltarAoSlotOrigem adds it back if it is dropped elsewhere later.
                item.slotInventarioUI.inventario.listaItens.Remove(item); // a Lista itens do inventário remove o item movido
                transform.GetChild(0).gameObject.SetActive(false); // Desativar o texto
            }
            else
            {
                VoltarAoSlotOrigem();
            }
        }
        else
        {
            //Se o objeto que que colidiu não tem um SlotInventario...
            VoltarAoSlotOrigem();
        }

        // Raycasts are restored on every drop path so the slot can be picked up again.
        transform.GetComponent<Image>().raycastTarget = true;

    }

    /// <summary>
    /// The return target is always the inventory's content transform, not the parent saved when the
    /// drag began.
    /// </summary>
    void VoltarAoSlotOrigem()
    {
        transform.position = inventario.contentTransform.position; // Slot movido volta a posição inicial...
        transform.SetParent(inventario.contentTransform); // Slot movido volta a ter o agrupador inicial como parente...
        item.transform.SetParent(item.slotInventarioUI.inventario.transfInventario); //GO item volta a ser filho do inventário
        transform.GetChild(0).gameObject.SetActive(true); // Slot movido reativa o texto...

        // The Contains check keeps a slot that was never moved out from being listed twice.
        if (!inventario.listaItens.Contains(item)) // verifica se a lista itens do inventario possui o item que anteriormente estava no slot arrastado
        {
            inventario.listaItens.Add(item); //Se não possuir ele adiciona na lista
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }
}

/*
 * Exercises the player inventory through a fresh Cena that xUnit builds for each test: the tests
 * feed key codes, frames, drags and slider values, then read the resulting UI objects and item
 * lists. They cover opening and closing the panel, slot selection driving the split slider,
 * dragging the key into and out of the equipment slot, and the weight slowdown. They also call the
 * inventory's public add, remove and lookup methods directly, with their stack-merge and
 * weight-label arithmetic.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TestesInventario
{
    readonly Cena cena = new Cena();

    Inventario inventario { get { return cena.inventario; } }

    /// <summary>
    /// Slot children exist only while the panel is open; the first test shows closing it leaves
    /// contentTransform with zero children.
    /// </summary>
    SlotInventarioUI Slot(int i)
    {
        return inventario.contentTransform.GetChild(i).GetComponent<SlotInventarioUI>();
    }

    [Fact]
    public void I_abre_e_fecha_o_inventario_fechando_loja_e_menu()
    {
        cena.Quadro();
        cena.gameController.UILojaTiozao.SetActive(true);
        cena.gameController.canvasMenuBotaoDireito.gameObject.SetActive(true);

        cena.Tecla(KeyCode.I);
        Assert.True(inventario.UIInventario.activeSelf);
        Assert.False(cena.gameController.UILojaTiozao.activeSelf);
        // The starting stacks are 5, 3 and 1 in slot order, and slot 0 is the metal.
        Assert.Equal(new[] { "5", "3", "1" }, Enumerable.Range(0, 3).Select(i => Slot(i).textQtd.text));
        Assert.Equal("Metal bruto", Slot(0).image.sprite.name);

        cena.Tecla(KeyCode.I);
        Assert.False(inventario.UIInventario.activeSelf);
        Assert.False(cena.gameController.canvasMenuBotaoDireito.gameObject.activeSelf);
        Assert.Equal(0, inventario.contentTransform.childCount);
    }

    [Fact]
    public void Selecionar_slot_ajusta_o_divisor_e_libera_a_transferencia()
    {
        cena.Tecla(KeyCode.I);
        Assert.False(inventario.sliderDivisorItens.interactable);
        Assert.False(inventario.btnTranfereItem.interactable);

        Slot(0).slotSelec();
        cena.Quadro();
        Assert.Equal(0, inventario.slotSelecionado);
        // Selecting the 5-item stack makes the slider span 1 to 5 and start at the maximum, so a
        // plain transfer moves the whole stack.
        Assert.Equal((1f, 5f, 5f), (inventario.sliderDivisorItens.minValue, inventario.sliderDivisorItens.maxValue, inventario.sliderDivisorItens.value));
        Assert.Equal("5", inventario.textQtdItemSlider.text);
        Assert.True(inventario.sliderDivisorItens.interactable);
        Assert.True(inventario.btnTranfereItem.interactable);

        cena.Divisor(2);
        Assert.Equal("2", inventario.textQtdItemSlider.text);
    }

    [Fact]
    public void Arrastar_a_chave_ao_slot_de_equipamento_e_devolve_la()
    {
        cena.Tecla(KeyCode.I);
        // Slot 2 holds the key, a single-item stack; its Item is kept because the item and its
        // slot UI are reparented separately.
        SlotInventarioUI chave = Slot(2);
        Item item = chave.item;

        cena.Arrastar(chave, cena.slotEquipamento.gameObject);
        Assert.Same(cena.slotEquipamento.transform, chave.transform.parent);
        Assert.Same(cena.slotEquipamento.transform, item.transform.parent);
        // Once equipped, the slot is resized to 95 by 95 and its quantity label is hidden.
        Assert.Equal((95f, 95f), (chave.GetComponent<RectTransform>().sizeDelta.x, chave.GetComponent<RectTransform>().sizeDelta.y));
        Assert.DoesNotContain(item, inventario.listaItens);
        Assert.False(chave.textQtd.gameObject.activeSelf);
        Assert.True(chave.image.raycastTarget);

        // Dropping on nothing sends the slot back to contentTransform and the item back to
        // transfInventario, and re-adds it to listaItens.
        cena.Arrastar(chave, null);
        Assert.Same(inventario.contentTransform, chave.transform.parent);
        Assert.Same(inventario.transfInventario, item.transform.parent);
        Assert.Contains(item, inventario.listaItens);
        Assert.True(chave.textQtd.gameObject.activeSelf);
    }

    [Fact]
    public void Arrastar_para_slot_de_outro_tipo_volta_e_slot_fixo_nao_se_move()
    {
        cena.Tecla(KeyCode.I);
        SlotInventarioUI metal = Slot(0);
        cena.Arrastar(metal, cena.slotEquipamento.gameObject);
        Assert.Same(inventario.contentTransform, metal.transform.parent);
        // A refused drop must not add the metal to the list a second time.
        Assert.Equal(1, inventario.listaItens.Count(i => i == metal.item));

        Transform pai = cena.slotEquipamento.transform.parent;
        // The equipment slot itself is dragged here; its parent must not change.
        cena.Arrastar(cena.slotEquipamento, null);
        Assert.Same(pai, cena.slotEquipamento.transform.parent);
    }

    [Fact]
    public void Carregar_mais_de_85_por_cento_do_peso_deixa_o_jogador_lento()
    {
        // Taking from the structure reached by walking right fills the player to 97 of 100, over
        // the 85 percent mark, which drops currentSpeed to 0.4.
        cena.Andar(1, 0, 4.5f);
        cena.Tecla(KeyCode.F);
        cena.inventario.contentEstrutura.GetChild(0).GetComponent<SlotInventarioUI>().slotSelec();
        cena.Tecla(KeyCode.T);
        cena.Quadro();

        Assert.Equal("97/100", inventario.textPeso.text);
        Assert.Equal(0.4f, cena.player.currentSpeed, 3);
        float x = cena.player.transform.position.x;
        cena.Andar(-1, 0, 1);
        // Moving for 1 at speed 0.4 shifts x by exactly 0.4.
        Assert.Equal(x - 0.4f, cena.player.transform.position.x, 3);
    }

    [Fact]
    public void Chamadas_publicas_do_inventario()
    {
        cena.Quadro();
        Item metal = inventario.listaItens[0], chave = inventario.listaItens[2];
        Item metalDaOficina = cena.oficina.listaItens[0];

        // A resource already held merges into the existing stack: 5 plus 4 gives 9, the list keeps
        // 3 entries and the label reads 25/100.
        inventario.AdicionarItemInventarioPlayer(metalDaOficina, 4);
        Assert.Equal(9, metal.quantidade);
        Assert.Equal(3, inventario.listaItens.Count);
        Assert.Equal("25/100", inventario.textPeso.text);

        inventario.AdicionarItemInventarioPlayer(cena.tarefasMotor.GetComponent<Item>(), 1);
        Assert.Equal(4, inventario.listaItens.Count);
        Assert.Equal("Motor", inventario.listaItens[3].itemName);
        // A non-resource item is added as a separate Item object, not the one passed in, and lands
        // at index 3.
        Assert.NotSame(cena.tarefasMotor.GetComponent<Item>(), inventario.listaItens[3]);
        Assert.Equal(3, inventario.VerificaPosicaoDoItemNaListaInventarioPlayer(inventario.listaItens[3]));

        Assert.True(inventario.VerificaSeContemRecursoInventarioPlayer(metalDaOficina, out int? n));
        Assert.Equal(0, n);
        // Removing all 9 metal removes the stack, after which the lookup returns false with a null
        // index.
        inventario.RemoverRecursoInventarioPlayer(metalDaOficina, 9);
        Assert.DoesNotContain(metal, inventario.listaItens);
        Assert.False(inventario.VerificaSeContemRecursoInventarioPlayer(metalDaOficina, out n));
        Assert.Null(n);

        inventario.RemoverItemInventarioPlayer(chave);
        Assert.DoesNotContain(chave, inventario.listaItens);
        cena.Quadro();
        // Unity's overloaded == is used because a destroyed object is not a C# null, and the check
        // only holds after the frame that follows removal.
        Assert.True(chave == null);

        Assert.True(inventario.VerificaSeItemContemEstrutura(cena.oficina.GetComponent<Item>()));
        Assert.False(inventario.VerificaSeItemContemEstrutura(inventario.listaItens[0]));
    }
}

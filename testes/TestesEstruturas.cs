/*
 * xUnit tests that drive a scripted scene (Cena) through the workshop and depot panels. They cover
 * opening and closing the panels with F and by walking away, moving resource stacks with T, the
 * colours and reward total of the task list, and the repair progress bar. Each test moves with
 * Andar, presses keys with Tecla, picks a slot and an optional split amount through Transferir,
 * then reads back item lists, slot texts, weight and task lines. The expected numbers rest on 5
 * MetalBruto in the player's slot 0, 3 CobreBruto in slot 1 and 40 MetalBruto in the workshop.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TestesEstruturas
{
    /// <summary>
    /// Expected task-line colours: verde for a met requirement or finished task, vermelho for an
    /// unmet requirement, branco for an open task header.
    /// </summary>
    static readonly Color verde = new Color(0, 1, 0, 1), vermelho = new Color(1, 0, 0, 1), branco = new Color(1, 1, 1, 1);

    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts from its own untouched
    /// scene.
    /// </summary>
    readonly Cena cena = new Cena();

    Inventario inventario { get { return cena.inventario; } }

    /// <summary>
    /// Moves to (1, 0, 4.5) and presses F; F from the starting spot leaves the panel shut, and (-1,
    /// 0, 4.5) opens the depot instead.
    /// </summary>
    void AbrirOficina()
    {
        cena.Andar(1, 0, 4.5f);
        cena.Tecla(KeyCode.F);
    }

    /// <summary>
    /// Selects the slot through its own slotSelec, sets the split amount only when one is given,
    /// then presses T; with no amount the whole stack goes, as the second copper move that leaves
    /// the player with 0 shows.
    /// </summary>
    void Transferir(Transform content, int slot, float quantidade = 0)
    {
        content.GetChild(slot).GetComponent<SlotInventarioUI>().slotSelec();
        if (quantidade > 0)
        {
            cena.Divisor(quantidade);
        }
        cena.Tecla(KeyCode.T);
    }

    /// <summary>
    /// Quantity of the first stack whose Recurso has the given type, or 0 when there is none; one
    /// stack is enough because a partial transfer adds to a stack already there, as 40 + 2 = 42
    /// MetalBruto shows.
    /// </summary>
    int Quantidade(System.Collections.Generic.List<Item> lista, GameController.Recurso tipo)
    {
        Item item = lista.FirstOrDefault(i => i.GetComponent<Recurso>() && i.GetComponent<Recurso>().tipoRecurso == tipo);
        return item == null ? 0 : item.quantidade;
    }

    (string, Color, bool)[] Tarefas()
    {
        // One tuple per line of the task list, in child order: trimmed text, colour, and whether
        // it is struck through.
        Transform content = inventario.contentRecursosNecessarios;
        return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<TextMeshProUGUI>())
            .Select(t => (t.text.Trim(), t.color, t.fontStyle == FontStyles.Strikethrough)).ToArray();
    }

    [Fact]
    public void Reparo_calcula_a_recompensa_no_primeiro_quadro()
    {
        // A single frame is enough for the repair reward to read 35.
        cena.Quadro();
        Assert.Equal(35, cena.tarefasMotor.tarefaReparo.recompensa);
    }

    [Fact]
    public void F_abre_o_painel_da_oficina_so_por_perto()
    {
        cena.Tecla(KeyCode.F);
        Assert.False(inventario.UIInventarioEstrutura.activeSelf);

        AbrirOficina();
        Assert.True(inventario.UIInventarioEstrutura.activeSelf);
        Assert.True(inventario.UIInventario.activeSelf);
        Assert.Equal("Oficina", inventario.TextNomeEstrutura.text);
        Assert.Equal("Oficina", inventario.transfSpritePerfil.GetComponent<Image>().sprite.name);
        // The workshop's first slot shows the same 40 MetalBruto that its task line compares with
        // the need of 4.
        Assert.Equal("40", inventario.contentEstrutura.GetChild(0).GetComponent<SlotInventarioUI>().textQtd.text);
        Assert.Equal("Motor", inventario.textNomeItemAReparar.text);
        Assert.True(inventario.CanvasRecursosNecessarios.activeSelf);

        // A second F closes all three panels the first one opened.
        cena.Tecla(KeyCode.F);
        Assert.False(inventario.UIInventarioEstrutura.activeSelf);
        Assert.False(inventario.UIInventario.activeSelf);
        Assert.False(inventario.CanvasRecursosNecessarios.activeSelf);
    }

    [Fact]
    public void Sair_de_perto_da_oficina_fecha_o_que_ela_abriu()
    {
        AbrirOficina();
        // Walking to (-1, 0, 2), with no key pressed, clears the open structure, the workshop's
        // flag, all three panels and every slot in contentEstrutura.
        cena.Andar(-1, 0, 2);

        Assert.Null(inventario.estrutura);
        Assert.False(cena.oficina.abrirInventario);
        Assert.False(inventario.UIInventarioEstrutura.activeSelf);
        Assert.False(inventario.UIInventario.activeSelf);
        Assert.False(inventario.CanvasRecursosNecessarios.activeSelf);
        Assert.Equal(0, inventario.contentEstrutura.childCount);
    }

    [Fact]
    public void T_leva_parte_e_o_resto_do_cobre_para_a_oficina_e_traz_de_volta()
    {
        AbrirOficina();
        // Of the 3 CobreBruto, 2 go and 1 stays; weights of 13/100 with 1 copper and 17/100 with
        // all 3 back put each CobreBruto at 2.
        Transferir(inventario.contentTransform, 1, 2);
        Assert.Equal(2, Quantidade(cena.oficina.listaItens, GameController.Recurso.CobreBruto));
        Assert.Equal(1, Quantidade(inventario.listaItens, GameController.Recurso.CobreBruto));
        Assert.Equal("13/100", inventario.textPeso.text);

        Transferir(inventario.contentTransform, 1);
        Assert.Equal(3, Quantidade(cena.oficina.listaItens, GameController.Recurso.CobreBruto));
        Assert.Equal(0, Quantidade(inventario.listaItens, GameController.Recurso.CobreBruto));
        Assert.Null(inventario.slotSelecionado);

        Transferir(inventario.contentEstrutura, 1);
        Assert.Equal(0, Quantidade(cena.oficina.listaItens, GameController.Recurso.CobreBruto));
        Assert.Equal(3, Quantidade(inventario.listaItens, GameController.Recurso.CobreBruto));
        Assert.Equal("17/100", inventario.textPeso.text);
        // The returned copper comes back as the last slot, so the order becomes 5 MetalBruto, the
        // stack of 1 from slot 2, then 3 CobreBruto.
        Assert.Equal(new[] { "5", "1", "3" }, Enumerable.Range(0, 3).Select(i => inventario.contentTransform.GetChild(i).GetComponent<SlotInventarioUI>().textQtd.text));
    }

    [Fact]
    public void T_com_pilha_inteira_move_o_slot_e_com_parte_soma_ao_que_a_oficina_tem()
    {
        AbrirOficina();
        Transferir(inventario.contentTransform, 2);
        Assert.Equal(3, inventario.listaItens.Count);
        Assert.Single(cena.oficina.listaItens);
        Assert.Null(inventario.slotSelecionado);

        // A whole stack moves as the same Item object: appended after the workshop's MetalBruto,
        // placed under its transfInventario, with its UI slot moved into contentEstrutura still
        // showing 3.
        Item cobre = inventario.listaItens[1];
        Transferir(inventario.contentTransform, 1);
        Assert.Same(cobre, cena.oficina.listaItens[1]);
        Assert.Same(cena.oficina.transfInventario, cobre.transform.parent);
        Assert.Same(inventario.contentEstrutura, cobre.slotInventarioUI.transform.parent);
        Assert.Equal("3", cobre.slotInventarioUI.textQtd.text);

        // A part of a type the workshop already holds joins its stack: 2 of 5 MetalBruto turn 40
        // into 42 and leave 3 in slot 0.
        Transferir(inventario.contentTransform, 0, 2);
        Assert.Equal(42, Quantidade(cena.oficina.listaItens, GameController.Recurso.MetalBruto));
        Assert.Equal(3, Quantidade(inventario.listaItens, GameController.Recurso.MetalBruto));
        Assert.Equal("3", inventario.contentTransform.GetChild(0).GetComponent<SlotInventarioUI>().textQtd.text);
    }

    [Fact]
    public void Deposito_nao_aceita_recursos()
    {
        cena.Andar(-1, 0, 4.5f);
        cena.Tecla(KeyCode.F);
        Assert.Equal("Deposito", inventario.TextNomeEstrutura.text);
        // The depot refuses the stack: a grey message appears, the 5 MetalBruto stay with the
        // player and the selection is cleared.
        Transferir(inventario.contentTransform, 0);

        Assert.Equal("Deposito não aceita recursos", cena.gameController.textMensagemEvento.text);
        Assert.Equal(Color.gray, cena.gameController.textMensagemEvento.color);
        Assert.Equal(5, Quantidade(inventario.listaItens, GameController.Recurso.MetalBruto));
        Assert.Null(inventario.slotSelecionado);
    }

    [Fact]
    public void Lista_de_tarefas_colore_os_recursos_e_soma_so_o_que_foi_concluido()
    {
        AbrirOficina();
        // Before any transfer only Pintura counts toward the total of 20, and CobreBruto at 0 of 2
        // keeps the repair from being ready.
        Assert.Equal(new[]
        {
            ("Reparo R$ 35", branco, false),
            ("MetalBruto: 40/4", verde, false),
            ("CobreBruto: 0/2", vermelho, false),
            ("Polimento R$ 15", branco, false),
            ("Pintura R$ 20", verde, false),
        }, Tarefas());
        Assert.Equal("20", inventario.textRecompensaTotal.text);
        Assert.False(cena.tarefasMotor.tarefaReparo.pronto_p_reparar);

        // Moving 1 and then the other 2 CobreBruto takes the line from 1/2 red to 3/2 green, and
        // only then is the repair ready.
        Transferir(inventario.contentTransform, 1, 1);
        Assert.Equal(("CobreBruto: 1/2", vermelho, false), Tarefas()[2]);
        Assert.False(cena.tarefasMotor.tarefaReparo.pronto_p_reparar);

        Transferir(inventario.contentTransform, 1);
        Assert.Equal(("CobreBruto: 3/2", verde, false), Tarefas()[2]);
        Assert.True(cena.tarefasMotor.tarefaReparo.pronto_p_reparar);
    }

    [Fact]
    public void Tarefas_concluidas_ficam_riscadas_e_entram_no_total()
    {
        cena.tarefasMotor.tarefaReparo.reparado = true;
        cena.tarefasMotor.tarefaPolimento.concluido = true;
        AbrirOficina();

        (string, Color, bool)[] tarefas = Tarefas();
        Assert.Equal(("Reparo R$ 35", verde, false), tarefas[0]);
        Assert.Equal(("MetalBruto: 40/4", Color.gray, true), tarefas[1]);
        Assert.Equal(("Polimento R$ 15", verde, false), tarefas[3]);
        Assert.Equal("70", inventario.textRecompensaTotal.text);
    }

    [Fact]
    public void Barra_de_progresso_aparece_sobre_o_alvo_e_some()
    {
        cena.Quadro();
        RectTransform barra = cena.barraProgressoIF;
        // Fill 0.6 reaches child 1 of both bars, and the bar's x matches the workshop's screen x
        // to 3 decimal places; a second later it is hidden.
        inventario.BarraProgressoReparo(cena.oficina.transform, 0.6f);
        cena.Quadro();
        Assert.True(barra.gameObject.activeSelf);
        Assert.Equal(0.6f, barra.GetChild(1).GetComponent<Image>().fillAmount);
        Assert.Equal(0.6f, cena.barraProgressoIA.GetChild(1).GetComponent<Image>().fillAmount);
        Assert.Equal(cena.camera.WorldToScreenPoint(cena.oficina.transform.position).x, barra.position.x, 3);
        cena.Esperar(1);
        Assert.False(barra.gameObject.activeSelf);

        // DesativaBarraProgresso hides the bar at once, and with the workshop panel open a new
        // call leaves it hidden.
        inventario.BarraProgressoReparo(cena.oficina.transform, 0.6f);
        inventario.DesativaBarraProgresso();
        Assert.False(barra.gameObject.activeSelf);

        AbrirOficina();
        inventario.BarraProgressoReparo(cena.oficina.transform, 0.6f);
        Assert.False(barra.gameObject.activeSelf);
    }
}

/*
 * Exercises the world outside the inventory, each test using a fresh Cena driven by movement,
 * keys, frames, clicks and waits. The tests cover entering and leaving the car, loading and
 * unloading its cargo with F and T, and the enemy's patrol, chase, attack and loss of the player.
 * They also check the camera offset, click-to-target on the ground and the gizmo shapes. Several
 * numbers are shared across tests: the car sits at z 10 and the enemy starts at z -20.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TestesMundo
{
    readonly Cena cena = new Cena();

    /// <summary>
    /// Returns the Animator on the given transform; the enemy's Animator is read from its first
    /// child.
    /// </summary>
    Animator Animator(Transform t) { return t.GetComponent<Animator>(); }

    [Fact]
    public void Perto_do_carro_aparece_o_aviso_e_E_entra_e_sai()
    {
        // Walking up 4.5 puts the player close enough to the car for the action prompt to appear.
        cena.Andar(0, 1, 4.5f);
        Assert.True(cena.gameController.painelRegra2Acoes.gameObject.activeSelf);
        Assert.StartsWith("Carro teste", cena.gameController.textRegra2Acoes.text);

        cena.Tecla(KeyCode.E);
        cena.Quadro();
        Assert.Same(cena.veiculo, cena.player.veiculo);
        Assert.True(cena.player.GetComponent<Rigidbody>().isKinematic);
        Assert.False(cena.player.GetComponent<CapsuleCollider>().enabled);
        Assert.Same(cena.veiculo.assentoPlayer, cena.player.transform.parent);
        Assert.Equal(10, cena.player.transform.position.z, 3);
        Assert.True(cena.player.animator.GetBool("entrarVeiculo"));
        // Opening the left door fires abrirPorta once on entry, and leaving fires it a second
        // time.
        Assert.Equal(1, Animator(cena.veiculo.GOPortaAnimadaEsq.transform).ContarGatilho("abrirPorta"));
        Assert.False(cena.gameController.painelRegra2Acoes.gameObject.activeSelf);

        // While seated, the movement input leaves the player's x at 0.
        cena.Andar(1, 0, 1);
        Assert.Equal(0, cena.player.transform.position.x, 3);

        cena.Tecla(KeyCode.E);
        Assert.Null(cena.player.veiculo);
        Assert.Null(cena.player.transform.parent);
        Assert.False(cena.player.GetComponent<Rigidbody>().isKinematic);
        Assert.True(cena.player.GetComponent<CapsuleCollider>().enabled);
        Assert.False(cena.player.animator.GetBool("entrarVeiculo"));
        Assert.Equal(2, Animator(cena.veiculo.GOPortaAnimadaEsq.transform).ContarGatilho("abrirPorta"));

        // Walking 2 back down takes the player out of range, so the prompt stays hidden.
        cena.Andar(0, -1, 2);
        Assert.False(cena.gameController.painelRegra2Acoes.gameObject.activeSelf);
    }

    [Fact]
    public void F_abre_o_inventario_do_carro_e_T_carrega_e_descarrega_o_cobre()
    {
        Inventario inventario = cena.inventario;
        cena.Andar(0, 1, 4.5f);
        cena.Tecla(KeyCode.F);
        Assert.True(inventario.UIInventarioEstrutura.activeSelf);
        Assert.Equal("Carro teste", inventario.TextNomeEstrutura.text);

        Item chave = inventario.listaItens[2];
        chave.slotInventarioUI.slotSelec();
        cena.Tecla(KeyCode.T);
        // The key cannot be loaded: the car's list stays empty and its slot stays in the player
        // panel.
        Assert.Empty(cena.veiculo.listaItens);
        Assert.Same(inventario.contentTransform, chave.slotInventarioUI.transform.parent);

        inventario.contentTransform.GetChild(1).GetComponent<SlotInventarioUI>().slotSelec();
        cena.Tecla(KeyCode.T);
        Assert.Equal("Cobre bruto", cena.veiculo.listaItens.Single().itemName);
        Assert.Equal(2, inventario.listaItens.Count);
        // Loading moves the whole copper stack, so the weight falls to 11/100.
        Assert.Equal("11/100", inventario.textPeso.text);
        Transform carga = cena.veiculo.transfSuporteVisualCarga.GetChild(0);
        Assert.Equal("Cobre bruto", carga.name);
        // The cargo model under transfSuporteVisualCarga has its collider, physics and
        // ItemFarmavel turned off, so it rides inertly on the car.
        Assert.False(carga.GetComponent<BoxCollider>().enabled);
        Assert.True(carga.GetComponent<Rigidbody>().isKinematic);
        Assert.False(carga.GetComponent<ItemFarmavel>().enabled);

        inventario.contentEstrutura.GetChild(0).GetComponent<SlotInventarioUI>().slotSelec();
        Assert.Equal(0, inventario.slotSelecionadoEstrutura);
        cena.Tecla(KeyCode.T);
        Assert.Empty(cena.veiculo.listaItens);
        Assert.Equal(0, cena.veiculo.transfSuporteVisualCarga.childCount);
        // Unloading removes the model and restores the stack of 3 to the player.
        Assert.Equal(3, inventario.listaItens.Single(i => i.itemName == "Cobre bruto").quantidade);

        cena.Tecla(KeyCode.F);
        Assert.False(inventario.UIInventarioEstrutura.activeSelf);
        Assert.False(inventario.UIInventario.activeSelf);
    }

    [Fact]
    public void T_com_parte_de_um_recurso_que_o_carro_ja_tem_soma_a_parte_e_o_resto_fica()
    {
        Inventario inventario = cena.inventario;
        cena.Andar(0, 1, 4.5f);
        cena.Tecla(KeyCode.F);
        // The car is first loaded with the player's whole 5 metal, then metal is taken from the
        // structure to the right before walking back to the car.
        inventario.listaItens[0].slotInventarioUI.slotSelec();
        cena.Tecla(KeyCode.T);
        cena.Tecla(KeyCode.F);
        cena.Andar(0, -1, 4.5f);
        cena.Andar(1, 0, 4.5f);
        cena.Tecla(KeyCode.F);
        inventario.contentEstrutura.GetChild(0).GetComponent<SlotInventarioUI>().slotSelec();
        cena.Tecla(KeyCode.T);
        cena.Tecla(KeyCode.F);
        cena.Andar(-1, 0, 5.2f);
        cena.Andar(0, 1, 5.2f);
        cena.Tecla(KeyCode.F);

        Item metal = inventario.listaItens.Single(i => i.itemName == "Metal bruto");
        metal.slotInventarioUI.slotSelec();
        cena.Divisor(10);
        cena.Tecla(KeyCode.T);
        // Splitting 10 onto the car's 5 merges into one stack of 15; the player keeps the same
        // Item with 30 of its 40, and the weight label reads 67/100.
        Assert.Equal(15, cena.veiculo.listaItens.Single().quantidade);
        Assert.Contains(metal, inventario.listaItens);
        Assert.Equal(30, metal.quantidade);
        Assert.Equal("30", metal.slotInventarioUI.textQtd.text);
        Assert.Equal("67/100", inventario.textPeso.text);
    }

    [Fact]
    public void Inimigo_patrulha_persegue_ataca_e_perde_o_jogador()
    {
        // A fixed seed makes the random patrol path repeat between runs.
        Random.InitState(7);
        Inimigo inimigo = cena.inimigo;
        inimigo.transform.position = new Vector3(0, 1, -20);
        Animator animator = Animator(inimigo.transform.GetChild(0));
        cena.Esperar(1);
        Vector3 posicao = inimigo.transform.position;
        Assert.NotEqual(-20f, posicao.z);
        Assert.Equal(1, posicao.y, 3);
        // After 1 of patrolling, the enemy stays within 3 of its start on x and z, inside the 6 by
        // 6 area the gizmo test draws.
        Assert.InRange(posicao.x, -3, 3);
        Assert.InRange(posicao.z, -23, -17);
        Assert.False(inimigo.avistouPlayer);

        // Placing the player 4 ahead is noticed on the very next frame.
        cena.player.transform.position = posicao + new Vector3(0, 0, 4);
        cena.Quadro();
        Assert.True(inimigo.avistouPlayer);
        cena.Esperar(1);
        Assert.InRange(Vector3.Distance(inimigo.transform.position, cena.player.transform.position), 0, 2);
        Assert.Equal(2f, animator.speed);
        cena.Esperar(1);
        // A further second of contact counts two attack triggers.
        Assert.Equal(2, animator.ContarGatilho("attack"));

        // 9 away is beyond the larger gizmo radius of 8, and the enemy loses sight.
        cena.player.transform.position = inimigo.transform.position + new Vector3(0, 0, 9);
        cena.Quadro();
        Assert.False(inimigo.avistouPlayer);
    }

    [Fact]
    public void Camera_fica_acima_e_atras_do_jogador_olhando_para_ele()
    {
        cena.Andar(1, 0, 1);
        Vector3 jogador = cena.player.transform.position;
        // The camera keeps the player's x at height 10 and z -20, and the player projects to pixel
        // 640 by 360.
        Assert.Equal((jogador.x, 10f, -20f), (cena.camera.transform.position.x, cena.camera.transform.position.y, cena.camera.transform.position.z));
        Vector3 tela = cena.camera.WorldToScreenPoint(jogador);
        Assert.Equal((640f, 360f), ((float)System.Math.Round(tela.x, 2), (float)System.Math.Round(tela.y, 2)));
    }

    [Fact]
    public void Clique_no_chao_move_o_alvo_e_fora_dele_nao()
    {
        cena.Quadro();
        // Clicking at the pixel where the camera places the player at the origin sets the target
        // to 0, 1.5, 0.
        cena.Clique(640, 360);
        Assert.Equal((0f, 1.5f, 0f), (Arredondar(cena.alvo.position.x), Arredondar(cena.alvo.position.y), Arredondar(cena.alvo.position.z)));

        // Clicking at the bottom edge row leaves the target where the previous click put it.
        cena.Clique(640, 719);
        Assert.Equal(1.5f, Arredondar(cena.alvo.position.y));
        Assert.Equal(0f, Arredondar(cena.alvo.position.z));
    }

    /// <summary>
    /// Rounding to 3 places keeps float noise from breaking the exact equality checks.
    /// </summary>
    static float Arredondar(float f) { return (float)System.Math.Round(f, 3); }

    [Fact]
    public void Gizmos_mostram_as_portas_do_carro_e_a_area_do_inimigo()
    {
        var desenhos = Hospedeiro.DesenharGizmos();
        // The two blue spheres of radius 1.5 sit at x -1 and x 1 at the car's z of 10.
        Assert.Contains("esfera (-1.00, 0.00, 10.00) raio 1.50 RGBA(0.000, 0.000, 1.000, 1.000)", desenhos);
        Assert.Contains("esfera (1.00, 0.00, 10.00) raio 1.50 RGBA(0.000, 0.000, 1.000, 1.000)", desenhos);
        // The black cube and spheres of radius 4 and 8 are centred on the enemy's start at z -20.
        Assert.Contains("cubo (0.00, 0.50, -20.00) tamanho (6.00, 1.00, 6.00) RGBA(0.000, 0.000, 0.000, 1.000)", desenhos);
        Assert.Contains("esfera (0.00, 0.00, -20.00) raio 4.00 RGBA(0.000, 0.000, 0.000, 1.000)", desenhos);
        Assert.Contains("esfera (0.00, 0.00, -20.00) raio 8.00 RGBA(0.000, 0.000, 0.000, 1.000)", desenhos);
    }
}

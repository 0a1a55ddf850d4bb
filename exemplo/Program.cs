/*
 * The start: reads one command a line, turns it into frames of input for the scene and prints what
 * a player would see. No frame runs before the first command.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Built once at start; every command acts on this one scene.
    /// </summary>
    static Cena cena;

    public static void Main()
    {
        // Building runs no frame, so Awake and Start of all scripts happen in the frame of the
        // first command.
        cena = new Cena();
        string linha;
        while ((linha = Console.ReadLine()) != null)
        {
            // Blank lines are skipped. Other lines are split on spaces with empty tokens dropped,
            // so "andar  1 0 2" works.
            if (linha.Trim().Length > 0)
            {
                // A command that runs prints only the state after it; one that can't run prints
                // only its message.
                Console.WriteLine(Executar(linha.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)) ?? Estado());
            }
        }
    }

    /// <summary>Runs one command; returns a line when it can't be run.</summary>
    static string Executar(string[] c)
    {
        // Invariant culture makes "0.5" parse the same everywhere. A missing argument raises
        // IndexOutOfRangeException and a non-number raises FormatException; both are reported as
        // incomplete.
        float N(int i) => float.Parse(c[i], CultureInfo.InvariantCulture);
        try
        {
            // Cases that return null have already run their own frames. Those that break get one
            // frame at the end, so "selecionar 0" selects and then runs one frame.
            switch (c[0])
            {
                case "andar": cena.Andar(N(1), N(2), N(3)); return null;
                case "esperar": cena.Esperar(N(1)); return null;
                case "selecionar": Slot(cena.inventario.contentTransform, c[1]).slotSelec(); break;
                case "selecionarEstrutura": Slot(cena.inventario.contentEstrutura, c[1]).slotSelec(); break;
                case "divisor": cena.Divisor(N(1)); break;
                case "arrastar": return Arrastar(Slot(cena.inventario.contentTransform, c[1]), c[2]);
                case "clique": cena.Clique(N(1), N(2)); return null;
                // Runs no frame and prints the shapes instead of the state.
                case "gizmos": return string.Join("\n", Hospedeiro.DesenharGizmos());
                default:
                    // A single token is tried as a KeyCode ignoring case, so "e" and "E" both
                    // press E; Enum.TryParse also accepts a number such as "101".
                    if (c.Length == 1 && Enum.TryParse(c[0], true, out KeyCode tecla))
                    {
                        cena.Tecla(tecla);
                        return null;
                    }
                    return "comando desconhecido: " + string.Join(" ", c);
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            return "comando incompleto: " + string.Join(" ", c);
        }
        catch (ArgumentOutOfRangeException)
        {
            // Reached when the slot index has no child; c[1] exists, since the index was read from
            // it.
            return "não há o slot " + c[1];
        }
        cena.Quadro();
        return null;
    }

    static SlotInventarioUI Slot(Transform content, string n)
    {
        // The index counts every child of content, not only slots.
        return content.GetChild(int.Parse(n)).GetComponent<SlotInventarioUI>();
    }

    static string Arrastar(SlotInventarioUI slot, string destino)
    {
        // The slot index is read before this check, so a bad index is reported first.
        if (destino != "equipamento" && destino != "nada")
        {
            return "arrastar N equipamento|nada";
        }
        cena.Arrastar(slot, destino == "equipamento" ? cena.slotEquipamento.gameObject : null);
        return null;
    }

    static string Estado()
    {
        Inventario inv = cena.inventario;
        var linhas = new List<string>
        {
            $"jogador {cena.player.transform.position} velocidade {F(cena.player.currentSpeed)} no veiculo: {SimNao(cena.player.veiculo != null)}",
            $"paineis: inventario {SimNao(inv.UIInventario.activeSelf)}, estrutura {SimNao(inv.UIInventarioEstrutura.activeSelf)}, tarefas {SimNao(inv.CanvasRecursosNecessarios.activeSelf)}, menu {SimNao(cena.gameController.canvasMenuBotaoDireito.gameObject.activeSelf)}, loja {SimNao(cena.gameController.UILojaTiozao.activeSelf)}",
            $"peso {inv.textPeso.text}",
            "slots do jogador: " + Slots(inv.contentTransform),
            $"divisor {F(inv.sliderDivisorItens.minValue)}..{F(inv.sliderDivisorItens.maxValue)} valor {F(inv.sliderDivisorItens.value)} texto \"{inv.textQtdItemSlider.text}\" interativo {SimNao(inv.sliderDivisorItens.interactable)}, botao {SimNao(inv.btnTranfereItem.interactable)}",
            $"equipamento: {Slots(cena.slotEquipamento.transform)}",
        };
        // The structure panel, and the car's cargo if the vehicle opened its inventory, are
        // printed only while the panel is open.
        if (inv.UIInventarioEstrutura.activeSelf)
        {
            linhas.Add($"painel {inv.TextNomeEstrutura.text}: {Slots(inv.contentEstrutura)}");
            if (cena.veiculo.abrirInventario)
            {
                // Cargo holder children by name, or "nenhuma" when there are none.
                linhas.Add("carga: " + string.Join(", ", Filhos(cena.veiculo.transfSuporteVisualCarga).Select(t => t.name).DefaultIfEmpty("nenhuma")));
            }
        }
        if (inv.CanvasRecursosNecessarios.activeSelf)
        {
            linhas.Add($"tarefas de {inv.textNomeItemAReparar.text}: " + string.Join("; ", Filhos(inv.contentRecursosNecessarios).Select(t => Tarefa(t.GetComponent<TextMeshProUGUI>()))));
            linhas.Add($"recompensa total {inv.textRecompensaTotal.text}");
        }
        TextMeshProUGUI mensagem = cena.gameController.textMensagemEvento;
        // An empty message adds no line.
        if (mensagem.text != "")
        {
            linhas.Add($"mensagem: {mensagem.text} ({Cor(mensagem.color)})");
        }
        if (cena.gameController.painelRegra2Acoes.gameObject.activeSelf)
        {
            linhas.Add("aviso: " + cena.gameController.textRegra2Acoes.text.Replace("\n", " "));
        }
        foreach (RectTransform barra in new[] { cena.barraProgressoIF, cena.barraProgressoIA })
        {
            // Child 1 is Preenchimento, since BarraProgresso adds it second.
            linhas.Add($"{barra.name}: ativa {SimNao(barra.gameObject.activeSelf)}, preenchimento {F(barra.GetChild(1).GetComponent<UnityEngine.UI.Image>().fillAmount)}");
        }
        // Child 0 is the enemy's Modelo, which holds its Animator.
        Animator animInimigo = cena.inimigo.transform.GetChild(0).GetComponent<Animator>();
        linhas.Add($"inimigo {cena.inimigo.transform.position} avistou: {SimNao(cena.inimigo.avistouPlayer)} andando: {SimNao(animInimigo.GetBool("walk"))} ataques: {animInimigo.ContarGatilho("attack")}");
        linhas.Add($"camera {cena.camera.transform.position}, alvo {cena.alvo.position}");
        return string.Join("\n", linhas) + "\n";
    }

    static IEnumerable<Transform> Filhos(Transform t)
    {
        return Enumerable.Range(0, t.childCount).Select(t.GetChild);
    }

    static string Slots(Transform content)
    {
        // Children without a SlotInventarioUI are skipped and the rest are numbered from 0. A
        // printed index can therefore differ from the child index that selecionar takes when other
        // children come first.
        var slots = Filhos(content).Select(t => t.GetComponent<SlotInventarioUI>()).Where(s => s != null)
            .Select((s, i) => $"[{i}] {s.image.sprite?.name} x{s.textQtd.text}");
        return string.Join(", ", slots.DefaultIfEmpty("nenhum"));
    }

    static string Tarefa(TextMeshProUGUI t)
    {
        // "riscada" is added only when the style is exactly Strikethrough.
        return $"\"{t.text.Trim()}\" {Cor(t.color)}" + (t.fontStyle == FontStyles.Strikethrough ? " riscada" : "");
    }

    static string Cor(Color c)
    {
        // Equality is exact, field by field, so only these four colours get names; any other
        // colour, such as (0.5, 0.5, 0.5, 0.9), prints as RGBA.
        if (c.Equals(new Color(0, 1, 0, 1))) return "verde";
        if (c.Equals(new Color(1, 0, 0, 1))) return "vermelho";
        if (c.Equals(new Color(1, 1, 1, 1))) return "branco";
        return c.Equals(Color.gray) ? "cinza" : c.ToString();
    }

    /// <summary>
    /// At most two decimals, and none for whole numbers: 2 gives "2" and 0.333 gives "0.33".
    /// </summary>
    static string F(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }

    static string SimNao(bool b) { return b ? "sim" : "não"; }
}

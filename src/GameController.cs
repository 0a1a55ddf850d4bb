/*
 * Holds the shared UI references and the game's enums. Shows event messages and the two-action
 * prompt over a target, which hides itself in a frame where nobody asked for it.
 */
using TMPro;
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static GameController gameController;

    public enum Recurso { MetalBruto, CobreBruto }
    public enum TipoSlotInventarioUI { Comum, Equipamento }

    [Header("UI")]
    public GameObject slotInventarioUIPrefab;
    public Transform CanvasUI;
    public Transform canvasMenuBotaoDireito;
    public GameObject UILojaTiozao;

    [Header("Mensagens")]
    public TextMeshProUGUI textMensagemEvento;
    public Transform painelRegra2Acoes;
    public TextMeshProUGUI textRegra2Acoes;
    bool regra2AcoesChamada;

    void Awake()
    {
        gameController = this;
    }

    void LateUpdate()
    {
        painelRegra2Acoes.gameObject.SetActive(regra2AcoesChamada);
        regra2AcoesChamada = false;
    }

    public void EnviarMensagemEvento(string mensagem, Color cor)
    {
        textMensagemEvento.text = mensagem;
        textMensagemEvento.color = cor;
    }

    public void EnviarMensagemRegra2Acoes(string nome, string tecla1, string tecla2, string acao1, string acao2, Transform alvo)
    {
        regra2AcoesChamada = true;
        textRegra2Acoes.text = string.Format("{0}\n[{1}] {2}\n[{3}] {4}", nome, tecla1, acao1, tecla2, acao2);
        painelRegra2Acoes.position = Camera.main.WorldToScreenPoint(alvo.position);
    }
}

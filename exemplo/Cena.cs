/*
 * The host's part: builds the scene that Unity would load, wires every reference the scripts need
 * and plays frames of input. Sprites are blank placeholders with names.
 */
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.SceneUtils;

public class Cena
{
    /// <summary>
    /// Seconds each frame lasts. The host gets it as deltaTime, and Esperar turns seconds into a
    /// frame count with it, so one second is 50 frames.
    /// </summary>
    public const float duracaoQuadro = 0.02f;

    /// <summary>
    /// Program reads these references to print the state and to aim its commands; barraProgressoIF
    /// and barraProgressoIA also go into private fields of Inventario through Definir.
    /// </summary>
    public GameController gameController;
    public Inventario inventario;
    public Player player;
    public Estrutura oficina, deposito;
    public Veiculo veiculo;
    public Inimigo inimigo;
    public Camera camera;
    public Transform alvo;
    public SlotInventarioUI slotEquipamento;
    public RectTransform barraProgressoIF, barraProgressoIA;
    public Tarefas tarefasMotor;

    public Cena()
    {
        // Empties the host's objects and input before anything is built, so keys or objects from
        // an earlier scene don't carry into this one.
        Hospedeiro.Reiniciar();

        #region UI
        // No script's Awake runs while the scene is built. The host calls Awake and Start in the
        // first Quadro, so statics such as GameController.gameController and Player.player stay
        // unset until then.
        gameController = new GameObject("GameController").AddComponent<GameController>();
        Transform canvas = UI("CanvasUI", null);
        gameController.CanvasUI = canvas;
        gameController.canvasMenuBotaoDireito = UI("MenuBotaoDireito", canvas);
        // Panels that start hidden are created active and then turned off; Program reads each
        // one's activeSelf to print which are open.
        gameController.canvasMenuBotaoDireito.gameObject.SetActive(false);
        gameController.UILojaTiozao = UI("LojaTiozao", canvas).gameObject;
        gameController.UILojaTiozao.SetActive(false);
        gameController.textMensagemEvento = Texto("MensagemEvento", canvas);
        gameController.painelRegra2Acoes = UI("Regra2Acoes", canvas);
        gameController.textRegra2Acoes = Texto("TextRegra2Acoes", gameController.painelRegra2Acoes);

        // The slot template has no parent. Slot runs before Hospedeiro.Prefab so that the TextQtd
        // child it adds is also taken out of the frames; the template itself gets no Awake, Start
        // or updates.
        Transform slotPrefab = UI("SlotInventarioUI", null);
        SlotInventarioUI slot = Slot(slotPrefab);
        Hospedeiro.Prefab(slotPrefab.gameObject);
        gameController.slotInventarioUIPrefab = slot.gameObject;
        // Arrastar uses this slot's position as the point the drag passes over, and Program passes
        // its GameObject as the drop target for "equipamento".
        slotEquipamento = Slot(UI("SlotEquipamento", canvas));
        slotEquipamento.tipoSlot = GameController.TipoSlotInventarioUI.Equipamento;
        slotEquipamento.slotUINaoMover = true;

        // Estrutura builds its overlap mask from the player's layer: 1 << 8 = 256, so only
        // colliders on layer 8, such as this capsule, count as the player coming near.
        GameObject jogador = new GameObject("Jogador", typeof(Rigidbody), typeof(CapsuleCollider));
        jogador.layer = 8;
        inventario = jogador.AddComponent<Inventario>();
        // Resource items get peso 2 through RecursoSemModelo, and the key has peso 1.
        inventario.capacidadeMaxPeso = 100;
        // Items live as children of transfInventario and are also listed in listaItens; both are
        // filled here.
        inventario.transfInventario = Filho("Inventario", jogador.transform);
        inventario.UIInventario = UI("UIInventario", canvas).gameObject;
        inventario.contentTransform = UI("Content", inventario.UIInventario.transform);
        inventario.textPeso = Texto("TextPeso", inventario.UIInventario.transform);
        inventario.textQtdItemSlider = Texto("TextQtdItemSlider", inventario.UIInventario.transform);
        inventario.sliderDivisorItens = UI("SliderDivisorItens", inventario.UIInventario.transform).gameObject.AddComponent<Slider>();
        inventario.btnTranfereItem = UI("BtnTranfereItem", inventario.UIInventario.transform).gameObject.AddComponent<Button>();
        inventario.UIInventarioEstrutura = UI("UIInventarioEstrutura", canvas).gameObject;
        inventario.UIInventarioEstrutura.SetActive(false);
        inventario.TextNomeEstrutura = Texto("TextNomeEstrutura", inventario.UIInventarioEstrutura.transform);
        inventario.contentEstrutura = UI("ContentEstrutura", inventario.UIInventarioEstrutura.transform);
        inventario.transfSpritePerfil = UI("SpritePerfil", inventario.UIInventarioEstrutura.transform);
        inventario.transfSpritePerfil.gameObject.AddComponent<Image>();
        inventario.CanvasRecursosNecessarios = UI("CanvasRecursosNecessarios", canvas).gameObject;
        inventario.CanvasRecursosNecessarios.SetActive(false);
        inventario.contentRecursosNecessarios = UI("Content", inventario.CanvasRecursosNecessarios.transform);
        inventario.textNomeItemAReparar = Texto("TextNomeItemAReparar", inventario.CanvasRecursosNecessarios.transform);
        inventario.textRecompensaTotal = Texto("TextRecompensaTotal", inventario.CanvasRecursosNecessarios.transform);
        // A template line for the task list, with no parent and kept out of the frames.
        inventario.textRecursosNecessarios = Texto("TextRecursoNecessario", null);
        Hospedeiro.Prefab(inventario.textRecursosNecessarios.gameObject);
        // The assignment inside the call also stores the bar in Cena's field, so Program prints
        // the same bar that Inventario was given. The names must match Inventario's private
        // fields, or GetField gives null and SetValue throws.
        Definir(inventario, "canvasBarraProgressoIF", barraProgressoIF = BarraProgresso("BarraProgressoIF", canvas));
        Definir(inventario, "canvasBarraProgressoIA", barraProgressoIA = BarraProgresso("BarraProgressoIA", canvas));
        #endregion

        #region Jogador e itens
        player = jogador.AddComponent<Player>();
        // Start copies maxSpeed into currentSpeed on the first frame. If the axes read back as
        // held, Andar(1, 0, 1) then moves 50 frames × 2 × 0.02 = 2 units along x.
        player.maxSpeed = 2;
        player.animator = Filho("Modelo", jogador.transform).gameObject.AddComponent<Animator>();

        // Each Recurso call builds its own prefab, so the player's metal and the oficina's metal
        // are separate items with separate models.
        Item metal = Recurso("Metal bruto", GameController.Recurso.MetalBruto, 5, inventario.transfInventario);
        Item cobre = Recurso("Cobre bruto", GameController.Recurso.CobreBruto, 3, inventario.transfInventario);
        Item chave = Item("Chave", 1, 1, inventario.transfInventario);
        chave.tipoSlot = GameController.TipoSlotInventarioUI.Equipamento;
        // The key's model is a bare GameObject, kept out of the frames like the other prefabs.
        chave.prefab3dNormal = new GameObject("Chave");
        Hospedeiro.Prefab(chave.prefab3dNormal);
        inventario.listaItens.AddRange(new[] { metal, cobre, chave });
        #endregion

        #region Estruturas
        // Oficina gets a transfInventario and 40 raw metal of its own, and it looks for the player
        // within 3 units of (10, 0, 0).
        oficina = Estrutura("Oficina", new Vector3(10, 0, 0), true);
        oficina.listaItens.Add(Recurso("Metal bruto", GameController.Recurso.MetalBruto, 40, oficina.transfInventario));
        // The motor hangs from the structure itself, not from its transfInventario, and isn't
        // added to the oficina's listaItens; DescarregarCarga is what points at it.
        Item motor = Item("Motor", 0, 1, oficina.transform);
        motor.porcentagemReparo = 0.4f;
        oficina.gameObject.AddComponent<DescarregarCarga>().item = motor;
        // Tarefas and its three tasks share the motor's GameObject. The chained assignment stores
        // the same Tarefas in motor.tarefas and in tarefasMotor.
        tarefasMotor = motor.tarefas = motor.gameObject.AddComponent<Tarefas>();
        Reparo reparo = tarefasMotor.tarefaReparo = motor.gameObject.AddComponent<Reparo>();
        reparo.porcentagemGanho = 0.25f;
        reparo.custoMinimo = 10;
        // RecursoNecessario adds both components to the motor's GameObject: 4 raw metal at a cost
        // of 40 and 2 raw copper at 60.
        reparo.listaRecursosNecessarios = new List<RecursosNecessariosUI>
        {
            RecursoNecessario(motor, GameController.Recurso.MetalBruto, 4, 40),
            RecursoNecessario(motor, GameController.Recurso.CobreBruto, 2, 60),
        };
        tarefasMotor.tarefaPolimento = motor.gameObject.AddComponent<Polimento>();
        tarefasMotor.tarefaPolimento.recompensa = 15;
        tarefasMotor.tarefaPintura = motor.gameObject.AddComponent<Pintura>();
        tarefasMotor.tarefaPintura.recompensa = 20;
        // Painting starts already done and polishing does not, giving one finished task and one
        // open task besides the repair.
        tarefasMotor.tarefaPintura.concluido = true;

        // The deposit gets a null transfInventario and an empty listaItens.
        deposito = Estrutura("Deposito", new Vector3(-10, 0, 0), false);
        #endregion

        #region Veiculo
        // The car stands 10 units along z, with a detection radius of 1.5.
        GameObject carro = new GameObject("Carro teste");
        carro.transform.position = new Vector3(0, 0, 10);
        veiculo = carro.AddComponent<Veiculo>();
        veiculo.nomeCarro = "Carro teste";
        veiculo.raioDeteccao = 1.5f;
        veiculo.assentoPlayer = Filho("Assento", carro.transform);
        veiculo.GOPortaAnimadaEsq = Filho("PortaEsq", carro.transform).gameObject;
        veiculo.GOPortaAnimadaEsq.AddComponent<Animator>();
        veiculo.GOPortaAnimadaDir = Filho("PortaDir", carro.transform).gameObject;
        veiculo.GOPortaAnimadaDir.AddComponent<Animator>();
        veiculo.transfInventario = Filho("Inventario", carro.transform);
        // The car starts with no cargo.
        veiculo.listaItens = new List<Item>();
        veiculo.transfSuporteVisualCarga = Filho("SuporteCarga", carro.transform);
        veiculo.somLigandocarro = carro.AddComponent<AudioSource>();
        veiculo.somMotorParado = carro.AddComponent<AudioSource>();
        // The Item on the car only carries a sprite named like nomeCarro.
        carro.AddComponent<Item>().sprite = Sprite("Carro teste");
        #endregion

        #region Inimigo, camera e alvo
        GameObject objInimigo = new GameObject("Inimigo");
        objInimigo.transform.position = new Vector3(0, 0, -20);
        // Modelo must stay the enemy's first child, because Program reads the Animator of child 0
        // to print walking and attacks.
        Filho("Modelo", objInimigo.transform).gameObject.AddComponent<Animator>();
        inimigo = objInimigo.AddComponent<Inimigo>();
        inimigo.AreaX = inimigo.AreaZ = 3;
        inimigo.raioAvistarPlayer = 4;
        inimigo.raioDespistar = 8;
        inimigo.timeAtaque = 1;
        inimigo.maxIdleTime = 2;

        camera = new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>();
        // TopDownCamera follows the player's transform; Program prints the camera position next to
        // the alvo's.
        camera.gameObject.AddComponent<TopDownCamera>().target = jogador.transform;

        // With a unit box, centre y -0.5 and scale 200 × 1 × 200 put the floor's top face at y 0,
        // reaching from -100 to 100 in x and z.
        GameObject chao = new GameObject("Chao", typeof(BoxCollider));
        chao.transform.position = new Vector3(0, -0.5f, 0);
        chao.transform.localScale = new Vector3(200, 1, 200);
        alvo = new GameObject("Alvo", typeof(PlaceTargetWithMouse)).transform;
        #endregion
    }

    #region Quadros
    public void Quadro()
    {
        Hospedeiro.Quadro(duracaoQuadro);
    }

    public void Esperar(float segundos)
    {
        // Half a frame is taken off the bound to absorb float drift in t. Esperar(0.1) runs 5
        // frames, and a wait of 0.01 s or less, zero or negative runs none.
        for (float t = 0; t < segundos - duracaoQuadro / 2; t += duracaoQuadro)
        {
            Quadro();
        }
    }

    public void Tecla(KeyCode tecla)
    {
        // The key is only pending here; the Quadro right after makes it down for that one frame.
        Hospedeiro.PressionarTecla(tecla);
        Quadro();
    }

    public void Andar(float x, float z, float segundos)
    {
        // The axes stay held through every frame of Esperar and are released after the last one,
        // without running an extra frame.
        Hospedeiro.SegurarEixos(x, z);
        Esperar(segundos);
        Hospedeiro.SegurarEixos(0, 0);
    }

    /// <summary>Drags the slot over the equipment slot and drops it on destino (null: on nothing).</summary>
    public void Arrastar(SlotInventarioUI slot, GameObject destino)
    {
        // PointerEventData.position is 2D, so only x and y of the slots' positions are used.
        var evento = new PointerEventData { position = new Vector2(slot.transform.position.x, slot.transform.position.y) };
        slot.OnBeginDrag(evento);
        evento.position = new Vector2(slotEquipamento.transform.position.x, slotEquipamento.transform.position.y);
        slot.OnDrag(evento);
        // OnEndDrag finds the drop target in pointerEnter; null stands for a drop on nothing.
        evento.pointerEnter = destino;
        slot.OnEndDrag(evento);
        Quadro();
    }

    /// <summary>Moves the split slider; its value-changed event calls AlterandoValorSliderDivisorItens, as in the scene.</summary>
    public void Divisor(float valor)
    {
        inventario.sliderDivisorItens.value = valor;
        // The handler reads the slider, so the value must be set first. No frame runs here;
        // Program runs one afterwards.
        inventario.AlterandoValorSliderDivisorItens();
    }

    public void Clique(float x, float y)
    {
        // x and y are screen coordinates. The button is down during the next frame only, which
        // Quadro runs at once.
        Hospedeiro.Mouse(new Vector3(x, y, 0), true);
        Quadro();
    }
    #endregion

    #region Construcao
    static Transform Filho(string nome, Transform pai)
    {
        Transform filho = new GameObject(nome).transform;
        filho.SetParent(pai);
        // The child is placed at the parent's world position, so a child of the car sits at (0, 0,
        // 10). pai must not be null.
        filho.position = pai.position;
        return filho;
    }

    static Transform UI(string nome, Transform pai)
    {
        RectTransform rect = (RectTransform)new GameObject(nome, typeof(RectTransform)).transform;
        rect.SetParent(pai);
        // Every UI element is 100 × 100; pai may be null for templates and roots.
        rect.sizeDelta = new Vector2(100, 100);
        return rect;
    }

    static TextMeshProUGUI Texto(string nome, Transform pai)
    {
        return UI(nome, pai).gameObject.AddComponent<TextMeshProUGUI>();
    }

    static SlotInventarioUI Slot(Transform raiz)
    {
        SlotInventarioUI slot = raiz.gameObject.AddComponent<SlotInventarioUI>();
        slot.image = raiz.gameObject.AddComponent<Image>();
        // Program prints the name of image.sprite and the text of textQtd for each slot.
        slot.textQtd = Texto("TextQtd", raiz);
        return slot;
    }

    static RectTransform BarraProgresso(string nome, Transform pai)
    {
        Transform barra = UI(nome, pai);
        // Order matters: Program reads the Image of child 1, Preenchimento, for the fill amount.
        UI("Fundo", barra).gameObject.AddComponent<Image>();
        UI("Preenchimento", barra).gameObject.AddComponent<Image>();
        // Bars start hidden.
        barra.gameObject.SetActive(false);
        return (RectTransform)barra;
    }

    static Sprite Sprite(string nome)
    {
        // A blank sprite; only its name, which Program prints, tells it apart.
        return new Sprite { name = nome };
    }

    static Item Item(string nome, float peso, int quantidade, Transform pai)
    {
        Item item = Filho(nome, pai).gameObject.AddComponent<Item>();
        item.itemName = nome;
        item.sprite = Sprite(nome);
        item.peso = peso;
        item.quantidade = quantidade;
        return item;
    }

    /// <summary>A resource item with its 3D prefab: ItemFarmavel, BoxCollider and Rigidbody, child 0 its Item.</summary>
    static Item Recurso(string nome, GameController.Recurso tipo, int quantidade, Transform pai)
    {
        GameObject prefab = new GameObject(nome, typeof(BoxCollider), typeof(Rigidbody));
        // The prefab's own Item is a single unit whose prefab3dNormal points back at the prefab,
        // and ItemFarmavel.item points at that Item. The whole prefab is then removed from the
        // frames.
        Item doPrefab = RecursoSemModelo(nome, tipo, 1, prefab.transform);
        prefab.AddComponent<ItemFarmavel>().item = doPrefab;
        doPrefab.prefab3dNormal = prefab;
        Hospedeiro.Prefab(prefab);

        Item item = RecursoSemModelo(nome, tipo, quantidade, pai);
        item.prefab3dNormal = prefab;
        return item;
    }

    static Item RecursoSemModelo(string nome, GameController.Recurso tipo, int quantidade, Transform pai)
    {
        // Resources always get peso 2, whatever their type.
        Item item = Item(nome, 2, quantidade, pai);
        item.gameObject.AddComponent<Recurso>().tipoRecurso = tipo;
        return item;
    }

    static RecursosNecessariosUI RecursoNecessario(Item item, GameController.Recurso tipo, int quantidade, int custo)
    {
        // Added to the item's own GameObject, so one item can carry several of these, one per
        // resource.
        RecursosNecessariosUI recurso = item.gameObject.AddComponent<RecursosNecessariosUI>();
        recurso.tipoRecurso = tipo;
        recurso.quantidade = quantidade;
        recurso.custoCompra = custo;
        return recurso;
    }

    static Estrutura Estrutura(string nome, Vector3 posicao, bool aceitaRecursos)
    {
        GameObject obj = new GameObject(nome);
        obj.transform.position = posicao;
        // The Item on the structure only carries the sprite; every structure gets a detection
        // radius of 3.
        obj.AddComponent<Item>().sprite = Sprite(nome);
        Estrutura estrutura = obj.AddComponent<Estrutura>();
        estrutura.nomeEstrutura = nome;
        estrutura.raioDeteccao = 3;
        // aceitaRecursos only decides whether transfInventario is created.
        estrutura.transfInventario = aceitaRecursos ? Filho("Inventario", obj.transform) : null;
        return estrutura;
    }

    /// <summary>Sets a serialized private field, as the editor would.</summary>
    static void Definir(object alvo, string campo, object valor)
    {
        // Instance | NonPublic finds a private field declared on the runtime type of alvo.
        alvo.GetType().GetField(campo, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(alvo, valor);
    }
    #endregion
}

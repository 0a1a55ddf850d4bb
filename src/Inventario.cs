using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Inventario : MonoBehaviour
{
    /// <summary>
    /// Singleton handle assigned in Start. The static AbrirInventarioVeiculo and
    /// ResetandoSliderDivisorItens reach the instance only through it, so they need Start to have
    /// run first.
    /// </summary>
    public static Inventario inventario;

    [Header("Inventario do player")]
    public GameObject UIInventario;
    /// <summary>
    /// Parent transform for the cloned item GameObjects the player owns, separate from
    /// contentTransform, which holds their UI slots.
    /// </summary>
    public Transform transfInventario;
    /// <summary>
    /// Holds one SlotInventarioUI child per player item. TransfereRecursosBotaoT reads
    /// slotSelecionado as a child index into this transform.
    /// </summary>
    public Transform contentTransform;
    public bool abrirInventarioPlayer;
    /// <summary>
    /// Child index into contentTransform of the selected player slot, or null when nothing is
    /// selected.
    /// </summary>
    public int? slotSelecionado = null; //se esse inteiro tiver qualquer valor, vai ficar true.
    public TextMeshProUGUI textPeso;
    /// <summary>
    /// Weight limit compared with pesoAtual in CarregandoPeso and shown in textPeso.
    /// </summary>
    public int capacidadeMaxPeso;
    /// <summary>
    /// Sum of peso times quantidade over listaItens. It is rewritten only by CalculaPeso.
    /// </summary>
    public float pesoAtual = 0;
    public TextMeshProUGUI textQtdItemSlider;
    /// <summary>
    /// Its value is the amount that a T press moves from the player to a structure.
    /// </summary>
    public Slider sliderDivisorItens;
    public Button btnTranfereItem;

    [SerializeField]
    public List<Item> listaItens = new List<Item>();



    [Header("Inventario da estrutura")]
    public TextMeshProUGUI TextNomeEstrutura;
    public GameObject UIInventarioEstrutura;
    public Transform contentEstrutura;
    /// <summary>
    /// Structure whose inventory the F and T keys act on. While it is null,
    /// AbrirInventarioEstrutura and TransfereRecursosBotaoT do nothing.
    /// </summary>
    public Estrutura estrutura;
    public Transform transfSpritePerfil;
    /// <summary>
    /// Child index into contentEstrutura of the selected structure or vehicle slot. The T handlers
    /// check it only when no player slot is selected.
    /// </summary>
    public int? slotSelecionadoEstrutura = null; //se esse inteiro tiver qualquer valor, vai ficar true.

    [Space]
    public SlotInventarioUI slotInventarioUISelet;


    [Header("UI text recursos necessarios")]
    public GameObject CanvasRecursosNecessarios;
    public Transform contentRecursosNecessarios;
    public TextMeshProUGUI textRecursosNecessarios;
    public TextMeshProUGUI textNomeItemAReparar;
    public TextMeshProUGUI textRecompensaTotal;



    [Header("UI Barra progresso reparo")]
    [SerializeField] private RectTransform canvasBarraProgressoIF;
    [SerializeField] private RectTransform canvasBarraProgressoIA;
    /// <summary>
    /// World target the progress bar follows. When it is null, the floating bar is hidden every
    /// frame.
    /// </summary>
    Transform posBarraProgresso;
    float valueBarraProgressoReparo = 0;
    /// <summary>
    /// Seconds since BarraProgressoReparo was last called. It stops growing past 10, and the bar
    /// hides once it reaches 1.
    /// </summary>
    float timerUpdatingBarraProgresso;
    
    #region Metodos unity

    /// <summary>
    /// Registers the singleton, shows the starting weight and empties the split slider, so nothing
    /// can be moved before a slot is chosen.
    /// </summary>
    void Start()
    {
        inventario = this;
        CalculaPeso();
        sliderDivisorItens.value = 0;
        sliderDivisorItens.maxValue = 0;
        textQtdItemSlider.text = "0";
    }
    /// <summary>
    /// The transfer handlers run before DesativandoSliderDivisorItens, so a selection cleared by a
    /// T press this frame already greys out the slider and button in the same frame.
    /// </summary>
    void Update()
    {
        AbrirFecharUIInventarioPlayer();
        AbrirInventarioEstrutura();
        TransfereRecursosBotaoT();
        ConfigBarraProgressoReparo();
        CarregandoPeso();

        DesativandoSliderDivisorItens();
    }

    /// <summary>
    /// Lets the split slider and transfer button work only while a player slot is selected.
    /// </summary>
    void DesativandoSliderDivisorItens()
    {
        if (slotSelecionado == null)
        {
            sliderDivisorItens.interactable = false;
            btnTranfereItem.interactable = false;
        }
        else
        {
            sliderDivisorItens.interactable = true;
            btnTranfereItem.interactable = true;
        }
    }
    #endregion

    #region UI Inventario Player

    void AbrirFecharUIInventarioPlayer()
    {

        if (Input.GetKeyDown(KeyCode.I))
        {
            if (abrirInventarioPlayer)
            {
                abrirInventarioPlayer = false;
                DestroiTodosUIContentItensInventarioPlayer();

                if (GameController.gameController.canvasMenuBotaoDireito.gameObject.activeSelf)
                {
                    GameController.gameController.canvasMenuBotaoDireito.gameObject.SetActive(false);
                }
            }
            else
            {
                CarregarTodosUIItensPlayer();
                abrirInventarioPlayer = true;

                if (GameController.gameController.UILojaTiozao.activeSelf)
                {
                    GameController.gameController.UILojaTiozao.SetActive(false);
                }
            }
        }
        UIInventario.SetActive(abrirInventarioPlayer);
    }

    #endregion


    #region metodos de manipulação UI inventario player

    /// <summary>
    /// Sets the given quantity on the passed item itself before cloning or merging it, so the
    /// caller's Item object is changed. The slot UI is touched only while the panel is open;
    /// otherwise the next CarregarTodosUIItensPlayer builds it.
    /// </summary>
    public void AdicionarItemInventarioPlayer(Item item, int qtd)
    {
        item.quantidade = qtd;
        int i = ContabilizaOuCriaNovoItemInventarioPlayer(item, out string stringAcao);
        // The returned index points at the merged stack or the new clone, so the UI update below
        // works on the list entry, not on the argument.
        Item itemInventario = listaItens[i];

        if (abrirInventarioPlayer)
        {
            if (stringAcao == "Contabilizou")
            {
                itemInventario.slotInventarioUI.textQtd.text = itemInventario.quantidade.ToString();
            }
            else
            {
                InstanciarbtnUIInventarioPlayer(itemInventario);
            }
        }
        CalculaPeso();
    }

    /// <summary>
    /// Returns the list index that now holds the item and reports "Contabilizou" for a merge or
    /// "Criou" for a new clone. Example: the player has 4 of a resource type and 3 more are added,
    /// so that entry becomes 7 and its index is returned. An item without Recurso is always cloned
    /// into a new entry.
    /// </summary>
    int ContabilizaOuCriaNovoItemInventarioPlayer(Item item, out string stringAcao)
    {
        GameObject novoItem = null;

        stringAcao = "";
        if (item.gameObject.GetComponent<Recurso>())
        {
            for (int i = 0; i < listaItens.Count; i++)
            {

                if (listaItens[i].gameObject.GetComponent<Recurso>())
                {
                    if (listaItens[i].gameObject.GetComponent<Recurso>().tipoRecurso == item.gameObject.GetComponent<Recurso>().tipoRecurso)
                    {
                        listaItens[i].quantidade += item.quantidade;

                        stringAcao = "Contabilizou";
                        return i;
                    }
                }
            }
            // Cloning copies the quantidade already written by AdicionarItemInventarioPlayer, so
            // the new stack starts with qtd.
            novoItem = Instantiate(item.gameObject, transfInventario);
            listaItens.Add(novoItem.GetComponent<Item>());
        }
        else
        {
            novoItem = Instantiate(item.gameObject, transfInventario);
            listaItens.Add(novoItem.GetComponent<Item>());
        }
        stringAcao = "Criou";
        // Finds the clone by reference. VerificaPosicaoDoItemNaListaInventarioPlayer returns 0
        // when the reference is not in the list.
        return VerificaPosicaoDoItemNaListaInventarioPlayer(novoItem.GetComponent<Item>());
    }

    /// <summary>
    /// Builds one player slot and links it both ways with its item. Clearing both selections means
    /// a T transfer needs a fresh click after a slot is added.
    /// </summary>
    void InstanciarbtnUIInventarioPlayer(Item item)
    {
        GameObject slotUi = Instantiate(GameController.gameController.slotInventarioUIPrefab, contentTransform);
        item.slotInventarioUI = slotUi.GetComponent<SlotInventarioUI>();
        slotUi.GetComponent<SlotInventarioUI>().item = item;
        slotUi.GetComponent<SlotInventarioUI>().textQtd.text = item.quantidade.ToString();
        slotUi.GetComponent<SlotInventarioUI>().image.sprite = item.sprite;
        slotUi.GetComponent<SlotInventarioUI>().inventario = this;
        slotUi.GetComponent<SlotInventarioUI>().btnUIEstrutura = false;

        slotSelecionadoEstrutura = null;
        slotSelecionado = null;
    }
    /// <summary>
    /// Subtracts qtd from the first player stack with the same tipoRecurso. The argument is only
    /// used for its type and to carry qtd. A stack that reaches exactly 0 is destroyed together
    /// with its slot. Items without Recurso, or types the player lacks, leave everything unchanged.
    /// </summary>
    public void RemoverRecursoInventarioPlayer(Item item, int qtd)
    {

        item.quantidade = qtd;

        if (item.gameObject.GetComponent<Recurso>())
        {
            for (int i = 0; i < listaItens.Count; i++)
            {
                if (listaItens[i].gameObject.GetComponent<Recurso>())
                {
                    if (listaItens[i].gameObject.GetComponent<Recurso>().tipoRecurso == item.gameObject.GetComponent<Recurso>().tipoRecurso)
                    {
                        listaItens[i].quantidade -= item.quantidade;
                        if (listaItens[i].quantidade == 0)
                        {
                            if (listaItens[i].slotInventarioUI != null)
                            {
                                Destroy(listaItens[i].slotInventarioUI.gameObject);
                                listaItens[i].slotInventarioUI = null;
                            }
                            Destroy(listaItens[i].gameObject);
                            // Removing at index i is followed by return, so the loop never steps
                            // past the shifted list.
                            listaItens.Remove(listaItens[i]);
                        }
                        else if (listaItens[i].slotInventarioUI != null)
                        {
                            listaItens[i].slotInventarioUI.textQtd.text = listaItens[i].quantidade.ToString();
                        }
                        CalculaPeso();
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Removes the entry by reference, destroying its slot button and GameObject, then recomputes
    /// weight. It does nothing when the item is not in the list.
    /// </summary>
    public void RemoverItemInventarioPlayer(Item item)
    {

        for (int i = 0; i < listaItens.Count; i++)
        {
            if (listaItens[i] == item)
            {
                if (listaItens[i].slotInventarioUI != null)
                {
                    Destroy(listaItens[i].slotInventarioUI.gameObject);
                    listaItens[i].slotInventarioUI = null;
                }
                Destroy(listaItens[i].gameObject);
                listaItens.Remove(listaItens[i]);
                CalculaPeso();
                return;
            }
        }
    }

    #endregion

    #region metodos de manipulação Item inventario Estrutura

    /// <summary>
    /// Moves (int)slider.value of a player resource into the open structure. If the structure
    /// already has that type, the amount is added to its stack and both panels are rebuilt.
    /// Otherwise, a full-stack move reparents the item and its slot to the structure, and a partial
    /// move clones the item with the chosen amount. Example: 10 held with the slider at 4 gives a
    /// structure clone of 4, leaves the player 6, and sets the slider's max to 6.
    /// </summary>
    public void TransferirRecurso_Player_p_Estrutura(Item itemPlayer)
    {
        if (inventario.estrutura == null)
        {
            return;
        }
        if (inventario.estrutura.transfInventario == null)
        {
            GameController.gameController.EnviarMensagemEvento(inventario.estrutura.name + " não aceita recursos", Color.gray);
            return;
        }

        if (!itemPlayer.gameObject.GetComponent<Recurso>())
        {
            return;
        }

        bool contabilizou = false;

        foreach (Item item in estrutura.listaItens)
        {
            // Only the first matching resource stack in the structure receives the amount, because
            // of the break below.
            if (item.gameObject.GetComponent<Recurso>() && item.gameObject.GetComponent<Recurso>().tipoRecurso == itemPlayer.gameObject.GetComponent<Recurso>().tipoRecurso)
            {
                item.quantidade += (int)sliderDivisorItens.value;
                itemPlayer.quantidade -= (int)sliderDivisorItens.value;
                item.slotInventarioUI.textQtd.text = item.quantidade.ToString();

                if (itemPlayer.quantidade == 0)
                {
                    ResetandoSliderDivisorItens();

                    Destroy(itemPlayer.gameObject);
                    listaItens.Remove(itemPlayer);
                }
                else
                {
                    itemPlayer.slotInventarioUI.textQtd.text = itemPlayer.quantidade.ToString();
                    // After a partial move, the slider is set to the remaining stack size, both as
                    // value and max, so the next transfer defaults to everything left.
                    sliderDivisorItens.value = itemPlayer.quantidade;
                    sliderDivisorItens.maxValue = sliderDivisorItens.value;
                    textQtdItemSlider.text = itemPlayer.quantidade.ToString();
                }
                contabilizou = true;
                break;
            }
        }
        if (contabilizou)
        {
            UIMostraTarefas();
            CarregarTodosUIItensPlayer();
            ApagarTodosUIContentEstrutura();
            CarregarTodosUIRecursosEstrutura();
            return;
        }

        // The slider at its maximum means the whole stack moves. The existing GameObject and slot
        // button are reparented, not copied, and the slot is flagged as a structure slot.
        if (sliderDivisorItens.value == sliderDivisorItens.maxValue)
        {
            SlotInventarioUI itemUI = itemPlayer.slotInventarioUI;
            itemUI.transform.SetParent(contentEstrutura);
            itemPlayer.transform.SetParent(estrutura.transfInventario);

            estrutura.listaItens.Add(itemPlayer);
            listaItens.Remove(itemPlayer);
            itemUI.btnUIEstrutura = true;
        }
        else
        {
            GameObject item = Instantiate(itemPlayer.gameObject, estrutura.transfInventario);
            item.GetComponent<Item>().quantidade = (int)sliderDivisorItens.value;
            estrutura.listaItens.Add(item.GetComponent<Item>());


            itemPlayer.quantidade -= (int)sliderDivisorItens.value;
            itemPlayer.slotInventarioUI.textQtd.text = itemPlayer.quantidade.ToString();
            sliderDivisorItens.value = itemPlayer.quantidade;
            sliderDivisorItens.maxValue = sliderDivisorItens.value;
            textQtdItemSlider.text = itemPlayer.quantidade.ToString();
        }
        if (itemPlayer.quantidade == 0)
        {
            listaItens.Remove(itemPlayer);
            Destroy(itemPlayer.gameObject);
        }
        // The structure panel is rebuilt from estrutura.listaItens so its slot order matches the
        // list. Refreshing the task panel then recounts the resources the repair needs.
        ApagarTodosUIContentEstrutura();
        CarregarTodosUIRecursosEstrutura();
        UIMostraTarefas();
    }
    /// <summary>
    /// Vehicle version of the player-to-structure move. The amount is parsed from
    /// textQtdItemSlider.text, which AlterandoValorSliderDivisorItens fills, so that text must hold
    /// a whole number or Convert.ToInt32 throws. When no vehicle stack of the same type exists, the
    /// whole item and its slot move to the vehicle, whatever amount was chosen.
    /// </summary>
    public void TransferirRecurso_Player_p_veiculo(Veiculo veiculo, Item itemPlayer)
    {
        if (veiculo == null)
        {
            return;
        }
        if (veiculo.transfInventario == null)
        {
            GameController.gameController.EnviarMensagemEvento(veiculo.nomeCarro + " não aceita recursos", Color.gray);
            return;
        }

        if (!itemPlayer.gameObject.GetComponent<Recurso>())
        {
            return;
        }

        bool contabilizou = false;

        foreach (Item item in veiculo.listaItens)
        {
            if (item.gameObject.GetComponent<Recurso>() && item.gameObject.GetComponent<Recurso>().tipoRecurso == itemPlayer.gameObject.GetComponent<Recurso>().tipoRecurso)
            {
                // Adds to the vehicle stack and subtracts from the player stack the same parsed
                // amount.
                item.quantidade += System.Convert.ToInt32(textQtdItemSlider.text);
                itemPlayer.quantidade -= System.Convert.ToInt32(textQtdItemSlider.text);
                item.slotInventarioUI.textQtd.text = item.quantidade.ToString();

                if (item.quantidade == 0)
                {
                    Destroy(item.slotInventarioUI.gameObject);
                    veiculo.listaItens.Remove(item);
                }
                if (itemPlayer.quantidade == 0)
                {
                    Destroy(itemPlayer.slotInventarioUI.gameObject);
                    Destroy(itemPlayer.gameObject);
                    listaItens.Remove(itemPlayer);
                }
                else
                {
                    itemPlayer.slotInventarioUI.textQtd.text = itemPlayer.quantidade.ToString();
                }
                contabilizou = true;
                break;
            }
        }
        if (contabilizou)
        {
            CalculaPeso();
            return;
        }

        // The player slot button is reparented into contentEstrutura and marked as a structure
        // slot, so it appears on the side panel without a rebuild.
        SlotInventarioUI itemUI = itemPlayer.slotInventarioUI;
        itemUI.transform.SetParent(contentEstrutura);
        itemPlayer.transform.SetParent(veiculo.transfInventario);

        itemUI.btnUIEstrutura = true;

        listaItens.Remove(itemPlayer);
        veiculo.listaItens.Add(itemPlayer);

        CalculaPeso();
    }
    /// <summary>
    /// AdicionarItemInventarioPlayer clones or merges the item into the player list, so the
    /// structure's own object and slot are then destroyed, not moved. Passing item.quantidade keeps
    /// the amount unchanged.
    /// </summary>
    public void TransferirRecurso_Estrutura_p_Player(Item item)
    {
        AdicionarItemInventarioPlayer(item, item.quantidade);
        Item itemDaEstrutura = estrutura.listaItens.Find(a => a == item);
        if (itemDaEstrutura.slotInventarioUI != null)
        {
            Destroy(itemDaEstrutura.slotInventarioUI.gameObject);
        }
        Destroy(itemDaEstrutura.gameObject);

        estrutura.listaItens.Remove(itemDaEstrutura);
        CalculaPeso();
    }


    /// <summary>
    /// Same clone-then-destroy move from a vehicle to the player. Unlike the structure version, it
    /// leaves the weight update to the caller, and CalculaPeso runs inside
    /// AdicionarItemInventarioPlayer.
    /// </summary>
    public void TransferirRecurso_Veiculo_p_Player(Veiculo veiculo, Item item)
    {
        AdicionarItemInventarioPlayer(item, item.quantidade);
        Item itemDoVeiculo = veiculo.listaItens.Find(a => a == item);
        if (itemDoVeiculo.slotInventarioUI != null)
        {
            Destroy(itemDoVeiculo.slotInventarioUI.gameObject);
        }
        Destroy(itemDoVeiculo.gameObject);

        veiculo.listaItens.Remove(itemDoVeiculo);
    }
    #endregion

    #region UI Inventario Estrutura

    /// <summary>
    /// Static F-key toggle for a vehicle's panel, driven through the singleton. It opens or closes
    /// the player panel together with the vehicle's, and the last line shows or hides the side
    /// panel on every call.
    /// </summary>
    public static void AbrirInventarioVeiculo(Veiculo veiculo)
    {
        if (veiculo == null)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.F))
        {
            if (veiculo.abrirInventario)
            {
                veiculo.abrirInventario = false;
                inventario.abrirInventarioPlayer = false;
                inventario.UIInventario.SetActive(inventario.abrirInventarioPlayer);
                inventario.ApagarTodosUIContentEstrutura();
                inventario.DestroiTodosUIContentItensInventarioPlayer();
            }
            else
            {
                inventario.CarregarTodosUIItensPlayer();
                inventario.CarregarTodosUIRecursosVeiculo(veiculo);
                veiculo.abrirInventario = true;
                inventario.abrirInventarioPlayer = true;
                inventario.TextNomeEstrutura.text = veiculo.nomeCarro;
                // The portrait comes from an Item component on the vehicle's own GameObject, so
                // vehicles need one.
                inventario.transfSpritePerfil.GetComponent<Image>().sprite = veiculo.GetComponent<Item>().sprite;
                inventario.UIInventario.SetActive(inventario.abrirInventarioPlayer);
            }

        }
        inventario.UIInventarioEstrutura.SetActive(veiculo.abrirInventario);
    }

    /// <summary>
    /// F-key toggle for the structure panel. Closing also clears the repair-task texts. Opening a
    /// structure that has a DescarregarCarga with an item also shows its tasks, name and repair
    /// progress.
    /// </summary>
    void AbrirInventarioEstrutura()
    {
        if (estrutura != null)
        {
            if (Input.GetKeyDown(KeyCode.F))
            {
                if (estrutura.abrirInventario)
                {
                    estrutura.abrirInventario = false;
                    abrirInventarioPlayer = false;
                    UIInventario.SetActive(abrirInventarioPlayer);
                    ApagarTodosUIContentEstrutura();
                    DestroiTodosTextRecursosNecessarios();
                    CanvasRecursosNecessarios.SetActive(false);
                    DestroiTodosUIContentItensInventarioPlayer();
                }

                else
                {
                    CarregarTodosUIItensPlayer();
                    CarregarTodosUIRecursosEstrutura();
                    estrutura.abrirInventario = true;
                    abrirInventarioPlayer = true;
                    TextNomeEstrutura.text = estrutura.nomeEstrutura;
                    transfSpritePerfil.GetComponent<Image>().sprite = estrutura.GetComponent<Item>().sprite;
                    UIInventario.SetActive(abrirInventarioPlayer);

                    if (estrutura.GetComponent<DescarregarCarga>() && estrutura.GetComponent<DescarregarCarga>().item != null)
                    {
                        UIMostraTarefas();
                        textNomeItemAReparar.text = estrutura.GetComponent<DescarregarCarga>().item.itemName;
                        valueBarraProgressoReparo = estrutura.GetComponent<DescarregarCarga>().item.porcentagemReparo;
                        CanvasRecursosNecessarios.SetActive(true);
                    }
                }
            }
            UIInventarioEstrutura.SetActive(estrutura.abrirInventario);
        }
    }

    #endregion

    #region metodos UI inventario Estrutura

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount and GetChild(i) stay stable while
    /// this loop runs. The old slots are still children until then.
    /// </summary>
    public void ApagarTodosUIContentEstrutura()
    {
        for (int i = 0; i < contentEstrutura.childCount; i++)
        {
            Destroy(contentEstrutura.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Builds one slot per vehicle item under contentEstrutura and sets the item's slotInventarioUI
    /// back-reference. btnUIEstrutura true marks these as side-panel slots.
    /// </summary>
    public void CarregarTodosUIRecursosVeiculo(Veiculo veiculo)
    {
        for (int i = 0; i < veiculo.listaItens.Count; i++)
        {
            GameObject slot = Instantiate(GameController.gameController.slotInventarioUIPrefab, contentEstrutura);
            slot.GetComponent<SlotInventarioUI>().item = veiculo.listaItens[i];
            //no item eu atribuo graças a esse comando (SlotInventarioUI), por isso na hora de remover o item, eu preciso manualmente dar um destroy no (SlotInventarioUI), SlotInventarioUI não é uma classe que eu preciso remover o item, é necessário para instanciar itens no inventario, assim possibilitando eu remover o item. INDISPENSAVEL TODO ITEM PRECISA TER UM DESTROY PERSONALIZADO
            slot.GetComponent<SlotInventarioUI>().item.slotInventarioUI = slot.GetComponent<SlotInventarioUI>();
            slot.GetComponent<SlotInventarioUI>().textQtd.text = veiculo.listaItens[i].quantidade.ToString();
            slot.GetComponent<SlotInventarioUI>().image.sprite = veiculo.listaItens[i].sprite;
            slot.GetComponent<SlotInventarioUI>().inventario = this;
            slot.GetComponent<SlotInventarioUI>().btnUIEstrutura = true;
        }
    }
    /// <summary>
    /// Same slot building for estrutura.listaItens. It needs estrutura to be set and the panel to
    /// be cleared first, or slots pile up.
    /// </summary>
    void CarregarTodosUIRecursosEstrutura()
    {
        for (int i = 0; i < estrutura.listaItens.Count; i++)
        {
            GameObject slot = Instantiate(GameController.gameController.slotInventarioUIPrefab, contentEstrutura);
            slot.GetComponent<SlotInventarioUI>().item = estrutura.listaItens[i];
            //no item eu atribuo graças a esse comando (SlotInventarioUI), por isso na hora de remover o item, eu preciso manualmente dar um destroy no (SlotInventarioUI), SlotInventarioUI não é uma classe que eu preciso remover o item, é necessário para instanciar itens no inventario, assim possibilitando eu remover o item. INDISPENSAVEL TODO ITEM PRECISA TER UM DESTROY PERSONALIZADO
            slot.GetComponent<SlotInventarioUI>().item.slotInventarioUI = slot.GetComponent<SlotInventarioUI>();
            slot.GetComponent<SlotInventarioUI>().textQtd.text = estrutura.listaItens[i].quantidade.ToString();
            slot.GetComponent<SlotInventarioUI>().image.sprite = estrutura.listaItens[i].sprite;
            slot.GetComponent<SlotInventarioUI>().inventario = this;
            slot.GetComponent<SlotInventarioUI>().btnUIEstrutura = true;
        }
    }

    /// <summary>
    /// Clears the player panel first and then adds slots in listaItens order. This makes
    /// slotSelecionado indices line up with list positions once the old children are gone at the
    /// end of the frame.
    /// </summary>
    void CarregarTodosUIItensPlayer()
    {
        DestroiTodosUIContentItensInventarioPlayer();

        for (int i = 0; i < listaItens.Count; i++)
        {
            GameObject slot = Instantiate(GameController.gameController.slotInventarioUIPrefab, contentTransform);
            slot.GetComponent<SlotInventarioUI>().item = listaItens[i];
            //no item eu atribuo graças a esse comando (SlotInventarioUI), por isso na hora de remover o item, eu preciso manualmente dar um destroy no (SlotInventarioUI), SlotInventarioUI não é uma classe que eu preciso remover o item, é necessário para instanciar itens no inventario, assim possibilitando eu remover o item. INDISPENSAVEL TODO ITEM PRECISA TER UM DESTROY PERSONALIZADO
            slot.GetComponent<SlotInventarioUI>().item.slotInventarioUI = slot.GetComponent<SlotInventarioUI>();
            slot.GetComponent<SlotInventarioUI>().textQtd.text = listaItens[i].quantidade.ToString();
            slot.GetComponent<SlotInventarioUI>().image.sprite = listaItens[i].sprite;
            slot.GetComponent<SlotInventarioUI>().inventario = this;
            slot.GetComponent<SlotInventarioUI>().btnUIEstrutura = false;
        }
    }
    #endregion

    #region Metodos sistema de conversão

    /// <summary>
    /// T moves the selected player slot to the structure, or, when no player slot is selected, the
    /// selected structure slot to the player. Both selections are cleared after use, and the slider
    /// goes back to 1.
    /// </summary>
    void TransfereRecursosBotaoT()
    {
        if (estrutura != null)
        {
            if (Input.GetKeyDown(KeyCode.T))
            {
                if (slotSelecionado != null)
                {
                    // The selection is a child index, so the item is read through the slot button,
                    // not from listaItens.
                    Item itemUI = contentTransform.GetChild((int)slotSelecionado).GetComponent<SlotInventarioUI>().item;
                    TransferirRecurso_Player_p_Estrutura(itemUI);

                    slotSelecionado = null;
                    ResetandoSliderDivisorItens();
                }
                else if (slotSelecionadoEstrutura != null)
                {
                    TransferirRecurso_Estrutura_p_Player(contentEstrutura.GetChild((int)slotSelecionadoEstrutura).GetComponent<SlotInventarioUI>().item);
                    slotSelecionadoEstrutura = null;
                }
                CalculaPeso();
            }
        }
    }


    /// <summary>
    /// Sets the slider back to a range of 0 to 1 with value 1, so a following transfer moves one
    /// unit. It writes through the singleton, not through this.
    /// </summary>
    public void ResetandoSliderDivisorItens()
    {
        inventario.sliderDivisorItens.minValue = 0;
        inventario.sliderDivisorItens.maxValue = 1;
        inventario.sliderDivisorItens.value = 1;
        inventario.textQtdItemSlider.text = "1";
    }
    #endregion

    #region Transfere recurso T veiculo Player/estrutura

    /// <summary>
    /// Vehicle version of the T key. Moving Metal Bruto or Cobre Bruto into a vehicle that has a
    /// cargo mount also places a 3D copy of the item's normal prefab there. Taking an item out
    /// destroys every mount child whose first child's prefab3dNormal name equals the item's.
    /// </summary>
    public void TransfereRecursosBotaoTVeiculo(Veiculo veiculo)
    {
        if (veiculo != null)
        {
            if (Input.GetKeyDown(KeyCode.T))
            {
                if (slotSelecionado != null)
                {
                    Item item = contentTransform.GetChild((int)slotSelecionado).GetComponent<SlotInventarioUI>().item;
                    TransferirRecurso_Player_p_veiculo(veiculo, item);
                    slotSelecionado = null;

                    // Checks the item's normal prefab's ItemFarmavel, and that component's item's
                    // Recurso, to find the raw resource type.
                    if (veiculo.transfSuporteVisualCarga != null && item.prefab3dNormal.GetComponent<ItemFarmavel>() && item.prefab3dNormal.GetComponent<ItemFarmavel>().item.GetComponent<Recurso>())
                    {
                        Recurso itemR = item.prefab3dNormal.GetComponent<ItemFarmavel>().item.GetComponent<Recurso>();
                        if (itemR.tipoRecurso == GameController.Recurso.MetalBruto || itemR.tipoRecurso == GameController.Recurso.CobreBruto)
                        {
                            GameObject prefab3d = Instantiate(item.prefab3dNormal, veiculo.transfSuporteVisualCarga);
                            // The copy takes the prefab's name, without the "(Clone)" suffix, so
                            // that name-based removal stays consistent.
                            prefab3d.name = item.prefab3dNormal.name;
                            DesativandoComponentes(prefab3d);
                            prefab3d.transform.localScale = new Vector3(1, 1, 1);
                        }
                    }
                }
                else if (slotSelecionadoEstrutura != null)
                {
                    Item item = contentEstrutura.GetChild((int)slotSelecionadoEstrutura).GetComponent<SlotInventarioUI>().item;

                    if (veiculo.transfSuporteVisualCarga != null)
                    {
                        for (int i = 0; i < veiculo.transfSuporteVisualCarga.childCount; i++)
                        {
                            // Each mount child is expected to have a first child with an Item
                            // component.
                            if (veiculo.transfSuporteVisualCarga.GetChild(i).GetChild(0).GetComponent<Item>().prefab3dNormal.name == item.prefab3dNormal.name)
                            {
                                Destroy(veiculo.transfSuporteVisualCarga.GetChild(i).gameObject);
                            }
                        }
                    }


                    TransferirRecurso_Veiculo_p_Player(veiculo, item);
                    slotSelecionadoEstrutura = null;
                }
            }
        }
    }
    #endregion

    #region UI Mostra Tarefas

    /// <summary>
    /// Rebuilds the repair-task list for the structure's DescarregarCarga item. It shows a reparo
    /// line, then one line per required resource as held/needed, then the polimento and pintura
    /// lines. It also sets tarefaReparo.pronto_p_reparar and asks the tasks to total the reward.
    /// With no structure, it clears and hides the panel.
    /// </summary>
    public void UIMostraTarefas()
    {
        if (estrutura == null)
        {
            DestroiTodosTextRecursosNecessarios();
            CanvasRecursosNecessarios.SetActive(false);
            return;
        }

        if (!estrutura.GetComponent<DescarregarCarga>())
        {
            return;
        }

        DestroiTodosTextRecursosNecessarios();
        if (estrutura.GetComponent<DescarregarCarga>().item != null)
        {
            Item itemSelecionado = estrutura.GetComponent<DescarregarCarga>().item;
            if (itemSelecionado.tarefas != null)
            {
                if (itemSelecionado.tarefas.tarefaReparo != null && itemSelecionado.tarefas.tarefaReparo.listaRecursosNecessarios != null)
                {
                    List<RecursosNecessariosUI> recursosNecessarios = itemSelecionado.tarefas.tarefaReparo.listaRecursosNecessarios;
                    if (recursosNecessarios.Count > 0)
                    {
                        if (itemSelecionado.tarefas.tarefaReparo.reparado)
                        {
                            InstanciaTextUITarefa($"Reparo R$ {itemSelecionado.tarefas.tarefaReparo.recompensa}", itemSelecionado.tarefas.tarefaReparo.reparado, false, false, false);
                        }
                        else
                        {
                            InstanciaTextUITarefa($"Reparo R$ {itemSelecionado.tarefas.tarefaReparo.recompensa}", itemSelecionado.tarefas.tarefaReparo.reparado, false, true, false);
                        }

                        // Counts the required resources already met across the loop.
                        // pronto_p_reparar is overwritten on every pass, so only the last pass's
                        // value remains. Example: with 2 requirements both met, it is false after
                        // the first pass and true after the second.
                        int contarSeOrecursoOk = 0;
                        for (int i = 0; i < recursosNecessarios.Count; i++)
                        {
                            int recursoExistente = 0;
                            bool recursoSomadoOk = false;
                            for (int j = 0; j < estrutura.listaItens.Count; j++)
                            {

                                // Only the first structure stack of the needed type is compared,
                                // and every structure item is expected to carry a Recurso.
                                if (estrutura.listaItens[j].GetComponent<Recurso>().tipoRecurso == recursosNecessarios[i].tipoRecurso)
                                {
                                    recursoExistente = estrutura.listaItens[j].quantidade;
                                    if (recursoExistente >= recursosNecessarios[i].quantidade)
                                    {
                                        contarSeOrecursoOk++;
                                        recursoSomadoOk = true;
                                    }
                                    break;
                                }
                            }

                            bool recursoOk = false;
                            if (contarSeOrecursoOk == recursosNecessarios.Count)
                            {
                                recursoOk = true;
                            }

                            itemSelecionado.tarefas.tarefaReparo.pronto_p_reparar = recursoOk;
                            InstanciaTextUITarefa($"  {recursosNecessarios[i].tipoRecurso}: {recursoExistente}/{recursosNecessarios[i].quantidade}", recursoSomadoOk, true, false, itemSelecionado.tarefas.tarefaReparo.reparado);
                        }

                    }
                    else
                    {
                        // With no required resources, the repair counts as ready straight away.
                        InstanciaTextUITarefa($"Reparo R${itemSelecionado.tarefas.tarefaReparo.recompensa}", itemSelecionado.tarefas.tarefaReparo.reparado, false, true, false);
                        itemSelecionado.tarefas.tarefaReparo.pronto_p_reparar = true;
                    }

                }


                if (itemSelecionado.tarefas.tarefaPolimento != null)
                {
                    InstanciaTextUITarefa($"Polimento R$ {itemSelecionado.tarefas.tarefaPolimento.recompensa}", itemSelecionado.tarefas.tarefaPolimento.concluido, false, true, false);
                }

                if (itemSelecionado.tarefas.tarefaPintura != null)
                {
                    InstanciaTextUITarefa($"Pintura R$ {itemSelecionado.tarefas.tarefaPintura.recompensa}", itemSelecionado.tarefas.tarefaPintura.concluido, false, true, false);
                }

                itemSelecionado.tarefas.CalculaRecompensaTotal();
                CanvasRecursosNecessarios.SetActive(true);
                return;
            }
        }
    }

    /// <summary>
    /// Adds one task line. A met requirement is green. Otherwise the line is white when semCor is
    /// set and red when it is not. Sub-items use size 20. A completed sub-item turns grey and
    /// struck through, and returns before the colour rules apply.
    /// </summary>
    void InstanciaTextUITarefa(string tarefa, bool qtdOK, bool isSubItem, bool semCor, bool concluido)
    {

        TextMeshProUGUI txt = Instantiate(textRecursosNecessarios, contentRecursosNecessarios);
        txt.text = " " + tarefa;
        if (isSubItem)
        {
            txt.fontSize = 20;

            if (concluido)
            {
                txt.color = Color.gray;
                txt.fontStyle = FontStyles.Strikethrough;
                txt.fontSize = 20;
                return;
            }
        }
        if (qtdOK)
        {
            txt.color = new Color(0, 1, 0, 1); // verde
        }
        else
        {
            if (semCor)
            {
                txt.color = new Color(1, 1, 1, 1); // branco
            }
            else
            {
                txt.color = new Color(1, 0, 0, 1); // vermelho
            }
        }
    }
    /// <summary>
    /// Clears the list and then writes one "type held/needed" line, green when held is at least
    /// needed. Example: "MetalBruto 3/5" shows red.
    /// </summary>
    void InstanciaTextUIRecursosNecessarios(string tipoRecurso, int recursoNecessario, int recursoExistente)
    {
        DestroiTodosTextRecursosNecessarios();

        TextMeshProUGUI txt = Instantiate(textRecursosNecessarios, contentRecursosNecessarios);
        txt.text = string.Format("{0} {1}/{2}", tipoRecurso, recursoExistente, recursoNecessario);
        if (recursoExistente >= recursoNecessario)
        {
            txt.color = new Color(0, 1, 0, 1); //verde
        }
        else
        {
            txt.color = new Color(1, 0, 0, 1); //vermelho
        }
    }
    #region metodos para destruir UI's

    /// <summary>
    /// Destroys every player slot button. The items themselves stay in listaItens and can be
    /// rebuilt by CarregarTodosUIItensPlayer.
    /// </summary>
    public void DestroiTodosUIContentItensInventarioPlayer()
    {
        if (contentTransform.childCount > 0)
        {
            for (int i = 0; i < contentTransform.childCount; i++)
            {
                Destroy(contentTransform.GetChild(i).gameObject);
            }
        }
    }

    public void DestroiTodosTextRecursosNecessarios()
    {
        if (contentRecursosNecessarios.childCount > 0)
        {
            for (int i = 0; i < contentRecursosNecessarios.childCount; i++)
            {
                Destroy(contentRecursosNecessarios.GetChild(i).gameObject);
            }
        }
    }
    #endregion
    #endregion

    #region UI Barra progresso reparo
    /// <summary>
    /// Hides only the floating bar. The IA bar's fill is updated but never shown or hidden here.
    /// </summary>
    public void DesativaBarraProgresso()
    {
        canvasBarraProgressoIF.gameObject.SetActive(false);
    }
    /// <summary>
    /// Points the bar at a target, stores the fill value and restarts its one-second display timer.
    /// The floating bar is kept hidden while the structure panel is open.
    /// </summary>
    public void BarraProgressoReparo(Transform target, float value)
    {
        posBarraProgresso = target;
        valueBarraProgressoReparo = value;
        timerUpdatingBarraProgresso = 0;
        if (estrutura == null)
        {
            canvasBarraProgressoIF.gameObject.SetActive(true);
            return;
        }

        if (!estrutura.abrirInventario)
        {
            canvasBarraProgressoIF.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Each frame, the bar is placed at the target's screen position and both bars' fill images are
    /// set to the value. The bar disappears 1 second after the last BarraProgressoReparo call.
    /// Child 1 of each bar canvas must carry the fill Image.
    /// </summary>
    void ConfigBarraProgressoReparo()
    {
        if (posBarraProgresso == null)
        {
            canvasBarraProgressoIF.gameObject.SetActive(false);
            return;
        }

        Vector3 pos = Camera.main.WorldToScreenPoint(posBarraProgresso.position);
        canvasBarraProgressoIF.position = pos;
        canvasBarraProgressoIF.GetChild(1).GetComponent<Image>().fillAmount = valueBarraProgressoReparo;
        canvasBarraProgressoIA.GetChild(1).GetComponent<Image>().fillAmount = valueBarraProgressoReparo;
        if (timerUpdatingBarraProgresso <= 10)
        {
            timerUpdatingBarraProgresso += Time.deltaTime;
        }
        if (timerUpdatingBarraProgresso >= 1f)
        {
            canvasBarraProgressoIF.gameObject.SetActive(false);
        }
    }
    #endregion
    #region metodos inventario player facilitados

    /// <summary>
    /// Reports the first player stack whose tipoRecurso equals the item's, with its index in
    /// nDaLista. It returns false with null when there is no match or no list. The passed item must
    /// carry a Recurso.
    /// </summary>
    public bool VerificaSeContemRecursoInventarioPlayer(Item item, out int? nDaLista)
    {
        if (listaItens != null)
        {
            if (listaItens.Count > 0)
            {
                for (int i = 0; i < listaItens.Count; i++)
                {
                    if (listaItens[i].gameObject.GetComponent<Recurso>())
                    {
                        if (item.gameObject.GetComponent<Recurso>().tipoRecurso == listaItens[i].gameObject.GetComponent<Recurso>().tipoRecurso)
                        {
                            nDaLista = i;
                            return true;
                        }
                    }
                }
            }
            nDaLista = null;
            return false;
        }
        nDaLista = null;
        return false;
    }

    /// <summary>
    /// Reference search in listaItens. It returns 0 both for a match at index 0 and for no match.
    /// </summary>
    public int VerificaPosicaoDoItemNaListaInventarioPlayer(Item item)
    {
        for (int i = 0; i < listaItens.Count; i++)
        {
            if (listaItens[i] == item)
            {
                return i;
            }
        }
        return 0;
    }


    #endregion
    #region Metodos Inventario Estrutura Facilitados
    /// <summary>
    /// True when the item's GameObject also has an Estrutura component.
    /// </summary>
    public bool VerificaSeItemContemEstrutura(Item item)
    {
        if (item.gameObject.GetComponent<Estrutura>())
        {
            return true;
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Makes the decorative cargo copy inert. Its farming behaviour is switched off, its body is
    /// made kinematic so physics does not move it off the mount, and its box collider is disabled.
    /// </summary>
    void DesativandoComponentes(GameObject GO)
    {
        if (GO.GetComponent<ItemFarmavel>())
        {
            GO.GetComponent<ItemFarmavel>().enabled = false;
        }
        if (GO.GetComponent<Rigidbody>())
        {
            GO.GetComponent<Rigidbody>().isKinematic = true;
        }
        if (GO.GetComponent<BoxCollider>())
        {
            GO.GetComponent<BoxCollider>().enabled = false;
        }
    }
    #region reducao de velocidade player por peso
    /// <summary>
    /// Above 85% of capacity, speed falls linearly from 2 toward 0 at full capacity, no matter what
    /// maxSpeed is. Example: with capacity 100 and weight 92.5, the excess is 0.5, so speed becomes
    /// 1. At 100 or more, the excess clamps to 1 and speed is 0.
    /// </summary>
    void CarregandoPeso()
    {
        float excessoPeso = Mathf.InverseLerp(capacidadeMaxPeso * 0.85f, capacidadeMaxPeso, pesoAtual);
        excessoPeso = Mathf.Clamp01(excessoPeso);

        if (pesoAtual > capacidadeMaxPeso * 0.85f)
        { 
            Player.player.currentSpeed = 2f - excessoPeso * 2f;
            return;
        }

        Player.player.currentSpeed = Player.player.maxSpeed;
    }
    #endregion
    #region peso

    /// <summary>
    /// Total weight is the sum of peso times quantidade. Example: a stack of 10 items weighing 0.5
    /// each adds 5.
    /// </summary>
    public void CalculaPeso()
    {
        float peso = 0;
        for (int i = 0; i < listaItens.Count; i++)
        {
            peso += listaItens[i].peso * listaItens[i].quantidade;

        }
        pesoAtual = peso;
        textPeso.text = string.Format("{0}/{1}", pesoAtual, capacidadeMaxPeso);
    }

    #endregion
    /// <summary>
    /// Copies the slider's value into the text label. The vehicle transfer parses that label to get
    /// its amount.
    /// </summary>
    public void AlterandoValorSliderDivisorItens()
    {
        textQtdItemSlider.text = sliderDivisorItens.value.ToString();
    }
}

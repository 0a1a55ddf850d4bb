/*
 * Tracks whether the player stands near either door, using sphere overlaps in FixedUpdate. Update
 * reads those flags to show a prompt, open the vehicle inventory on F and toggle entering or
 * leaving on E. Entering or leaving switches the player's physics and collider and triggers a door
 * animation. The shared Player.player and Inventario.inventario instances carry the state between
 * the vehicle, the player and the UI. While the player is near or inside, a resource transfer
 * check also runs every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class Veiculo : MonoBehaviour
{
    public string nomeCarro;
    public bool playerNoCarro;
    public bool playerProximoEsq;
    public bool playerProximoDir;
    public float raioDeteccao;
    public Transform assentoPlayer;
    public Transform cameraLookAt;
    public GameObject GOPortaAnimadaEsq;
    public GameObject GOPortaAnimadaDir;
    public Collider[] hitColliders;
    public AudioSource somLigandocarro;
    public AudioSource somMotorParado;

    [Header("Inventario")]
    public Transform transfInventario;
    public List<Item> listaItens;
    public Transform transfSuporteVisualCarga;
    public List<GameObject> listaItensTransfCarga;
    public bool abrirInventario;

    void Start()
    {
        
    }

 


    void Update()
    {
        // The whole block runs only while the player is near a door or seated.
        if (playerProximoEsq || playerProximoDir || playerNoCarro)
        {
            if (!playerNoCarro)
            {
                // The prompt is shown only while outside the vehicle.
                GameController.gameController.EnviarMensagemRegra2Acoes("Carro teste", "E", "F", "Entrar no veiculo teste", "Abrir inventario", transform);
            }          

            if (Input.GetKeyDown(KeyCode.F))
            {
                Inventario.AbrirInventarioVeiculo(this);
            }

            if (Input.GetKeyDown(KeyCode.E))
            {
                // Entering makes the rigidbody kinematic and disables the capsule so the player
                // stops colliding with the car. When both doors detect the player, the left door
                // opens.
                if (!playerNoCarro)
                {
                    Player.player.veiculo = this;
                    
                    playerNoCarro = true;
                    Player.player.GetComponent<Rigidbody>().isKinematic = true;
                    Player.player.GetComponent<CapsuleCollider>().enabled = false;
                    if (playerProximoEsq)
                    {
                        Player.player.veiculo.GOPortaAnimadaEsq.GetComponent<Animator>().SetTrigger("abrirPorta");
                    }
                    else
                    {
                        Player.player.veiculo.GOPortaAnimadaDir.GetComponent<Animator>().SetTrigger("abrirPorta");
                    }
                    
                    
                }
                else
                {
                    // Leaving always animates the left door, restores physics and collider, resets
                    // scale to 1 and stops the idle engine sound. It also hides the structure
                    // inventory panel.
                    Player.player.transform.SetParent(null);
                    Player.player.veiculo.GOPortaAnimadaEsq.GetComponent<Animator>().SetTrigger("abrirPorta");                    
                    Player.player.veiculo = null;
                    playerNoCarro = false;
                    Player.player.fixarNoAssento = false;
                    Player.player.GetComponent<Rigidbody>().isKinematic = false;
                    Player.player.GetComponent<CapsuleCollider>().enabled = true;
                    Player.player.transform.localScale = new Vector3(1f, 1f, 1f);
                    somMotorParado.Stop();

                    Inventario.inventario.UIInventarioEstrutura.SetActive(false);
                }

                // The animator flag follows the state just set, so it is true after entering and
                // false after leaving.
                Player.player.animator.SetBool("entrarVeiculo", playerNoCarro);
            }
            // Called every frame while the outer condition holds, not only when a key is pressed.
            Inventario.inventario.TransfereRecursosBotaoTVeiculo(this);
        }       
    }

    void FixedUpdate()
    {
        DeteccaoPlayerPortaEsq();
        DeteccaoPlayerPortaDir();
    }

    void DeteccaoPlayerPortaEsq()
    {
        // A mask with only the player's layer bit set, for example layer 8 gives 256. Any collider
        // on that layer counts as the player.
        int layerMask = (1 << Player.player.gameObject.layer);
        // The sphere sits one world unit to the vehicle's left, since transform.right has length
        // 1. hitColliders is shared with the right-side check, so after FixedUpdate it holds the
        // right-side result.
        hitColliders = Physics.OverlapSphere(transform.position - transform.right, raioDeteccao, layerMask);
        
        if (hitColliders.Length != 0)
        {
            playerProximoEsq = true;
        }
        else
        {
            playerProximoEsq = false;
        }
    }

    void DeteccaoPlayerPortaDir()
    {
        int layerMask = (1 << Player.player.gameObject.layer);
        hitColliders = Physics.OverlapSphere(transform.position + transform.right, raioDeteccao, layerMask);

        if (hitColliders.Length != 0)
        {
            playerProximoDir = true;
        }
        else
        {
            playerProximoDir = false;
        }
    }

    /// <summary>
    /// Draws the same two spheres used for door detection, so raioDeteccao can be tuned in the
    /// editor.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position - transform.right, raioDeteccao);

        Gizmos.DrawWireSphere(transform.position + transform.right, raioDeteccao);
    }
}

/*
 * Drives an enemy that wanders at random inside a rectangle around its spawn point and, once the
 * player comes within a sighting radius, chases, faces and attacks it. Each frame runs the patrol
 * step, then the chase and attack step, then the animation sync. The avistouPlayer flag passes
 * control between the two steps. isMoving is shared by both steps and by the walk animation.
 * OnDrawGizmos draws the patrol area and both radii in the editor.
 */
using UnityEngine;

public class Inimigo : MonoBehaviour
{
    [Header("Visibilidade de ataque")]
    public bool tiroADistancia;
    public bool avistouPlayer;
    public int raioAvistarPlayer;
    public int raioDespistar;

    public int timeAtaque; // Time entre os ataques
    /// <summary>
    /// Counts down in Atacar. It is set to 0 when the player is lost, so the first attack after the
    /// player is seen again fires at once.
    /// </summary>
    private float timerAtaque; // Timer que controla os ataques

    private Animator animator; // Controlador da animação

    [Header("Configuracao de patrulha")]
    public float AreaX;
    public float AreaZ;
    public float moveSpeed = 2f;
    public float maxIdleTime;
    public float idleTimer;
    private bool isMoving;
    /// <summary>
    /// Stays false until Start runs, so outside play mode OnDrawGizmos recomputes the area from the
    /// current position.
    /// </summary>
    private bool play;
    private Vector3 moveTarget;
    private float meioX;
    private float meioZ;
    private float minAreaX, maxAreaX;
    private float minAreaZ, maxAreaZ;

    void Start()
    {
        isMoving = false;
        play = true;
        animator = transform.GetChild(0).GetComponent<Animator>();

        // AreaX and AreaZ are half-widths fixed at the spawn position. For example, x = 10 with
        // AreaX = 5 gives a patrol range of 5 to 15.
        minAreaX = transform.position.x - AreaX;
        maxAreaX = transform.position.x + AreaX;
        minAreaZ = transform.position.z - AreaZ;
        maxAreaZ = transform.position.z + AreaZ;
    }

    void Update()
    {
        // The patrol step may set avistouPlayer, and the chase step then reacts in the same frame.
        // The animation is set last, so it shows the final isMoving.
        MovimentoCriadoPeloChatGPT();
        ProcurarAtacar();
        Animacao();
    }

    private void Animacao()
    {
        animator.SetBool("walk", isMoving);
    }

    private void ProcurarAtacar()
    {
        if (avistouPlayer)
        {
            Quaternion targetRotation = Quaternion.LookRotation(Player.player.transform.position - transform.position);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, 300 * Time.deltaTime);

            // Doubles the animation speed while engaged. The patrol step sets it back to 1.
            animator.speed = 2f;

            float distancia = Vector3.Distance(transform.position, Player.player.transform.position);

            // Chases only between 2 units and raioDespistar. Closer or farther, the sight sphere
            // decides whether to stand and attack or to lose the player.
            if (distancia > 2f && distancia < raioDespistar)
            {
                transform.position = Vector3.MoveTowards(transform.position, Player.player.transform.position, moveSpeed * 2 * Time.deltaTime);
                isMoving = true;
            }
            else if (VerificaPlayerProximo())
            {
                avistouPlayer = true;
                Atacar();
                isMoving = false;
            }
            else
            {
                // isMoving is left as it was. If the enemy was chasing, patrol resumes walking
                // toward the old moveTarget on the next frame.
                avistouPlayer = false;
                timerAtaque = 0;
            }
        }
    }
    private void MovimentoCriadoPeloChatGPT()
    {
        // Se o inimigo está atacando, para a patrulha.
        if (avistouPlayer)
        {
            return;
        }

        animator.speed = 1f;

        if (!isMoving)
        {
            if (VerificaPlayerProximo())
            {
                avistouPlayer = true;
            }
            // Starts from the inspector value of idleTimer, so the first wander can be delayed or
            // immediate.
            idleTimer -= Time.deltaTime;
            if (idleTimer <= 0)
            {
                // Escolher um novo ponto dentro de uma área pré-mascarada.
                moveTarget = new Vector3(
                    Random.Range(minAreaX, maxAreaX),
                    transform.position.y,
                    Random.Range(minAreaZ, maxAreaZ)
                );
                isMoving = true;
            }
        }
        else
        {
            Vector3 direction = moveTarget - transform.position;
            transform.position = Vector3.MoveTowards(transform.position, moveTarget, moveSpeed * Time.deltaTime);

            Quaternion targetRotation = Quaternion.LookRotation(direction);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, 300 * Time.deltaTime);


            // Arrival within 1 unit stops movement and sets a new random idle wait.
            if (Vector3.Distance(transform.position, moveTarget) <= 1)
            {
                ReiniciarContadores();
            }
            if (VerificaPlayerProximo())
            {
                avistouPlayer = true;
            }
        }
    }

    private void Atacar()
    {
        timerAtaque -= Time.deltaTime;

        if (timerAtaque <= 0)
        {
            //Dispara a animação de ataque, porém o dano do ataque esta calculado com animação
            timerAtaque = timeAtaque;
            animator.SetTrigger("attack");
        }
    }
    private void ReiniciarContadores()
    {
        isMoving = false;
        // Gives a float wait from 1 to maxIdleTime seconds.
        idleTimer = Random.Range(1, maxIdleTime); // Tempo aleatório antes do próximo movimento
    }

    private bool VerificaPlayerProximo() //Verifica a presença do player em um determinado raio
    {
        // Any collider on the player's layer inside raioAvistarPlayer counts as a sighting, not
        // only the player itself.
        int playerLayerMask = 1 << Player.player.gameObject.layer;
        Collider[] areaTiroADistancia = Physics.OverlapSphere(transform.position, raioAvistarPlayer, playerLayerMask);

        if (areaTiroADistancia.Length != 0)
        {
            return true;
        }
        return false;
    }
    private void OnDrawGizmos()
    {
        //Desenha os gizmos com as Areas X e Z, para ajudar a visualizar.
        Gizmos.color = Color.black;
        Gizmos.DrawWireSphere(moveTarget, 1);
        if (!play) //fora do modo play, calcula a área a partir da posição atual
        {
            minAreaX = transform.position.x - AreaX;
            maxAreaX = transform.position.x + AreaX;
            minAreaZ = transform.position.z - AreaZ;
            maxAreaZ = transform.position.z + AreaZ;

        }
        float distX = maxAreaX - minAreaX;
        float metadeX = distX / 2;
        // The centre is the midpoint of the bounds. With bounds 5 to 15, meioX is 10.
        meioX = minAreaX + metadeX;

        float distZ = maxAreaZ - minAreaZ;
        float metadeZ = distZ / 2;
        meioZ = minAreaZ + metadeZ;

        // Draws the patrol area as a box 1 unit tall at height 0.5, not at the enemy's own height.
        Gizmos.DrawWireCube(new Vector3(meioX, 0.5f, meioZ), new Vector3((maxAreaX - minAreaX), 1, (maxAreaZ - minAreaZ)));
        Gizmos.DrawWireSphere(transform.position, raioAvistarPlayer); //Demonstra da onde o inimigo avista o player
        Gizmos.DrawWireSphere(transform.position, raioDespistar); //raio de descisav do player 
    }
}

/*
 * Walks with the Horizontal and Vertical axes at currentSpeed, which Inventario lowers when the
 * load is heavy. While it has a veiculo it sits on the vehicle's seat.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public static Player player;

    public Veiculo veiculo;
    public bool fixarNoAssento;
    public Animator animator;
    public float maxSpeed;
    public float currentSpeed;

    void Awake()
    {
        player = this;
    }

    void Start()
    {
        currentSpeed = maxSpeed;
    }

    void Update()
    {
        if (veiculo != null)
        {
            if (!fixarNoAssento)
            {
                transform.SetParent(veiculo.assentoPlayer);
                fixarNoAssento = true;
            }
            transform.position = veiculo.assentoPlayer.position;
            return;
        }

        Vector3 direcao = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        transform.position = transform.position + direcao * currentSpeed * Time.deltaTime;
    }
}

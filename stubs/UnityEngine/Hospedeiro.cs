// Stand-in for the Unity engine: the host's side, which runs the frames and feeds the input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Hospedeiro
    {
        internal static readonly List<GameObject> objetos = new List<GameObject>();
        internal static readonly List<Object> aDestruir = new List<Object>();
        internal static readonly List<string> desenhos = new List<string>();
        internal static HashSet<KeyCode> teclasDoQuadro = new HashSet<KeyCode>();
        static HashSet<KeyCode> teclasPendentes = new HashSet<KeyCode>();
        internal static bool cliqueDoQuadro;
        static bool cliquePendente;
        internal static Vector3 mouse;
        internal static float eixoHorizontal, eixoVertical;

        /// <summary>Empties the scene and the input.</summary>
        public static void Reiniciar()
        {
            objetos.Clear();
            aDestruir.Clear();
            teclasPendentes.Clear();
            teclasDoQuadro.Clear();
            cliquePendente = cliqueDoQuadro = false;
            mouse = Vector3.zero;
            eixoHorizontal = eixoVertical = 0;
        }

        /// <summary>Keeps the object and its children out of the frames and the physics.</summary>
        public static void Prefab(GameObject prefab)
        {
            objetos.Remove(prefab);
            foreach (Transform filho in prefab.transform.filhos)
            {
                Prefab(filho.gameObject);
            }
        }

        /// <summary>The key is down during the next frame only.</summary>
        public static void PressionarTecla(KeyCode tecla) { teclasPendentes.Add(tecla); }

        public static void SegurarEixos(float horizontal, float vertical)
        {
            eixoHorizontal = horizontal;
            eixoVertical = vertical;
        }

        /// <summary>Moves the mouse; with clicar, the left button goes down in the next frame.</summary>
        public static void Mouse(Vector3 posicao, bool clicar)
        {
            mouse = posicao;
            cliquePendente = clicar;
        }

        /// <summary>One frame: Awake, Start, FixedUpdate, Update and LateUpdate, then the destroys.</summary>
        public static void Quadro(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            teclasDoQuadro = teclasPendentes;
            teclasPendentes = new HashSet<KeyCode>();
            cliqueDoQuadro = cliquePendente;
            cliquePendente = false;

            foreach (MonoBehaviour c in Scripts(false).Where(c => !c.acordado))
            {
                c.acordado = true;
                Chamar(c, "Awake");
            }
            foreach (MonoBehaviour c in Scripts(true).Where(c => !c.iniciado))
            {
                c.iniciado = true;
                Chamar(c, "Start");
            }
            // FixedUpdate runs exactly once per frame here, whatever deltaTime is. Unity runs it
            // once per fixed step of Time.fixedDeltaTime (0.02 s by default), which can mean zero
            // or several calls a frame, so the two agree only for 0.02 s frames.
            foreach (string metodo in new[] { "FixedUpdate", "Update", "LateUpdate" })
            {
                foreach (MonoBehaviour c in Scripts(true))
                {
                    if (c.iniciado && c.enabled && c.gameObject.ativoNaHierarquia && !c.destruido) Chamar(c, metodo);
                }
            }

            foreach (Object obj in aDestruir.ToArray())
            {
                Destruir(obj);
            }
            aDestruir.Clear();
            teclasDoQuadro.Clear();
            cliqueDoQuadro = false;
        }

        /// <summary>Calls OnDrawGizmos and OnDrawGizmosSelected of every script and returns the shapes drawn.</summary>
        public static List<string> DesenharGizmos()
        {
            desenhos.Clear();
            foreach (MonoBehaviour c in Scripts(false))
            {
                Chamar(c, "OnDrawGizmos");
                // Unity calls OnDrawGizmosSelected only for selected objects; here every script on
                // an active object gets it along with OnDrawGizmos.
                Chamar(c, "OnDrawGizmosSelected");
            }
            return desenhos.ToList();
        }

        internal static IEnumerable<GameObject> Ativos()
        {
            return objetos.Where(o => o.ativoNaHierarquia);
        }

        static List<MonoBehaviour> Scripts(bool soHabilitados)
        {
            return Ativos().SelectMany(o => o.componentes.OfType<MonoBehaviour>()).Where(c => c.enabled || !soHabilitados).ToList();
        }

        static void Chamar(MonoBehaviour c, string nome)
        {
            MethodInfo metodo = c.GetType().GetMethod(nome, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                metodo?.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                // As in the engine, an exception in one script is logged and the frame goes on.
                Console.Error.WriteLine(e.InnerException);
            }
        }

        static void Destruir(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.Anexar(null);
                DestruirArvore(go);
            }
            else if (obj is Component c)
            {
                c.gameObject.componentes.Remove(c);
                c.destruido = true;
            }
        }

        static void DestruirArvore(GameObject go)
        {
            go.destruido = true;
            objetos.Remove(go);
            foreach (Component c in go.componentes)
            {
                c.destruido = true;
            }
            foreach (Transform filho in go.transform.filhos)
            {
                DestruirArvore(filho.gameObject);
            }
        }
    }
}

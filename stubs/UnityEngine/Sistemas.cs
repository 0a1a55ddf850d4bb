// Stand-in for the Unity engine: time, input, physics, camera, animation, sound, sprites and gizmos.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { E, F, I, T }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Hospedeiro.mouse; } }

        public static bool GetKeyDown(KeyCode key) { return Hospedeiro.teclasDoQuadro.Contains(key); }

        /// <summary>
        /// Only button 0 ever reports a press here, while Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && Hospedeiro.cliqueDoQuadro; }

        public static float GetAxis(string axisName)
        {
            // Any other axis name gives 0 here, while Unity throws an ArgumentException for an
            // axis that is not set up.
            return axisName == "Horizontal" ? Hospedeiro.eixoHorizontal : axisName == "Vertical" ? Hospedeiro.eixoVertical : 0;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        /// <summary>Distance from a point to the collider's surface, 0 inside.</summary>
        internal virtual float Distancia(Vector3 ponto) { return Vector3.Distance(ponto, transform.position); }
    }

    /// <summary>A box one unit wide scaled by its own localScale, axis-aligned, centred on the object.</summary>
    public class BoxCollider : Collider
    {
        internal Vector3 Metade { get { return transform.localScale / 2; } }

        internal override float Distancia(Vector3 ponto)
        {
            Vector3 centro = transform.position, metade = Metade;
            Vector3 perto = new Vector3(
                Math.Clamp(ponto.x, centro.x - metade.x, centro.x + metade.x),
                Math.Clamp(ponto.y, centro.y - metade.y, centro.y + metade.y),
                Math.Clamp(ponto.z, centro.z - metade.z, centro.z + metade.z));
            return Vector3.Distance(ponto, perto);
        }
    }

    /// <summary>Radius 0.5 and height 2, standing upright on the object's position.</summary>
    public class CapsuleCollider : Collider
    {
        internal override float Distancia(Vector3 ponto)
        {
            Vector3 centro = transform.position;
            // Radius and height are fixed and localScale is ignored, while Unity's CapsuleCollider
            // has settable radius and height scaled by the transform.
            Vector3 eixo = new Vector3(centro.x, Math.Clamp(ponto.y, centro.y - 0.5f, centro.y + 0.5f), centro.z);
            return Math.Max(0, Vector3.Distance(ponto, eixo) - 0.5f);
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction / Vector3.Distance(direction, Vector3.zero);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
    }

    public static class Physics
    {
        static IEnumerable<T> Colisores<T>() where T : Collider
        {
            return Hospedeiro.Ativos().SelectMany(o => o.componentes.OfType<T>()).Where(c => c.enabled);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colisores<Collider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Distancia(position) <= radius).ToArray();
        }

        /// <summary>The nearest box collider the ray enters.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float maisPerto = float.PositiveInfinity;
            // The box's layer is never checked, while Unity's Raycast without a mask skips the
            // Ignore Raycast layer.
            foreach (BoxCollider caixa in Colisores<BoxCollider>())
            {
                Vector3 centro = caixa.transform.position, metade = caixa.Metade;
                float entrada = float.NegativeInfinity, saida = float.PositiveInfinity;
                int eixoEntrada = -1;
                for (int i = 0; i < 3 && entrada <= saida; i++)
                {
                    float origem = ray.origin[i], direcao = ray.direction[i];
                    float min = centro[i] - metade[i], max = centro[i] + metade[i];
                    if (Math.Abs(direcao) < 1e-9f)
                    {
                        if (origem < min || origem > max) saida = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (min - origem) / direcao, t2 = (max - origem) / direcao;
                    if (Math.Min(t1, t2) > entrada)
                    {
                        entrada = Math.Min(t1, t2);
                        eixoEntrada = i;
                    }
                    saida = Math.Min(saida, Math.Max(t1, t2));
                }
                if (eixoEntrada >= 0 && entrada >= 0 && entrada <= saida && entrada < maisPerto)
                {
                    maisPerto = entrada;
                    float sinal = -Math.Sign(ray.direction[eixoEntrada]);
                    hitInfo.point = ray.origin + ray.direction * entrada;
                    hitInfo.normal = new Vector3(eixoEntrada == 0 ? sinal : 0, eixoEntrada == 1 ? sinal : 0, eixoEntrada == 2 ? sinal : 0);
                }
            }
            return maisPerto < float.PositiveInfinity;
        }
    }

    /// <summary>A perspective camera with a 60 degree vertical field of view on a 1280x720 screen.</summary>
    public class Camera : Behaviour
    {
        internal const float largura = 1280, altura = 720;
        static readonly float focal = altura / 2 / MathF.Tan(MathF.PI / 6);

        public static Camera main
        {
            // Takes the first enabled camera on any active object, with no check of the MainCamera
            // tag that Unity requires.
            get { return Hospedeiro.Ativos().Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inversa(transform.rotation) * (position - transform.position);
            return new Vector3(largura / 2 + local.x / local.z * focal, altura / 2 + local.y / local.z * focal, local.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(transform.position, transform.rotation * new Vector3((pos.x - largura / 2) / focal, (pos.y - altura / 2) / focal, 1));
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> gatilhos = new Dictionary<string, int>();

        public float speed = 1;

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name) { return bools.TryGetValue(name, out bool valor) && valor; }

        /// <summary>
        /// Each call adds one to a count that never resets, unlike Unity, where a trigger stays set
        /// until a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { gatilhos[name] = ContarGatilho(name) + 1; }

        /// <summary>Host call: how many times the trigger was set.</summary>
        public int ContarGatilho(string name) { return gatilhos.TryGetValue(name, out int n) ? n : 0; }
    }

    /// <summary>No sound device here: stopping has nothing to silence.</summary>
    public class AudioSource : Behaviour
    {
        public void Stop() { }
    }

    public class Sprite : Object { }

    /// <summary>Records the shapes drawn, one line each.</summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
            Hospedeiro.desenhos.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "esfera {0} raio {1:F2} {2}", center, radius, color));
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
            Hospedeiro.desenhos.Add(string.Format("cubo {0} tamanho {1} {2}", center, size, color));
        }
    }
}

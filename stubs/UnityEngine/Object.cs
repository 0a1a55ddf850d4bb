// Stand-in for the Unity engine: objects, game objects and components, with Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destruido;
        string nome;

        public virtual string name { get { return nome; } set { nome = value; } }

        /// <summary>Copies the whole tree of the original's game object; references inside the tree point at the copy.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject raiz = original as GameObject ?? ((Component)(Object)original).gameObject;
            var mapa = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copia = CopiarArvore(raiz, mapa);
            foreach (var par in mapa)
            {
                if (par.Key is Component c && !(c is Transform))
                {
                    for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    {
                        // Every instance field down to Component is copied here, private ones
                        // included, while Unity copies only serialized fields; a field holding a
                        // non-list object that is not a copied Unity object keeps the very same
                        // reference, while Unity gives serializable class fields their own copy.
                        foreach (FieldInfo campo in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            campo.SetValue(par.Value, Mapear(campo.GetValue(c), mapa));
                        }
                    }
                }
            }
            copia.name = raiz.name + "(Clone)";
            copia.transform.Anexar(parent);
            return (T)mapa[original];
        }

        static GameObject CopiarArvore(GameObject original, Dictionary<object, object> mapa)
        {
            var copia = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copia.layer = original.layer;
            copia.ativo = original.ativo;
            Transform de = original.transform, para = copia.transform;
            para.posLocal = de.posLocal;
            para.rotLocal = de.rotLocal;
            para.localScale = de.localScale;
            if (de is RectTransform rect)
            {
                ((RectTransform)para).sizeDelta = rect.sizeDelta;
            }
            mapa[original] = copia;
            mapa[de] = para;
            foreach (Component c in original.componentes)
            {
                if (c != de)
                {
                    mapa[c] = copia.Prender((Component)Activator.CreateInstance(c.GetType()));
                }
            }
            foreach (Transform filho in de.filhos)
            {
                CopiarArvore(filho.gameObject, mapa).transform.Anexar(para);
            }
            return copia;
        }

        static object Mapear(object valor, Dictionary<object, object> mapa)
        {
            if (valor is Object && mapa.TryGetValue(valor, out object copia))
            {
                return copia;
            }
            if (valor is IList lista && (valor is Array || valor.GetType().IsGenericType))
            {
                IList nova = valor is Array ? (IList)Array.CreateInstance(valor.GetType().GetElementType(), lista.Count) : (IList)Activator.CreateInstance(valor.GetType());
                for (int i = 0; i < lista.Count; i++)
                {
                    if (valor is Array) nova[i] = Mapear(lista[i], mapa);
                    else nova.Add(Mapear(lista[i], mapa));
                }
                return nova;
            }
            return valor;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Hospedeiro.aDestruir.Add(obj);
            }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool nuloA = a is null || a.destruido, nuloB = b is null || b.destruido;
            return nuloA || nuloB ? nuloA && nuloB : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !(o is null) && !o.destruido; }

        public override bool Equals(object o) { return o is Object obj && this == obj; }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Gives only the name, while Unity's ToString adds the type in parentheses after it.
        /// </summary>
        public override string ToString() { return name; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> componentes = new List<Component>();
        internal bool ativo = true;
        public int layer;

        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Prender(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            foreach (Type tipo in components)
            {
                if (tipo != typeof(RectTransform))
                {
                    Prender((Component)Activator.CreateInstance(tipo));
                }
            }
            Hospedeiro.objetos.Add(this);
        }

        internal Component Prender(Component c)
        {
            c.gameObject = this;
            componentes.Add(c);
            return c;
        }

        public bool activeSelf { get { return ativo; } }

        internal bool ativoNaHierarquia { get { return ativo && (transform.parent == null || transform.parent.gameObject.ativoNaHierarquia); } }

        public void SetActive(bool value) { ativo = value; }

        public T GetComponent<T>()
        {
            foreach (Component c in componentes)
            {
                if (c is T t) return t;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Prender(new T());
        }

        /// <summary>Calls the method on every component that has it; an error line when nothing receives it.</summary>
        public void SendMessage(string methodName, object value)
        {
            bool recebido = false;
            foreach (Component c in componentes.ToArray())
            {
                MethodInfo metodo = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (metodo != null)
                {
                    metodo.Invoke(c, metodo.GetParameters().Length == 1 ? new[] { value } : null);
                    recebido = true;
                }
            }
            if (!recebido)
            {
                Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        internal bool acordado, iniciado;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}

// Stand-in for Unity 4's object model (UnityEngine.Object, GameObject, Component, MonoBehaviour,
// Transform): only the members that the game's scripts and the host call. Unity itself is not here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {

		string nombre;
		internal bool destruido;

		public virtual string name { get { return nombre; } set { nombre = value; } }

		internal virtual bool Muerto { get { return destruido; } }

		static bool Nulo(Object o) { return ReferenceEquals(o, null) || o.Muerto; }

		// A destroyed object compares equal to null and counts as false.
		public static bool operator ==(Object a, Object b) { return Nulo(a) ? Nulo(b) : !Nulo(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Nulo(o); }

		public static Object Instantiate(Object original) {
			return Motor.Instanciar((GameObject) original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// The rotation argument is ignored and the copy keeps the original's rotation, whereas
			// Unity gives the copy the rotation passed.
			return Motor.Instanciar((GameObject) original, position);
		}

		/// <summary>
		/// Only GameObjects are queued for destruction. Destroying a component does nothing here,
		/// whereas Unity removes that component from its object.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject g = obj as GameObject;
			if(g) Motor.destruir.Add(g);
		}

		public static T[] FindObjectsOfType<T>() where T : Component {
			return Motor.Activos().SelectMany(g => g.componentes.OfType<T>()).ToArray();
		}
	}

	public sealed class GameObject : Object {

		public string tag = "Untagged";
		internal bool activo = true;
		internal bool enEscena;
		internal readonly List<Component> componentes = new List<Component>();

		public GameObject(string name) : this(name, true) {}

		internal GameObject(string name, bool enEscena) {
			this.name = name;
			componentes.Add(new Transform { gameObject = this });
			this.enEscena = enEscena;
			if(enEscena) Motor.raices.Add(this);
		}

		public Transform transform { get { return (Transform) componentes[0]; } }
		public bool activeInHierarchy {
			get { return activo && (transform.parent == null ? enEscena : transform.parent.gameObject.activeInHierarchy); }
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SetActive(bool value) {
			bool antes = activeInHierarchy;
			activo = value;
			if(!antes && activeInHierarchy) Motor.Activar(this);
			if(antes && !activeInHierarchy) Motor.Desactivar(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			componentes.Add(c);
			if(activeInHierarchy && !Motor.cargando) Motor.Despertar(c);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			return componentes.OfType<T>().FirstOrDefault();
		}

		// Calls the method on every component of an active object; an IEnumerator result runs as a coroutine.
		public void SendMessage(string methodName, object value = null) {
			if(!activeInHierarchy) return;
			// A component without such a method is skipped silently. Unity's SendMessage, by
			// default, logs an error when no component receives the message.
			foreach(Component c in componentes.ToArray()) Motor.Llamar(c, methodName, value);
		}

		public static GameObject Find(string name) {
			return Motor.Activos().FirstOrDefault(g => g.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return Motor.Activos().FirstOrDefault(g => g.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Motor.Activos().Where(g => g.tag == tag).ToArray();
		}
	}

	public class Component : Object {

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		internal override bool Muerto { get { return destruido || gameObject.destruido; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }

		internal virtual Component Copiar() { return (Component) MemberwiseClone(); }
	}

	public class MonoBehaviour : Component {

		internal bool despierto, iniciado;

		internal override Component Copiar() {
			MonoBehaviour m = (MonoBehaviour) base.Copiar();
			m.despierto = m.iniciado = false;
			return m;
		}

		public void StartCoroutine(IEnumerator routine) { Motor.Corrutina(this, routine); }

		// A method that returns an IEnumerator runs as a coroutine; a void one, or one returning null, is just called.
		public void StartCoroutine(string methodName) { Motor.Llamar(this, methodName, null); }

		public void StopAllCoroutines() { Motor.corrutinas.RemoveAll(c => c.dueno == this); }

		public void Invoke(string methodName, float time) {
			Motor.invocaciones.Add(Tuple.Create(this, methodName, Time.time + time));
		}

		public static void print(object message) { Console.Error.WriteLine(message); }
	}

	public class Transform : Component {

		Vector3 posicionLocal;
		Vector3 escala = Vector3.one;
		Transform padre;
		internal readonly List<Transform> hijos = new List<Transform>();

		public Quaternion rotation { get; set; }
		public Vector3 localPosition { get { return posicionLocal; } set { posicionLocal = value; } }
		public Vector3 localScale { get { return escala; } set { escala = value; } }

		public Vector3 lossyScale {
			get { return padre == null ? escala : Vector3.Scale(padre.lossyScale, escala); }
		}

		public Vector3 position {
			// World position here uses only the parents' positions and scales and ignores
			// rotation. Unity also rotates the local position by the parent's rotation.
			get { return padre == null ? posicionLocal : padre.position + Vector3.Scale(padre.lossyScale, posicionLocal); }
			set {
				if(padre == null) { posicionLocal = value; return; }
				Vector3 s = padre.lossyScale, d = value - padre.position;
				posicionLocal = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}

		// Setting the parent keeps the world position, as in Unity.
		public Transform parent {
			get { return padre; }
			set {
				Vector3 p = position;
				if(padre != null) padre.hijos.Remove(this); else Motor.raices.Remove(gameObject);
				padre = value;
				if(padre != null) padre.hijos.Add(this); else if(gameObject.enEscena) Motor.raices.Add(gameObject);
				position = p;
			}
		}

		public Transform FindChild(string name) {
			return hijos.FirstOrDefault(h => h.name == name);
		}
	}
}

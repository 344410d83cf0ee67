// Stand-in for Unity's player loop: scenes and prefabs registered by name, Awake/OnEnable/Start/Update,
// coroutines, Invoke, animation clocks, SendMessage by reflection, Instantiate and Destroy. A host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine {

	public static class Motor {

		internal class Rutina {
			public MonoBehaviour dueno;
			public IEnumerator pasos;
			public object espera;
			public int cuadro;
			public float desde;
			public bool alFinal;
		}

		internal static readonly List<GameObject> raices = new List<GameObject>();
		internal static readonly List<GameObject> destruir = new List<GameObject>();
		internal static readonly List<Rutina> corrutinas = new List<Rutina>();
		internal static readonly List<Tuple<MonoBehaviour, string, float>> invocaciones = new List<Tuple<MonoBehaviour, string, float>>();
		internal static readonly List<WWW> descargas = new List<WWW>();
		internal static readonly Dictionary<string, object> preferencias = new Dictionary<string, object>();
		static readonly Dictionary<string, Action> escenas = new Dictionary<string, Action>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> metodos = new Dictionary<Tuple<Type, string>, MethodInfo>();

		internal static bool cargando;
		internal static int cuadro;
		internal static Touch[] toques = new Touch[0];
		internal static KeyCode[] teclas = new KeyCode[0], teclasAntes = new KeyCode[0];
		static string escenaPendiente;

		public static bool salir;
		public static event Action<string> EscenaCargada;

		// A new run: empty scene, no prefabs, PlayerPrefs and the clock cleared.
		public static void Reiniciar() {
			raices.Clear(); destruir.Clear(); corrutinas.Clear(); invocaciones.Clear();
			escenas.Clear(); prefabs.Clear(); preferencias.Clear();
			cuadro = 0; salir = false; escenaPendiente = null; EscenaCargada = null;
		}

		public static void RegistrarEscena(string nombre, Action construir) { escenas[nombre] = construir; }

		// Takes the object out of the scene; Resources.Load finds it under its name.
		public static void RegistrarPrefab(GameObject g) {
			raices.Remove(g);
			g.enEscena = false;
			prefabs[g.name] = g;
		}

		internal static Object Prefab(string nombre) {
			GameObject g;
			return prefabs.TryGetValue(nombre, out g) ? g : null;
		}

		internal static void PedirEscena(string nombre) { escenaPendiente = nombre; }

		// Builds the scene with no callbacks, then runs every Awake and OnEnable before any Start.
		public static void CargarEscena(string nombre) {
			// Every object of the old scene is marked destroyed, so nothing carries over to the
			// next scene, as it could in Unity.
			foreach(GameObject r in raices.ToArray()) Marcar(r);
			raices.Clear(); corrutinas.Clear(); invocaciones.Clear();
			cargando = true;
			escenas[nombre]();
			cargando = false;
			foreach(GameObject r in raices.ToArray()) Activar(r);
			if(EscenaCargada != null) EscenaCargada(nombre);
		}

		public static IEnumerable<GameObject> Activos() {
			foreach(GameObject r in raices.ToArray()) {
				foreach(GameObject g in Recorrer(r)) yield return g;
			}
		}

		static IEnumerable<GameObject> Recorrer(GameObject g) {
			if(!g.activo || g.destruido) yield break;
			yield return g;
			foreach(Transform h in g.transform.hijos.ToArray()) {
				foreach(GameObject x in Recorrer(h.gameObject)) yield return x;
			}
		}

		// One frame: Starts, Updates, Invokes, coroutines, animations, end-of-frame coroutines, destroys, scene load.
		public static void Cuadro(Touch[] toquesDelCuadro, params KeyCode[] teclasDelCuadro) {
			cuadro++;
			toques = toquesDelCuadro;
			teclasAntes = teclas;
			teclas = teclasDelCuadro;
			List<MonoBehaviour> scripts = Activos().SelectMany(g => g.componentes.OfType<MonoBehaviour>()).ToList();
			foreach(MonoBehaviour m in scripts) {
				if(!m.iniciado && Vivo(m)) { m.iniciado = true; Llamar(m, "Start", null); }
			}
			foreach(MonoBehaviour m in scripts) {
				if(m.iniciado && Vivo(m)) Llamar(m, "Update", null);
			}
			foreach(Tuple<MonoBehaviour, string, float> i in invocaciones.Where(i => i.Item3 <= Time.time).ToList()) {
				invocaciones.Remove(i);
				if(i.Item1) Llamar(i.Item1, i.Item2, null);
			}
			Reanudar(false);
			foreach(Animation a in Activos().SelectMany(g => g.componentes.OfType<Animation>()).ToList()) a.Avanzar(Time.deltaTime);
			Reanudar(true);
			foreach(GameObject g in destruir.ToArray()) Eliminar(g);
			destruir.Clear();
			corrutinas.RemoveAll(c => c.dueno.Muerto);
			if(escenaPendiente != null) {
				string n = escenaPendiente;
				escenaPendiente = null;
				CargarEscena(n);
			}
			// While a download is under way, game time keeps pace with real time.
			descargas.RemoveAll(d => d.isDone);
			if(descargas.Count > 0) Thread.Sleep((int) (Time.deltaTime * 1000));
		}

		static bool Vivo(MonoBehaviour m) { return !m.Muerto && m.gameObject.activeInHierarchy; }

		internal static void Activar(GameObject g) {
			if(!g.activeInHierarchy) return;
			foreach(Component c in g.componentes.ToArray()) Despertar(c);
			foreach(Transform h in g.transform.hijos.ToArray()) Activar(h.gameObject);
		}

		internal static void Despertar(Component c) {
			if(!c.gameObject.activeInHierarchy) return;
			MonoBehaviour m = c as MonoBehaviour;
			if(m != null) {
				if(!m.despierto) { m.despierto = true; Llamar(m, "Awake", null); }
				Llamar(m, "OnEnable", null);
			}
			Animation a = c as Animation;
			if(a != null && a.playAutomatically) a.Play();
		}

		// Coroutines stop when their object leaves the hierarchy's active part.
		internal static void Desactivar(GameObject g) {
			// Unity would also call OnDisable on the scripts that leave the active part. This stub
			// calls no OnDisable and only drops their coroutines.
			corrutinas.RemoveAll(c => !c.dueno.gameObject.activeInHierarchy);
		}

		/// <summary>
		/// The object is only unlinked and marked here, with no OnDisable or OnDestroy call, both
		/// of which Unity makes on a destroyed object.
		/// </summary>
		static void Eliminar(GameObject g) {
			if(g.destruido) return;
			if(g.transform.parent != null) g.transform.parent.hijos.Remove(g.transform); else raices.Remove(g);
			Marcar(g);
		}

		static void Marcar(GameObject g) {
			g.destruido = true;
			foreach(Transform h in g.transform.hijos) Marcar(h.gameObject);
		}

		internal static void Llamar(Component c, string nombre, object arg) {
			MonoBehaviour m = c as MonoBehaviour;
			MethodInfo metodo = m == null ? null : Metodo(c.GetType(), nombre);
			if(metodo == null) return;
			object r;
			try {
				r = metodo.Invoke(c, metodo.GetParameters().Length == 0 ? null : new[] { arg });
			} catch(Exception e) {
				Fallo(c, nombre, e is TargetInvocationException ? e.InnerException : e);
				return;
			}
			IEnumerator rutina = r as IEnumerator;
			if(rutina != null) Corrutina(m, rutina);
		}

		static MethodInfo Metodo(Type t, string nombre) {
			Tuple<Type, string> k = Tuple.Create(t, nombre);
			MethodInfo m;
			if(!metodos.TryGetValue(k, out m)) {
				for(Type x = t; m == null && x != typeof(MonoBehaviour); x = x.BaseType) {
					m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(i => i.Name == nombre && i.GetParameters().Length <= 1)
						.OrderByDescending(i => i.GetParameters().Length).FirstOrDefault();
				}
				metodos[k] = m;
			}
			return m;
		}

		static void Fallo(Component c, string donde, Exception e) {
			Console.Error.WriteLine("Exception in " + c.GetType().Name + "." + donde + ": " + e);
		}

		// The coroutine runs at once up to its first yield.
		internal static void Corrutina(MonoBehaviour m, IEnumerator pasos) {
			Rutina r = new Rutina { dueno = m, pasos = pasos };
			if(Paso(r, false)) corrutinas.Add(r);
		}

		static bool Paso(Rutina r, bool alFinal) {
			try {
				if(!r.pasos.MoveNext()) return false;
			} catch(Exception e) {
				Fallo(r.dueno, "coroutine", e);
				return false;
			}
			r.espera = r.pasos.Current;
			r.cuadro = cuadro;
			r.desde = Time.time;
			r.alFinal = alFinal;
			return true;
		}

		static void Reanudar(bool finDeCuadro) {
			foreach(Rutina r in corrutinas.ToArray()) {
				if(!corrutinas.Contains(r)) continue;
				if(!Vivo(r.dueno)) { corrutinas.Remove(r); continue; }
				if(Lista(r, finDeCuadro) && !Paso(r, finDeCuadro)) corrutinas.Remove(r);
			}
		}

		static bool Lista(Rutina r, bool finDeCuadro) {
			if(r.espera is WaitForEndOfFrame) return finDeCuadro && !(r.alFinal && r.cuadro == cuadro);
			if(finDeCuadro) return false;
			WaitForSeconds s = r.espera as WaitForSeconds;
			if(s != null) return Time.time >= r.desde + s.segundos - 1e-4f;
			WWW w = r.espera as WWW;
			if(w != null) return w.isDone;
			return cuadro > r.cuadro;
		}

		// Copies the object with its children and components; references inside the copy point at the copy.
		internal static GameObject Instanciar(GameObject original, Vector3? posicion) {
			Dictionary<object, object> mapa = new Dictionary<object, object>();
			GameObject copia = Clonar(original, null, mapa);
			foreach(Component c in mapa.Values.OfType<Component>().ToList()) Reapuntar(c, mapa);
			if(posicion.HasValue) copia.transform.position = posicion.Value;
			if(!cargando) Activar(copia);
			return copia;
		}

		static GameObject Clonar(GameObject o, Transform padre, Dictionary<object, object> mapa) {
			// The copy keeps the original's name unchanged, whereas Unity appends "(Clone)" to the
			// name of an instantiated object.
			GameObject c = new GameObject(o.name, padre == null) { tag = o.tag, activo = o.activo };
			mapa[o] = c;
			mapa[o.transform] = c.transform;
			if(padre != null) c.transform.parent = padre;
			c.transform.localPosition = o.transform.localPosition;
			c.transform.localScale = o.transform.localScale;
			c.transform.rotation = o.transform.rotation;
			foreach(Component k in o.componentes.Skip(1)) {
				Component n = k.Copiar();
				n.gameObject = c;
				c.componentes.Add(n);
				mapa[k] = n;
			}
			foreach(Transform h in o.transform.hijos) Clonar(h.gameObject, c.transform, mapa);
			return c;
		}

		static void Reapuntar(Component c, Dictionary<object, object> mapa) {
			for(Type t = c.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(c), w;
					Array a = v as Array;
					if(a != null) {
						a = (Array) a.Clone();
						for(int i = 0; i < a.Length; i++) {
							object e = a.GetValue(i);
							if(e != null && mapa.TryGetValue(e, out w)) a.SetValue(w, i);
						}
						f.SetValue(c, a);
					} else if(v != null && mapa.TryGetValue(v, out w)) {
						f.SetValue(c, w);
					}
				}
			}
		}
	}
}

// Stand-in for the Unity engine's objects and components: GameObject, Transform, MonoBehaviour,
// renderers, colliders, lights, audio sources and the blank assets (materials, textures, clips,
// text assets) that the host makes. Only the members that the game's scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }
	public enum LightShadows { None, Soft }

	public class Object
	{
		private string objectName = string.Empty;
		public virtual string name { get => objectName; set => objectName = value; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be copied here, and any other Object throws an
			// InvalidCastException, whereas Unity also instantiates components.
			GameObject copy = ((GameObject)original).Copy(null);
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Awaken(copy);
			return copy;
		}

		/// <summary>
		/// A component passed here throws an InvalidCastException, unlike Unity, which then removes
		/// just that component.
		/// </summary>
		public static void Destroy(Object obj) => Engine.Destroy((GameObject)obj);

		internal Object Clone() => (Object)MemberwiseClone();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed;
		private bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			Engine.Register(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			active = value;
			if (value) Engine.Awaken(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			Component component = Attach((Component)Activator.CreateInstance(type));
			Engine.Awaken(this);
			return component;
		}

		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			if (activeInHierarchy) found.AddRange(components.FindAll(type.IsInstanceOfType));
			foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren(type));
			return found.ToArray();
		}

		private Component Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		// A copy with its components (their fields copied) and its children, as Instantiate makes.
		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name) { active = active };
			copy.components.Clear();
			foreach (Component component in components)
			{
				Component clone = (Component)component.Clone();
				clone.Reset();
				copy.Attach(clone);
			}
			copy.transform.parent = parent;
			foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		internal virtual void Reset() { }
	}

	public class Transform : Component
	{
		/// <summary>
		/// Position and rotation are plain fields with no parent space, so moving or turning a
		/// parent leaves its children where they are, unlike Unity's world-space properties.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 eulerAngles => rotation.eulerAngles;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
		internal override void Reset() { children = new List<Transform>(); parentTransform = null; }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
		public static void print(object message) => Debug.Log(message);
		internal override void Reset() { awoken = false; started = false; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;

		// The first use gives this renderer its own copy, so that one tile's colour changes alone.
		public Material material
		{
			get
			{
				if (sharedMaterial != null && sharedMaterial.owner != this)
				{
					// The copy keeps the source's name, while Unity adds " (Instance)" to the name
					// of a material it instantiates this way.
					sharedMaterial = new Material(sharedMaterial);
					sharedMaterial.owner = this;
				}
				return sharedMaterial;
			}
			set => sharedMaterial = value;
		}

		public Material[] materials => new Material[] { material };
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;

		public void Play() => Engine.Print($"Sound: {clip?.name} (volume {volume:0.##})");
	}

	public class Light : Behaviour
	{
		public LightShadows shadows;
		public float intensity = 1f;
	}

	// The legacy particle emitter: the host shows whether it emits.
	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class GUIText : Behaviour { }

	public class Material : Object
	{
		internal Renderer owner;
		public Color color = Color.white;

		public Material() { }

		/// <summary>
		/// Only the name and colour are copied, whereas Unity's copy constructor also takes the
		/// shader and every other property.
		/// </summary>
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class RenderTexture : Texture { }
	public class AudioClip : Object { }

	public class TextAsset : Object
	{
		public byte[] bytes = new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
	}
}

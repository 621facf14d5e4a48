// Stand-in for the Unity engine's camera, rendering data, particles, animator and audio, written
// for this project's scripts. Nothing is drawn or heard: renderers hold their data, the camera does
// its orthographic math, a particle system is alive for its start lifetime after Play, and an
// animator holds its parameters and runs the clip events its host registered for it.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.AllObjects())
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformPoint(position);
			return new Vector3(local.x / (2 * orthographicSize * aspect) + 0.5f, local.y / (2 * orthographicSize) + 0.5f, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 v = ScreenToViewportPoint(position);
			return transform.TransformPoint(new Vector3((v.x - 0.5f) * 2 * orthographicSize * aspect, (v.y - 0.5f) * 2 * orthographicSize, position.z));
		}
	}

	public class Sprite : Object
	{
		/// <summary>Size in world units at scale 1 (placeholder art is a unit square).</summary>
		public Vector2 size = Vector2.one;
	}

	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; name = shader.name; }
		public Material(Material source) { shader = source.shader; name = source.name; properties = new Dictionary<string, object>(source.properties); }

		public void SetColor(string property, Color value) { properties[property] = value; }
		public Color GetColor(string property) { return properties.TryGetValue(property, out object v) ? (Color)v : Color.white; }
		public void SetFloat(string property, float value) { properties[property] = value; }
		public void SetTextureScale(string property, Vector2 scale) { properties[property + "_Scale"] = scale; }
	}

	public class Renderer : Component
	{
		private static Material defaultMaterial;
		private Material shared;
		[NonSerialized] private bool instanced;

		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;

		public Material sharedMaterial
		{
			get { return shared ?? (shared = defaultMaterial ?? (defaultMaterial = new Material(Shader.Find("Sprites/Default")))); }
			set { shared = value; instanced = false; }
		}

		// The first read makes this renderer's own copy, as the engine does.
		public Material material
		{
			get
			{
				if (!instanced) { shared = new Material(sharedMaterial); instanced = true; }
				return shared;
			}
			set { shared = value; instanced = true; }
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		public Bounds bounds
		{
			get
			{
				Vector2 size = sprite != null ? sprite.size : Vector2.zero;
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
			}
		}
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class LineRenderer : Renderer
	{
		private Vector3[] positions = new Vector3[0];

		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
		public void SetColors(Color start, Color end) { }
		public void SetWidth(float start, float end) { }
	}

	public sealed class TrailRenderer : Renderer
	{
		public float time = 5f;
		public float startWidth = 1f;
		public float endWidth = 1f;
	}

	// Alive from Play until its start lifetime has passed.
	public sealed class ParticleSystem : Component
	{
		public float startLifetime = 1f;
		private float playedAt = float.NegativeInfinity;

		public void Play() { playedAt = Time.time; }
		public bool IsAlive() { return Time.time - playedAt < startLifetime; }
	}

	public struct AnimatorStateInfo { }

	public class StateMachineBehaviour
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	/// <summary>Holds its parameters. The clips are not in the repository: the host registers, per
	/// trigger or state name, what the clip does (a message sent to this object or a change made to
	/// it after the clip's length, or a state machine behaviour entered), through On and OnEnter.
	/// Clones share their prefab's clips, as they share its controller.</summary>
	public sealed class Animator : Behaviour
	{
		[NonSerialized] private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		private readonly Dictionary<string, List<Action<Animator>>> clips = new Dictionary<string, List<Action<Animator>>>();

		/// <summary>Stand-in hook: when <paramref name="triggerOrState"/> fires, the clip sends
		/// <paramref name="message"/> to this object after <paramref name="delay"/> seconds of
		/// unscaled time.</summary>
		public void On(string triggerOrState, string message, float delay = 0)
		{
			On(triggerOrState, delay, a => a.SendMessage(message, null, SendMessageOptions.DontRequireReceiver));
		}

		/// <summary>Stand-in hook: when <paramref name="triggerOrState"/> fires, the clip does
		/// <paramref name="clip"/> to this animator after <paramref name="delay"/> seconds of
		/// unscaled time (such as fading a text out), if it is still active.</summary>
		public void On(string triggerOrState, float delay, Action<Animator> clip)
		{
			Add(triggerOrState, a => Engine.After(delay, () =>
			{
				if (!a.destroyed && a.gameObject.activeInHierarchy) clip(a);
			}));
		}

		/// <summary>Stand-in hook: when <paramref name="triggerOrState"/> fires, the state machine
		/// enters a state that holds <paramref name="behaviour"/>.</summary>
		public void OnEnter(string triggerOrState, StateMachineBehaviour behaviour)
		{
			Add(triggerOrState, a => behaviour.OnStateEnter(a, new AnimatorStateInfo(), 0));
		}

		private void Add(string key, Action<Animator> clip)
		{
			if (!clips.TryGetValue(key, out List<Action<Animator>> list)) clips[key] = list = new List<Action<Animator>>();
			list.Add(clip);
		}

		private void Fire(string key)
		{
			if (!enabled || !gameObject.activeInHierarchy || !clips.TryGetValue(key, out List<Action<Animator>> list)) return;
			foreach (Action<Animator> clip in list.ToArray())
			{
				try { clip(this); } catch (Exception e) { Engine.Report(e); }
			}
		}

		public void SetTrigger(string name) { parameters[name] = true; Fire(name); }
		public void ResetTrigger(string name) { parameters[name] = false; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void Play(string stateName) { Fire(stateName); }
	}

	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
		public void Stop() { isPlaying = false; }
	}
}

namespace UnityEngine.Audio
{
	public sealed class AudioMixer : Object
	{
		private readonly Dictionary<string, float> values = new Dictionary<string, float>();

		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
	}
}

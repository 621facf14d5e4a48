/*
 * Creates the objects a scene or prefab file would otherwise hold. Ui turns a slash path into a
 * chain of RectTransform objects, reusing the links that exist and making the missing ones, so
 * separate calls can build under the same parents. Text, Image and Button each take a Ui node and
 * add one component to it, with sprites named after the path. Prefab runs a build callback inside
 * the engine's build step and then marks the result as a prefab.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
	/// <summary>Builds objects as a scene or prefab file would, with blank placeholder art.</summary>
	public static class Make
	{
		public static GameObject Obj(string name, Transform parent = null, Vector3? localPosition = null)
		{
			GameObject go = new GameObject(name);
			// SetParent with false keeps the local values, so the position set next is relative to
			// the parent.
			if (parent != null) go.transform.SetParent(parent, false);
			if (localPosition.HasValue) go.transform.localPosition = localPosition.Value;
			return go;
		}

		public static T Obj<T>(string name, Transform parent = null) where T : Component
		{
			return Obj(name, parent).AddComponent<T>();
		}

		/// <summary>A UI object under <paramref name="parent"/>; a path makes the missing links too.</summary>
		public static GameObject Ui(string path, Transform parent)
		{
			Transform t = parent;
			foreach (string part in path.Split('/'))
			{
				// Find matches direct children by name. With a null parent, the first segment
				// always becomes a new root.
				Transform next = t == null ? null : t.Find(part);
				if (next == null)
				{
					// Each new link gets a RectTransform as it is created.
					GameObject go = new GameObject(part, typeof(RectTransform));
					if (t != null) go.transform.SetParent(t, false);
					next = go.transform;
				}
				t = next;
			}
			return t.gameObject;
		}

		public static Text Text(string path, Transform parent, string text = "")
		{
			Text t = Ui(path, parent).AddComponent<Text>();
			t.text = text;
			return t;
		}

		public static Image Image(string path, Transform parent)
		{
			Image image = Ui(path, parent).AddComponent<Image>();
			// The sprite is named after the full path.
			image.sprite = Sprite(path);
			return image;
		}

		/// <summary>A button wired to <paramref name="onClick"/>, as in the editor.</summary>
		public static Button Button(string path, Transform parent, UnityAction onClick)
		{
			GameObject go = Ui(path, parent);
			// An Image is added only if the node has none, so a path already made as an Image is
			// reused.
			if (go.GetComponent<Image>() == null) go.AddComponent<Image>().sprite = Sprite(path);
			Button button = go.AddComponent<Button>();
			// A null action adds no listener, leaving the caller to add one later.
			if (onClick != null) button.onClick.AddListener(onClick);
			return button;
		}

		/// <summary>Blank placeholder art.</summary>
		public static Sprite Sprite(string name)
		{
			return new Sprite { name = name };
		}

		/// <summary>
		/// The sprite takes the object's name. Sorting layer and order are set from the arguments.
		/// </summary>
		public static SpriteRenderer SpriteRenderer(GameObject go, string sortingLayer = "Default", int order = 0)
		{
			SpriteRenderer r = go.AddComponent<SpriteRenderer>();
			r.sprite = Sprite(go.name);
			r.sortingLayerName = sortingLayer;
			r.sortingOrder = order;
			return r;
		}

		public static ParticleSystem Particles(GameObject go, float lifetime)
		{
			ParticleSystem p = go.AddComponent<ParticleSystem>();
			p.startLifetime = lifetime;
			return p;
		}

		/// <summary>A body with a circle collider.</summary>
		public static Rigidbody2D Body(GameObject go, float radius, float gravityScale = 1f, bool trigger = false)
		{
			Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
			rb.gravityScale = gravityScale;
			CircleCollider2D c = go.AddComponent<CircleCollider2D>();
			c.radius = radius;
			c.isTrigger = trigger;
			return rb;
		}

		public static Camera Camera(float orthographicSize, Vector3 position)
		{
			GameObject go = Obj("Main Camera", null, position);
			// This tag is what Camera.main looks up, and Play relies on Camera.main.
			go.tag = "MainCamera";
			Camera camera = go.AddComponent<Camera>();
			camera.orthographicSize = orthographicSize;
			return camera;
		}

		/// <summary>The scene's canvas, "/Canvas", sized to the screen, with the event system.</summary>
		public static Transform Canvas()
		{
			GameObject go = Ui("Canvas", null);
			go.AddComponent<Canvas>();
			((RectTransform)go.transform).sizeDelta = new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height);
			// An EventSystem is made only if none exists, so there is at most one.
			if (UnityEngine.EventSystems.EventSystem.current == null)
				Obj<UnityEngine.EventSystems.EventSystem>("EventSystem");
			return go.transform;
		}

		/// <summary>Makes a prefab: built by <paramref name="build"/>, then kept out of the scene.</summary>
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			// go is assigned inside the callback, so the return value is whatever the callback set
			// by the time Build returns.
			GameObject go = null;
			StandIn.Engine.Build(() =>
			{
				go = new GameObject(name);
				build(go);
				StandIn.Engine.MakePrefab(go);
			});
			return go;
		}
	}
}

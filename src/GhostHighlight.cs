using UnityEngine;

/// <summary>
/// On the acrobatic ghost: each time the ghost is spawned its sprites fade out over FADE_TIME
/// seconds, and then it goes back to its pool.
/// </summary>
public class GhostHighlight : MonoBehaviour {

	private static float FADE_TIME = 1f;

	private SpriteRenderer[] sprites;
	private Color[] colors;
	private float spawnTime;

	void Awake() {
		sprites = GetComponentsInChildren<SpriteRenderer>(true);
		colors = new Color[sprites.Length];
		for (int i = 0; i < sprites.Length; i++) {
			colors[i] = sprites[i].color;
		}
	}

	void OnEnable() {
		spawnTime = Time.time;
		Fade(1f);
	}

	void Update() {
		float shown = 1f - (Time.time - spawnTime) / FADE_TIME;
		if (shown <= 0f) {
			PoolManager.Instance.DespawnObject(gameObject);
		} else {
			Fade(shown);
		}
	}

	private void Fade(float shown) {
		for (int i = 0; i < sprites.Length; i++) {
			Color color = colors[i];
			color.a *= shown;
			sprites[i].color = color;
		}
	}
}

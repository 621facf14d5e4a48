using UnityEngine;
using UnityEngine.EventSystems;

public static class Util {

	public static bool IsEmpty(string s) {
		return string.IsNullOrEmpty(s);
	}

	/// <summary>
	/// Snaps x and y to the camera's grid of one screen pixel in world units
	/// (2 * orthographicSize / Screen.height), so sprites do not shimmer while the camera moves.
	/// </summary>
	public static Vector3 RoundToNearestPixel(Vector3 position, Camera camera) {
		float unitsPerPixel = 2f * camera.orthographicSize / Screen.height;
		position.x = Mathf.Round(position.x / unitsPerPixel) * unitsPerPixel;
		position.y = Mathf.Round(position.y / unitsPerPixel) * unitsPerPixel;
		return position;
	}

	/// <summary>
	/// True when the current press landed on a UI object carrying a component of that type.
	/// </summary>
	public static bool WasJustADamned(System.Type type) {
		EventSystem eventSystem = EventSystem.current;
		if (eventSystem == null || eventSystem.currentSelectedGameObject == null) {
			return false;
		}
		return eventSystem.currentSelectedGameObject.GetComponent(type) != null;
	}

	public static T GetOrAddComponent<T>(this Component component) where T : Component {
		T result = component.GetComponent<T>();
		if (result == null) {
			result = component.gameObject.AddComponent<T>();
		}
		return result;
	}
}

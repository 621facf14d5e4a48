// Stand-in for the UI Extensions polygon graphic (UIPolygon, a UI shape drawn from vertex
// distances): it draws nothing and keeps the outline it would draw.

namespace UnityEngine.UI.Extensions
{
    public class UIPolygon : Graphic
    {
        /// <summary>
        /// One distance per corner, from 0 (the centre) to 1 (the polygon's radius); corners are
        /// spread evenly round the circle, the first one straight up, going clockwise.
        /// </summary>
        public float[] VerticesDistances = { 1, 1, 1, 1, 1 };

        /// <summary>The outline built by the last SetVerticesDirty, in units of the radius.</summary>
        public Vector2[] Vertices { get; private set; }

        /// <summary>Rebuilds the outline from VerticesDistances, as the real graphic rebuilds its mesh.</summary>
        public void SetVerticesDirty()
        {
            int count = VerticesDistances.Length;
            Vector2[] vertices = new Vector2[count];
            for (int i = 0; i < count; i++) {
                float angle = i * 2 * Mathf.PI / count;
                vertices[i] = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle)) * VerticesDistances[i];
            }
            Vertices = vertices;
        }
    }
}

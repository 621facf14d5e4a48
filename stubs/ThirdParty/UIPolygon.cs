// Stand-in for the UI Extensions polygon graphic (UIPolygon, a UI shape drawn from vertex
// distances): it draws nothing.

namespace UnityEngine.UI.Extensions
{
    public class UIPolygon : Graphic
    {
        /// <summary>
        /// One distance per corner, from 0 (the centre) to 1 (the polygon's radius); corners are
        /// spread evenly round the circle, the first one straight up, going clockwise.
        /// </summary>
        public float[] VerticesDistances = { 1, 1, 1, 1, 1 };

        public void SetVerticesDirty() { }
    }
}

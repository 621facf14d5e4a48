// Stand-in for the JellySprite soft-body sprite asset (JellySprite, UnityJellySprite,
// JellySpriteReferencePoint): the body is a centre point and a ring of points round it, each a
// child object with its own Rigidbody2D and CircleCollider2D. The ring does not wobble: the points
// move as one rigid body, the sprite's transform goes where the physics took them on average, and
// the ring is put back round the centre. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class JellySprite : MonoBehaviour
{
    /// <summary>One physics point of the body.</summary>
    public class ReferencePoint
    {
        public readonly GameObject GameObject;
        public readonly Rigidbody2D Body2D;

        internal ReferencePoint(GameObject gameObject)
        {
            GameObject = gameObject;
            Body2D = gameObject.GetComponent<Rigidbody2D>();
        }
    }

    // Sizes in the sprite's own units, so they scale with its transform.
    private const int RING_POINTS = 8;
    private const float RING_RADIUS = 0.5f;
    private const float POINT_RADIUS = 0.2f;

    // Materials shared by every jelly sprite, by shader name, made on first use.
    private static readonly Dictionary<string, Material> materials = new Dictionary<string, Material>();

    public bool m_LockRotation;
    public float m_Drag;
    [SerializeField] private bool grayscaleShown;

    /// <summary>The centre point ([0]) then the ring, counter-clockwise from the right; null until Start.</summary>
    public List<ReferencePoint> ReferencePoints { get; private set; }

    public ReferencePoint CentralPoint { get; private set; }

    /// <summary>Draws the sprite with the grayscale shader instead of the default one.</summary>
    public bool grayscale
    {
        get { return grayscaleShown; }
        set { grayscaleShown = value; ApplyMaterial(); }
    }

    /// <summary>Lets go of the shared materials; the next jelly sprite to need one makes it again.</summary>
    public static void ClearMaterials()
    {
        materials.Clear();
    }

    /// <summary>
    /// Sets the sprite's scale. The points hang under its transform, so their offsets and
    /// colliders scale with it.
    /// </summary>
    public void ScaleBetter(float scale)
    {
        transform.localScale = Vector3.one * scale;
    }

    /// <summary>Pushes the whole body: the force is shared out evenly over its points.</summary>
    public void AddForce(Vector2 force)
    {
        if (ReferencePoints == null) {
            return;
        }
        foreach (ReferencePoint point in ReferencePoints) {
            point.Body2D.AddForce(force / ReferencePoints.Count);
        }
    }

    void Awake()
    {
        // The body is drawn by the renderer on the sprite's own object.
        if (GetComponent<MeshRenderer>() == null) {
            gameObject.AddComponent<MeshRenderer>();
        }
        ApplyMaterial();
    }

    void Start()
    {
        ReferencePoints = new List<ReferencePoint>();
        for (int i = 0; i <= RING_POINTS; i++) {
            GameObject pointObject = new GameObject("ReferencePoint" + i);
            pointObject.transform.SetParent(transform, false);
            pointObject.AddComponent<Rigidbody2D>();
            pointObject.AddComponent<CircleCollider2D>().radius = POINT_RADIUS;
            pointObject.AddComponent<JellySpriteReferencePoint>().ParentJellySprite = gameObject;
            ReferencePoints.Add(new ReferencePoint(pointObject));
        }
        CentralPoint = ReferencePoints[0];
        HoldShape();
    }

    void FixedUpdate()
    {
        HoldShape();
    }

    void LateUpdate()
    {
        HoldShape();
    }

    /// <summary>
    /// The points move as one body: the sprite goes to the mean of where the physics took them (each
    /// less its offset), the ring is put back round the centre, every point takes their mean
    /// velocity, and the sprite's settings, tag and layer pass on to every point (hits on a point
    /// count as hits on the sprite).
    /// </summary>
    private void HoldShape()
    {
        Vector3 centre = Vector3.zero;
        Vector2 velocity = Vector2.zero;
        for (int i = 0; i < ReferencePoints.Count; i++) {
            centre += ReferencePoints[i].GameObject.transform.position - transform.TransformPoint(Offset(i)) + transform.position;
            velocity += ReferencePoints[i].Body2D.velocity;
        }
        centre *= 1f / ReferencePoints.Count;
        velocity = velocity / ReferencePoints.Count;
        transform.position = new Vector3(centre.x, centre.y, transform.position.z);
        for (int i = 0; i < ReferencePoints.Count; i++) {
            ReferencePoint point = ReferencePoints[i];
            point.GameObject.transform.localPosition = Offset(i);
            point.GameObject.tag = tag;
            point.GameObject.layer = gameObject.layer;
            point.Body2D.freezeRotation = m_LockRotation;
            point.Body2D.drag = m_Drag;
            point.Body2D.velocity = velocity;
        }
    }

    private static Vector3 Offset(int pointIndex)
    {
        if (pointIndex == 0) {
            return Vector3.zero;
        }
        float angle = (pointIndex - 1) * 2 * Mathf.PI / RING_POINTS;
        return new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * RING_RADIUS;
    }

    private void ApplyMaterial()
    {
        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
        if (meshRenderer == null) {
            return;
        }
        string shaderName = grayscaleShown ? "Sprites/Grayscale" : "Sprites/Default";
        Material material;
        if (!materials.TryGetValue(shaderName, out material)) {
            material = new Material(Shader.Find(shaderName));
            materials[shaderName] = material;
        }
        meshRenderer.sharedMaterial = material;
    }
}

/// <summary>The jelly sprite drawn from an engine Sprite.</summary>
public class UnityJellySprite : JellySprite
{
}

/// <summary>Marks a jelly sprite's point object and leads back to the sprite.</summary>
public class JellySpriteReferencePoint : MonoBehaviour
{
    public GameObject ParentJellySprite;
}

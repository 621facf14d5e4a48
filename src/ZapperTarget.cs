/*
 * A target that explodes when touched by the player or a body part, or when damaged, and then
 * passes one point of damage to every other active target within half the camera diagonal. Its own
 * Awake and Start replace the base setup without calling it, and Update cycles the tint's hue
 * before handing on to the base update.
 */
using UnityEngine;

public class ZapperTarget : BaseTarget {
    /// <summary>
    /// Each zapper's own overlap buffer, so a sweep started by another zapper caught in this one's
    /// cannot overwrite it; one zap affects at most 100 colliders, any beyond that are ignored.
    /// </summary>
    Collider2D[] affectedColliders = new Collider2D[100];

    private SpriteRenderer spriteRenderer;

    private Color currentColor;
    public LayerMask zapLayerMask;

    protected override void Awake() {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Fills the base class fields itself, since base.Awake is not called.
        body = GetComponent<Rigidbody2D>();
        targetProperties = GetComponent<TargetProperties>();
        initialScale = transform.localScale;
        initialMass = GetComponent<Rigidbody2D>().mass;
    }

    protected override void Start() {
        playerController = PlayerController.Instance;
        playerTransform = GameObject.FindGameObjectWithTag(GameConstants.TAG_PLAYER).transform;

        // Initial tint; Update replaces its hue every frame.
        currentColor = new Color(0.5f, 0, 0, 0);
        spriteRenderer.material.SetColor("_Color", currentColor);
    }

    /// <summary>
    /// References are cleared here so the buffer holds no destroyed colliders.
    /// </summary>
    void OnDestroy() {
        for (int i = 0; i < affectedColliders.Length; i++) {
            affectedColliders[i] = null;
        }
    }

    protected override void Update() {
        HSBColor hsb = HSBColor.FromColor(currentColor);
        // Hue follows Time.time modulo 1, completing one full cycle every second.
        hsb.h = Mathf.Repeat(Time.time, 1);
        currentColor = hsb.ToColor();
        spriteRenderer.material.SetColor("_Color", currentColor);

        base.Update();
    }

    /// <summary>
    /// Despawns itself before the sweep, then damages the others; the sweep can reach other
    /// zappers, which explode and sweep in turn.
    /// </summary>
    protected override void Explode() {
        GameObject go = PoolManager.Instance.SpawnObject("BonusExplosion");
        go.transform.position = transform.position;
        go.GetComponent<ParticleSystem>().Play();

        SoundManager.Instance.PlaySFX(SoundManager.SFX_ZAPPER, 1);
        ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.ZAPPER_EXPLODED, new object[] { targetProperties });

        Despawn();
        CollectEveryTargetOnScreen();
    }

    public override void ApplyDamage(float damage) {
        // A zapper no longer active in the hierarchy ignores damage instead of exploding again.
        if (gameObject.activeInHierarchy) {
            Explode();
        }
    }

    private void OnCollisionEnter2D(Collision2D col) {
        // The tag is read from the object owning the hit collider's attached rigidbody, so a
        // collider on a child counts by its body's tag.
        string tag = col.collider.attachedRigidbody.gameObject.tag;
        if (tag == GameConstants.TAG_PLAYER || tag == GameConstants.TAG_BODY_PART) {
            Explode();
        }
    }

    private void CollectEveryTargetOnScreen() {
        // Radius is half the camera diagonal, e.g. a 20 unit diagonal gives a circle of 10 units
        // around the zapper.
        float diagonal = GameController.Instance.GetGameCameraDiagonal() / 2;
        int foundColliders = Physics2D.OverlapCircleNonAlloc(transform.position, diagonal, affectedColliders, zapLayerMask);
        for (int i = 0; i < foundColliders; i++) {
            Collider2D collider = affectedColliders[i];
            // A target that another zapper's sweep already took in the meantime is gone.
            if (collider != null && collider.gameObject.activeInHierarchy) {
                if (collider.tag == GameConstants.TAG_TARGET) {
                    Component component = collider.GetComponent(typeof(ITarget));
                    // The sweep can find this zapper's own collider; that one is skipped.
                    if (component.gameObject != gameObject) {
                        ITarget target = component as ITarget;
                        target.ApplyDamage(1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Whether touching it hurts is taken from its TargetProperties.
    /// </summary>
    public override bool HurtsPlayer() {
        return targetProperties.hurtsPlayer;
    }
}

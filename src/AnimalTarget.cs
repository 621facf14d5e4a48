/*
 * Penalizes the player when this animal target is shot or rammed in boost mode, and on the first
 * ordinary touch only plays a sound and reports a progress event. Shots and boost hits both go
 * through Collect, which subtracts points, resets the no-collision streak, invalidates the combo
 * and despawns. A comet trigger goes through Explode, which despawns without scoring. Reset clears
 * alreadyTouched, so a reused instance reports its touch again.
 */
using UnityEngine;

public class AnimalTarget : BaseTarget {

    public int collisionSfxId = 0;

    private bool alreadyTouched = false;

    public override void Reset() {

        base.Reset();
        alreadyTouched = false;

    }

    private void Collect() {

        SpawnExplosion();
        
        // The value is negated to make a penalty. When points is 0 it falls back to unlockLevel +
        // 1, so an animal at unlock level 2 with no points costs 3.
        int shotPoints = -(targetProperties.points == 0 ? targetProperties.unlockLevel + 1 : targetProperties.points);
        long score = GameData.Instance.AddToScore(shotPoints);

        SoundManager.Instance.PlaySFX(SoundManager.SFX_NEGATIVE_HIT, 1.0f);
        SoundManager.Instance.PlaySFX(collisionSfxId, 1.0f);

        GameData.Instance.ResetNoCollisionStreak();

        CanvasManager.Instance.ShowScore(score, "NO GOOD!!\n{0}", transform.position);

        ComboManager.Instance.InvalidateCombo();

        Despawn();

    }

    protected override void Explode() {

        SpawnExplosion();
        
        SoundManager.Instance.PlaySFX(collisionSfxId, 1.0f);
        
        Despawn();

    }

    public override void ApplyDamage(float damage) {

        health -= damage;
        Collect();
        SoundManager.Instance.PlaySFX(SoundManager.SFX_TARGET_HIT, 1.0f);

	}

    void OnCollisionEnter2D(Collision2D col) {
        
        // The tag is taken from the GameObject that owns the colliding Rigidbody2D, so a collider
        // on a child of the player body still counts as the player.
        string tag = col.collider.attachedRigidbody.gameObject.tag;

        if (tag == GameConstants.TAG_PLAYER || tag == GameConstants.TAG_BODY_PART) {

            if (PlayerController.Instance.IsInBoostMode()) {

                SoundManager.Instance.PlaySFX(SoundManager.SFX_SMASH_ROCK_1 + Random.Range(0, 3), 1.0f);
                Collect();

            } else {

                // Only the first non-boost touch of a spawn plays the sound and reports
                // ANIMAL_TOUCHED. Later touches do nothing until Reset clears the flag.
                if (!alreadyTouched) {
                    SoundManager.Instance.PlaySFX(collisionSfxId, 1.0f);
                    ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.ANIMAL_TOUCHED, new object[] {targetProperties});
                    alreadyTouched = true;
                }

            }

        }

    }

    private void SpawnExplosion() {
        
        GameObject bonusInstance = PoolManager.Instance.SpawnObject("BonusExplosion");
        bonusInstance.transform.position = transform.position;
        bonusInstance.GetComponent<ParticleSystem>().Play();
        
    }

    public override bool HurtsPlayer() {
        return targetProperties.hurtsPlayer;
    }

}

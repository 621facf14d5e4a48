/*
 * Costs the player points when this hazardous target is shot or rammed in boost mode. Both paths
 * call Collect, which plays the toxic cloud, subtracts points, resets the streak, invalidates the
 * combo and despawns. A comet hit goes through Explode, which plays the cloud and sound without
 * scoring. A touch without boost is ignored.
 */
using UnityEngine;

public class ToxicTarget : BaseTarget {

    private void SpawnExplosion() {

        GameObject bonusInstance = PoolManager.Instance.SpawnObject("ToxicNube");
        bonusInstance.transform.position = transform.position;
        bonusInstance.GetComponent<ParticleSystem>().Play();

    }

    protected override void Explode() {

        SpawnExplosion();

        SoundManager.Instance.PlaySFX(SoundManager.SFX_TOXIC, 1.0f);

        Despawn();

    }

    private void Collect() {
        
        SpawnExplosion();

        SoundManager.Instance.PlaySFX(SoundManager.SFX_TOXIC, 1.0f);

        // The penalty uses the same rule as AnimalTarget: points 4 costs 4, and points 0 at unlock
        // level 1 costs 2.
        int shotPoints = -(targetProperties.points == 0 ? targetProperties.unlockLevel + 1 : targetProperties.points);
        long score = GameData.Instance.AddToScore(shotPoints);

        CanvasManager.Instance.ShowScore(score, "NO GOOD!!\n{0}", transform.position);

        GameData.Instance.ResetNoCollisionStreak();

        ComboManager.Instance.InvalidateCombo();

        Despawn();

    }

    public override void ApplyDamage(float damage) {

        health -= damage;
        SoundManager.Instance.PlaySFX(SoundManager.SFX_TARGET_HIT, 1.0f);
        Collect();

    }

    void OnCollisionEnter2D(Collision2D col) {
        
        string tag = col.collider.attachedRigidbody.gameObject.tag;

        if (tag == GameConstants.TAG_PLAYER || tag == GameConstants.TAG_BODY_PART) {
            
            if (PlayerController.Instance.IsInBoostMode()) {

                SoundManager.Instance.PlaySFX(SoundManager.SFX_SMASH_ROCK_1 + Random.Range(0, 3), 1.0f);
                // A boost ram is reported as trash destroyed with boost, and only then is the
                // penalty applied.
                ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.TRASH_DESTROYED_WITH_BOOST, new object[] {targetProperties} );
                Collect();

        	}

        }

    }

    public override bool HurtsPlayer() {
        return targetProperties.hurtsPlayer;
    }

}

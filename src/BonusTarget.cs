/*
 * Rewards the player when this bonus target is shot or rammed in boost mode. Each path reports its
 * own progress event and then calls Collect, which adds points, shows them, extends the
 * no-collision streak, reports a goodie to the combo system and despawns. A comet hit goes through
 * Explode, which only plays effects and despawns. A touch without boost does nothing here.
 */
using UnityEngine;

public class BonusTarget : BaseTarget {
    
    private void Collect() {

        GameObject bonusInstance = PoolManager.Instance.SpawnObject("BonusExplosion");
        bonusInstance.transform.position = transform.position;
        bonusInstance.GetComponent<ParticleSystem>().Play();

        // When points is 0 the reward falls back to unlockLevel + 1, so a target at unlock level 0
        // with no points gives 1.
        int shotPoints = targetProperties.points == 0 ? targetProperties.unlockLevel + 1 : targetProperties.points;

        long score = GameData.Instance.AddToScore(shotPoints);

        CanvasManager.Instance.ShowScore(score, "+{0}", transform.position);

        GameData.Instance.IncrementNoCollisionStreak();

        ComboManager.Instance.ReportGoodie();

        Despawn();

    }

    protected override void Explode() {

        GameObject bonusInstance = PoolManager.Instance.SpawnObject("BonusExplosion");
        bonusInstance.transform.position = transform.position;
        bonusInstance.GetComponent<ParticleSystem>().Play();

        SoundManager.Instance.PlaySFX(SoundManager.SFX_SMASH_ROCK_1 + Random.Range(0, 3), 1.0f);

        Despawn();

    }

    public override void ApplyDamage(float damage) {

        health -= damage;

        // The event is reported before Collect runs, because Collect ends in Despawn.
        ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.TRASH_DESTROYED_WITH_GUN, new object[] {targetProperties} );

        SoundManager.Instance.PlaySFX(SoundManager.SFX_TARGET_HIT, 1.0f);
        Collect();

    }

    void OnCollisionEnter2D(Collision2D col) {
        
        string tag = col.collider.attachedRigidbody.gameObject.tag;

        if (tag == GameConstants.TAG_PLAYER || tag == GameConstants.TAG_BODY_PART) {
            
            if (PlayerController.Instance.IsInBoostMode()) {

                SoundManager.Instance.PlaySFX(SoundManager.SFX_SMASH_ROCK_1 + Random.Range(0, 3), 1.0f);
                ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.TRASH_DESTROYED_WITH_BOOST, new object[] {targetProperties} );
                Collect();

        	}

        }

    }

    public override bool HurtsPlayer() {
        return targetProperties.hurtsPlayer;
    }
}

/*
 * A pooled pickup that returns itself to the pool once it is more than the removal height above
 * the player, and otherwise pulses its scale each frame. When the player, or any collider whose
 * parent is tagged as body, enters its trigger, it plays a pooled particle effect and credits
 * coinValue to the coins. It also bumps the no-collision streak, reports to the combo and progress
 * systems, and then despawns. A comet touching it only despawns it. ApplyDamage despawns it with a
 * different effect and sound, and HurtsPlayer marks it as harmless.
 */
using UnityEngine;

public class CoinController : MonoBehaviour, ITarget
{
    private Transform playerTransform;
    public int coinValue = 1;

    void Start()
    {
        playerTransform = GameObject.FindGameObjectWithTag(GameConstants.TAG_PLAYER).transform;
    }

    void Update () 
    {
        if (playerTransform != null)
        {
            // A positive difference means the coin sits above the player, so once it is past the
            // removal height it is despawned instead of animated.
            if (gameObject.transform.position.y - playerTransform.position.y > GameController.Instance.GetObjectRemovalHeight())
            {
                PoolManager.Instance.DespawnObject(gameObject);
            }
            else
            {      
                // PingPong at a quarter of game time swings between 0 and 0.25 every two seconds,
                // so the scale breathes between 0.6 and 0.85.
                float scaleFactor = 0.6f + Mathf.PingPong(Time.time * 0.25f, 0.25f);
                transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
            }
        }
    }

    public void Reset()
    {

    }

    public void ApplyDamage(float damage)
    {
        GameObject collectedParticle = PoolManager.Instance.SpawnObject("BonusExplosion");
        collectedParticle.transform.position = transform.position;
        collectedParticle.GetComponent<ParticleSystem>().Play();

        SoundManager.Instance.PlaySFX(SoundManager.SFX_TARGET_HIT);
        PoolManager.Instance.DespawnObject(gameObject);
    }

    public bool HurtsPlayer()
    {
        return false;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(
            col.tag == GameConstants.TAG_PLAYER ||
            (col.gameObject.transform.parent != null && col.gameObject.transform.parent.gameObject.tag == GameConstants.TAG_BODY)
            )
        {
            GameObject collectedParticle = PoolManager.Instance.SpawnObject("CoinCollected");
            collectedParticle.transform.position = transform.position;
            collectedParticle.GetComponent<ParticleSystem>().Play();

            GameData.Instance.AddToCoins(coinValue);
            GameData.Instance.IncrementNoCollisionStreak();

            SoundManager.Instance.PlaySFX(SoundManager.SFX_COIN_PICKUP);
            ComboManager.Instance.ReportGoodie();

            ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.COLLECTED_COIN);

            PoolManager.Instance.DespawnObject(gameObject);
        }
        else if (col.tag == GameConstants.TAG_COMET)
        {
			PoolManager.Instance.DespawnObject(gameObject);
        }
    }

	public void Despawn()
	{

	}
}

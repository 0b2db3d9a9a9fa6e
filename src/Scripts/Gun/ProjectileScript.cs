using UnityEngine;

public class ProjectileScript : MonoBehaviour
{
    [SerializeField] private float Speed = 1f;
    [SerializeField] private int DamageValue = 1;

    public void Initialize()
    {
        // Requires a Rigidbody. The projectile moves along the emitter's forward direction at a
        // fixed speed.
        gameObject.GetComponent<Rigidbody>().velocity = gameObject.transform.forward * Speed;
    }

    public void AlterDamage(int parDamageBonus)
    {
        // Multiplicative: a base of 1 with a bonus of 3 deals 3 damage.
        DamageValue *= parDamageBonus;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Check if sender is not the same as the receiver
        var owner = GameManager.Instance().EnvironmentManager.GetProjectileOwner(this);

        // Check if other has a player class
        PlayerClass player = other.gameObject.GetComponent<PlayerClass>();
        // Hits on non-players, such as walls, still fall through to the removal below.
        if (player != null)
        {
            // Can't kill yourself
            if (player == owner)
                return;

            // Apply damage
            LifeScript lifeScript = other.gameObject.GetComponent<LifeScript>();
            // Passes the projectile as the damage source.
            lifeScript.AlterHealth(this.gameObject, -DamageValue);
        }

        // Unregistered before destruction, so owner lookups and the projectile sync no longer list
        // it.
        GameManager.Instance().EnvironmentManager.UnregisterProjectile(this);
        // Destroy is deferred to the end of the frame. Deactivating first stops further trigger
        // hits this frame.
        gameObject.SetActive(false);
        Destroy(this.gameObject);
    }
}

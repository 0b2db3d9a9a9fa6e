/*
 * Fires projectiles from the Emitter's position and rotation, then blocks further shots until a
 * cooldown coroutine clears the flag. SetOwner must be called before Fire, because each projectile
 * is registered with the EnvironmentManager under that owner. Bonuses can shorten the cooldown by
 * dividing its duration, and can raise a damage bonus that is multiplied into each new
 * projectile's damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public class GunScript : MonoBehaviour
{
    [SerializeField] private float FireCooldownInSecond = 1f;

    [SerializeField] private GameObject Projectile;
    [SerializeField] private GameObject Emitter;

    private bool IsOnCooldown = false;
    /// <summary>
    /// Starts at 1 so that multiplying it into the projectile's damage leaves the base damage
    /// unchanged; one call to AlterDamageBonus(1) makes it 2, which doubles a base damage of 1 to
    /// 2.
    /// </summary>
    private int DamageBonus = 1;
    private Coroutine CooldownCoroutine;

    private PlayerClass Owner;
    public void SetOwner(PlayerClass parPlayer) => Owner = parPlayer;

    /// <summary>
    /// Resets the cooldown flag and the damage bonus only; any change AlterCooldownTime made to
    /// FireCooldownInSecond stays in place.
    /// </summary>
    public void Reinit()
    {
        IsOnCooldown = false;
        DamageBonus = 1;
    }

    public void Fire()
    {
        if (IsOnCooldown)
            return;

        Assert.IsNotNull(Owner);
        var createdObject = Instantiate(Projectile, Emitter.transform.position, Emitter.transform.rotation);
        ProjectileScript createdProjectile = createdObject.GetComponent<ProjectileScript>();
        Assert.IsNotNull(createdProjectile);

        createdProjectile.Initialize();
        createdProjectile.AlterDamage(DamageBonus);
        GameManager.Instance().EnvironmentManager.RegisterProjectile(Owner, createdProjectile);

        // The handle is kept so AlterCooldownTime can stop a running cooldown.
        CooldownCoroutine = StartCoroutine(Cooldown());
    }

    private IEnumerator Cooldown()
    {
        IsOnCooldown = true;
        var waitTime = new WaitForSeconds(FireCooldownInSecond);
        yield return waitTime;
        IsOnCooldown = false;
    }

    public void AlterCooldownTime(float parValue)
    {
        // Divides the duration, so a value of 2 turns 1 second into 0.5 seconds.
        FireCooldownInSecond /= parValue;
        
        // Stopping the running cooldown and clearing the flag makes the gun ready to fire at once,
        // with the new duration applying from the next shot.
        if(CooldownCoroutine != null)
        {
            StopCoroutine(CooldownCoroutine);
            IsOnCooldown = false;
        }
    }


    public void AlterDamageBonus(float parDamageBonus)
    {
        int valueConvertedToInt = Mathf.RoundToInt(parDamageBonus);
        // The value must be a whole number: 2.0 passes this check, while 1.5 rounds to 2 and fails
        // it.
        Assert.IsTrue(valueConvertedToInt == parDamageBonus);

        DamageBonus += valueConvertedToInt;
    }
}

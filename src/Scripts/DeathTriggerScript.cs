/*
 * Any collider entering this trigger that carries a LifeScript is reported dead, with this trigger
 * object passed as the killer.
 */
using UnityEngine;

public class DeathTriggerScript : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        LifeScript lifeScript = other.gameObject.GetComponent<LifeScript>();

        if (lifeScript != null)
            lifeScript.OnDeath(this.gameObject);
    }
}

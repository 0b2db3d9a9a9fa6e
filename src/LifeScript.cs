/*
 * Tracks a player's health from full to zero and reports each change and each death to listeners.
 * The game-wide EventManager is told about deaths as well.
 */
using UnityEngine;
using UnityEngine.Events;

public class LifeScript : MonoBehaviour {
    [SerializeField]
    private int MaxHealth = 10;
    public UnityEvent<int> OnHealthChange = new UnityEvent<int>();
    public UnityEvent<GameObject> OnDeathEvent = new UnityEvent<GameObject>();

    private int CurrentHealth = 0;
    public void Initialize() {
        Reinit();
    }

    public void Reinit() {
        CurrentHealth = MaxHealth;
    }

    public int GetMaxHealth() {
        return MaxHealth;
    }

    public int GetCurrentHealth() {
        return CurrentHealth;
    }

    public void AlterHealth(GameObject parDamager, int parHealth) {
        // Health is capped only at MaxHealth. It can go below zero, and listeners get that value
        // before the death check runs.
        CurrentHealth += parHealth;
        if (CurrentHealth > MaxHealth)
            CurrentHealth = MaxHealth;
        OnHealthChange.Invoke(CurrentHealth);
        if (CurrentHealth <= 0)
            OnDeath(parDamager);
    }

    public void OnDeath(GameObject parKiller) {
        OnDeathEvent.Invoke(parKiller);
        // The killer comes first and the dying object second, so listeners can credit the kill.
        EventManager.Instance().OnDeath.Invoke(parKiller, gameObject);
    }
}

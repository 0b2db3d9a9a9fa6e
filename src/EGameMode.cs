public enum EGameMode {
    DeathMatch = 0,
    Survival = 1,
}

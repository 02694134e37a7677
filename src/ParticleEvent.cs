/// <summary>
/// Lists particle event kinds: none, attack and UI, with fixed values.
/// </summary>
public enum ParticleEvent { None = 0, Attack = 1, UI = 2, }

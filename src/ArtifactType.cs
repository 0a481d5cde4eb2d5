/// <summary>
/// Three kinds, Enemy, Energy and Menu, valued 0, 1 and 2 in declared order.
/// </summary>
public enum ArtifactType { Enemy, Energy, Menu };

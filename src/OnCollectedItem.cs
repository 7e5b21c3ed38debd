/// <summary>
/// Signature for a handler told which collector took which collectable.
/// </summary>
public delegate void OnCollectedItem(Collector collector, Collectable collectable);

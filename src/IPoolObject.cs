/// <summary>
/// Callbacks an object receives when it is spawned from and despawned into a pool.
/// </summary>
public interface IPoolObject
{
	void OnSpawned();
	void OnDespawned();
}

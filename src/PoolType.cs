/// <summary>
/// Index into PoolMaster's prefab array; MultyExplosionEffect is slot 0.
/// </summary>
public enum PoolType
{
	MultyExplosionEffect = 0,
}

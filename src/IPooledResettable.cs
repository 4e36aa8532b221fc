/// <summary>
/// Components that PoolManager resets each time their object is taken from the pool.
/// </summary>
public interface IPooledResettable
{
    void ResetSettings();
}

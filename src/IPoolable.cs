/// <summary>
/// A component that a pool switches off on enter and back on on exit.
/// </summary>
public interface IPoolable
{
    void OnPoolEnter();
    void OnPoolExit();
}

/// <summary>
/// A tile behaviour that the Grid tells when the level is paused or resumed.
/// </summary>
public interface IPausable
{
    void OnPause(bool pause);
}

namespace Alririo.Reactive
{
    /// <summary>
    /// Names a monitor; a repository hands out one shared monitor per kind.
    /// </summary>
    public enum TaskPoolCompletionMonitorKind
    {
        Default,
    }
}

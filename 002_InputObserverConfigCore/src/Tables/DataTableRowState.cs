namespace Input.Observer.Config.Core.Tables;

/// <summary>How a table row is shown.</summary>
public enum DataTableRowState
{
    /// <summary>
    /// Normal is zero.
    /// </summary>
    Normal = 0,
    Warn = 1,
    Disabled = 2,
}

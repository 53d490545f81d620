/*
 * Checks one script body asynchronously and returns a parse result; the call can be cancelled.
 */
namespace Input.Observer.Config.Core.Scripts;

/// <summary>Checks a script body.</summary>
public interface IScriptParseService
{
    Task<ScriptParseResult> ParseAsync(string scriptBody, CancellationToken cancellationToken = default);
}

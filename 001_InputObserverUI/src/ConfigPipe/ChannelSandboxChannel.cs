/*
 * Sends a sandbox run request over ConfigPipe and converts the raw reply into a SandboxRunResult.
 * Compile errors become display strings and the outcome byte becomes a SandboxRunOutcome. The
 * remaining reply fields pass through unchanged. Channel failures and OverflowException both
 * return SandboxRunResult.Unavailable instead of throwing.
 */
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Input.Observer.Config.Core.Sandbox;
using ScriptsCompileError = Input.Observer.Config.Core.Scripts.CompileError;
using Input.Observer.Config.Core.Scripts;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.ConfigPipe;

/// <summary>
/// <see cref="ISandboxChannel"/> backed by the daemon's ConfigPipe SandboxRun
/// endpoint (<see cref="ConfigPipeClient.SandboxRunAsync"/>). Channel failures
/// yield <see cref="SandboxRunResult.Unavailable"/>.
/// </summary>
public sealed class ChannelSandboxChannel : ISandboxChannel
{
    public async Task<SandboxRunResult> RunAsync(SandboxRunRequest request, CancellationToken cancellationToken = default)
    {
        try
        {
            var (outcomeByte, compileErrors, runtimeError, failedStep, truncated, events) =
                await ConfigPipeClient.SandboxRunAsync(request, cancellationToken);

            var errors = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(
                compileErrors,
                (ScriptsCompileError e) => e.Line > 0
                    ? string.Format(CultureInfo.CurrentCulture, Strings.CompileErrorAtLineFormat, e.Line, ChannelScriptParseService.Describe(e))
                    : ChannelScriptParseService.Describe(e)));

            // An outcome byte that the enum does not define maps to Unavailable, so no undefined
            // enum value reaches the result.
            var outcome = Enum.IsDefined(typeof(SandboxRunOutcome), outcomeByte)
                ? (SandboxRunOutcome)outcomeByte : SandboxRunOutcome.Unavailable;
            return new SandboxRunResult(outcome, errors, runtimeError, failedStep, truncated, events);
        }
        catch (Exception ex) when (ConfigPipeClient.IsChannelFailure(ex) || ex is OverflowException)
        { return SandboxRunResult.Unavailable; }
    }
}

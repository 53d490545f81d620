using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace Input.Observer.UI.Controls.Loading;

/// <summary>
/// Tracks busy tokens for parts of the visual tree. Consumers subscribe to
/// <see cref="Changed"/> and call <see cref="IsBusy"/> to recompute their state.
/// </summary>
public static class LoadingIndicator
{
    private sealed class Token : IDisposable
    {
        private bool _disposed;

        public Token(DependencyObject owner) => Owner = owner;
        public DependencyObject Owner { get; }

        public void Dispose()
        {
            // Without this guard a second dispose would raise Changed again.
            if (_disposed)
                return;
            _disposed = true;
            Active.Remove(this);
            Changed?.Invoke();
        }
    }

    /// <summary>
    /// One owner may hold several tokens and stays busy until every one is disposed.
    /// </summary>
    private static readonly List<Token> Active = new();

    internal static event Action? Changed;

    /// <summary>
    /// Marks <paramref name="owner"/> busy until the token is disposed. Redundant
    /// disposes are ignored.
    /// </summary>
    public static IDisposable Begin(DependencyObject owner)
    {
        ArgumentNullException.ThrowIfNull(owner);
        // Active is an unsynchronised list, so tokens may only begin on the owner's dispatcher
        // thread.
        owner.VerifyAccess();
        Token token = new(owner);
        Active.Add(token);
        Changed?.Invoke();
        return token;
    }

    /// <summary>
    /// Marks <paramref name="owner"/> busy until its dispatcher reaches
    /// context-idle priority.
    /// </summary>
    public static void BeginUntilIdle(DependencyObject owner)
    {
        IDisposable token = Begin(owner);
        // ContextIdle priority is below render and input, so the token outlives any work already
        // queued at higher priority.
        owner.Dispatcher.InvokeAsync(token.Dispose, DispatcherPriority.ContextIdle);
    }

    /// <summary>Whether any active token's owner is <paramref name="target"/> or a visual at or beneath <paramref name="target"/>.</summary>
    internal static bool IsBusy(DependencyObject? target)
    {
        if (target is null)
            return false;
        foreach (Token token in Active)
        {
            // Reference equality also covers owners that are not visuals.
            if (ReferenceEquals(token.Owner, target))
                return true;
            // A visual target is busy when it is an ancestor of a visual owner.
            if (target is Visual visual && token.Owner is Visual ownerVisual
                && visual.IsAncestorOf(ownerVisual))
                return true;
        }
        return false;
    }
}

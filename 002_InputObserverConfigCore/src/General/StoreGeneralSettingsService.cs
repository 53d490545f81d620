/*
 * Returns the General section of the store's current Document as an already completed task,
 * without checking the cancellation token; the parameterless constructor uses a FakeConfigStore.
 */
using System.Threading;
using System.Threading.Tasks;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.General;

public class StoreGeneralSettingsService : IGeneralSettingsService
{
    private readonly IConfigStore _store;

    public StoreGeneralSettingsService()
        : this(new FakeConfigStore()) { }

    public StoreGeneralSettingsService(IConfigStore store)
    {
        _store = store;
    }

    public Task<GeneralPageSettings> LoadAsync(
        CancellationToken cancellationToken = default
    ) => Task.FromResult(_store.Document.General);
}

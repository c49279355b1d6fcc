/*
 * Gives each test instance its own Sqlite file in the temp folder and registers the host's
 * services against it. It switches the container to Autofac with the host's configuration and
 * creates the seeded database in the constructor, before any test body runs. The helpers resolve
 * the mediator, the toast list, the current URI and fresh database contexts from that one
 * container. Dispose deletes the file after bUnit's own disposal.
 */
using Autofac.Extensions.DependencyInjection;
using Bunit;
using Bunit.TestDoubles;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using MonedesHost;
using MyApp.Common.Services;
using MyAppExt.Db.Contexts;

namespace MonedesTests;

/// <summary>
/// Builds the container as the host does (its services, PluginModule) over a temporary Sqlite database
/// seeded like the host's.
/// </summary>
public abstract class PluginTestBase : BunitContext
{
    private readonly string _dbPath = Path.Combine(Path.GetTempPath(), $"monedes-{Guid.NewGuid():N}.db");

    protected PluginTestBase()
    {
        // Pooling=False stops closed connections from being kept in a pool holding the file open,
        // which the File.Delete in Dispose needs.
        Services.AddMonedesServices($"Data Source={_dbPath};Pooling=False");
        Services.UseServiceProviderFactory(new AutofacServiceProviderFactory(HostSetup.ConfigureContainer));
        HostSetup.CreateDatabase(Services);
    }

    protected IMediator Mediator => Services.GetRequiredService<IMediator>();
    protected IReadOnlyList<AdsToast> Toasts => Services.GetRequiredService<AdsToastService>().Toasts;
    protected string CurrentUri => Services.GetRequiredService<BunitNavigationManager>().Uri;

    protected ExtendedAppDbContext Db() =>
        Services.GetRequiredService<IDbContextFactory<ExtendedAppDbContext>>().CreateDbContext();

    protected override void Dispose(bool disposing)
    {
        // The base disposal runs first, so the container and its contexts are released before the
        // file is deleted.
        base.Dispose(disposing);
        File.Delete(_dbPath);
    }
}

using Autofac;
using Microsoft.EntityFrameworkCore;
using MyApp.Common.Services;
using MyApp.Domain.Entities;
using MyApp.Monedes.StdFormPlugin;
using MyApp.NavigationPlugin.Abstractions;
using MyAppExt.Db.Contexts;

namespace MonedesHost;

/// <summary>
/// The registrations and the database the host gives the plug-in; the tests build their container with them too.
/// </summary>
public static class HostSetup
{
    /// <summary>
    /// Fixed Id of the seeded euro, kept public so other code can name that record without a query.
    /// </summary>
    public static readonly Guid EurId = Guid.Parse("00000000-0000-0000-0000-000000000001");

    /// <summary>
    /// The toast service is registered once as its concrete type, and the interface resolves to
    /// that same scoped instance, so both names give one object per scope.
    /// </summary>
    public static IServiceCollection AddMonedesServices(this IServiceCollection services, string connectionString) => services
        .AddLocalization()
        .AddLogging()
        .AddDbContextFactory<ExtendedAppDbContext>(options => options.UseSqlite(connectionString))
        .AddScoped<AdsToastService>()
        .AddScoped<IAdsToastService>(sp => sp.GetRequiredService<AdsToastService>());

    public static void ConfigureContainer(ContainerBuilder builder)
    {
        builder.RegisterModule(new PluginModule());
        builder.RegisterType<HtmlFragmentNavigationPlugin>().As<INavigationPlugin>();
    }

    /// <summary>
    /// Creates the database on first start, with a few currencies and exchange rates.
    /// </summary>
    public static void CreateDatabase(IServiceProvider services)
    {
        using var db = services.GetRequiredService<IDbContextFactory<ExtendedAppDbContext>>().CreateDbContext();
        // EnsureCreated returns false when the database already exists, so the seed rows are added
        // only on first creation and are never duplicated.
        if (!db.Database.EnsureCreated()) return;
        // Rates are stored per direction, so EUR to USD and USD to EUR are separate rows.
        db.AddRange(
            new Moneda(EurId, "EUR", "Euro", "€", 2, 4),
            new Moneda(Guid.Parse("00000000-0000-0000-0000-000000000002"), "USD", "Dòlar americà", "$", 2, 4),
            new Moneda(Guid.Parse("00000000-0000-0000-0000-000000000003"), "GBP", "Lliura esterlina", "£", 2, 4),
            new Moneda(Guid.Parse("00000000-0000-0000-0000-000000000004"), "JPY", "Ien", "¥", 0, 2),
            new MonedaCanvi(Guid.NewGuid(), "EUR", "USD", 2, 2, 1.0850m, 1),
            new MonedaCanvi(Guid.NewGuid(), "EUR", "JPY", 2, 0, 162.40m, 1),
            new MonedaCanvi(Guid.NewGuid(), "EUR", "GBP", 2, 2, 0.8550m, 1),
            new MonedaCanvi(Guid.NewGuid(), "USD", "EUR", 2, 2, 0.9210m, 1));
        db.SaveChanges();
    }
}

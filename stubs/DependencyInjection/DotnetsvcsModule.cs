// Stand-in for MyApp.CompositionRoot.DependencyInjection (not served here): the Dotnetsvcs data-access registrations.
using System.Reflection;
using Autofac;
using Dotnetsvcs.DbCtx;
using Dotnetsvcs.DbCtx.Abstractions;
using Dotnetsvcs.Svc.Abstractions;
using Microsoft.EntityFrameworkCore;

namespace MyApp.CompositionRoot.DependencyInjection;

public class DotnetsvcsModule<TDbContext> : Autofac.Module where TDbContext : DbContext
{
    private readonly Assembly _projectionsAssembly;

    // handlersAssembly is accepted for the caller's sake; the handlers are registered by RegisterMediatR.
    public DotnetsvcsModule(Assembly handlersAssembly, Assembly projectionsAssembly) => _projectionsAssembly = projectionsAssembly;

    protected override void Load(ContainerBuilder builder)
    {
        // One factory per scope; Autofac disposes it, and it disposes its contexts, when the scope ends.
        builder.Register(c => new DbCtxWrapperFactory<TDbContext>(c.Resolve<IDbContextFactory<TDbContext>>()))
            .As<IDbCtxWrapperFactory>().InstancePerLifetimeScope();
        builder.RegisterGeneric(typeof(ProjectionFactory<>)).As(typeof(IProjectionFactory<>)).InstancePerDependency();
        builder.RegisterAssemblyTypes(_projectionsAssembly).Where(t => t.Name.EndsWith("Proj"))
            .AsImplementedInterfaces().InstancePerDependency();
    }
}

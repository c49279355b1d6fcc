// Stand-in for MyApp.Facade.UI.Infrastructure.DependencyInjection (not served here): registers *Facade classes in Autofac.
using System.Reflection;
using Autofac;

namespace MyApp.Facade.UI.Infrastructure.DependencyInjection;

public static class ContainerBuilderExtensions
{
    public static ContainerBuilder AddFacade(this ContainerBuilder builder, Assembly facadesAssembly, Assembly handlersAssembly)
    {
        builder.RegisterAssemblyTypes(facadesAssembly).Where(t => t.Name.EndsWith("Facade"))
            .AsImplementedInterfaces().InstancePerDependency();
        return builder;
    }
}

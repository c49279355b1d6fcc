// Stand-in for MediatR.Extensions.Autofac.DependencyInjection (not served here): IMediator and an assembly's request handlers in Autofac.
using System.Reflection;
using Autofac;
using MediatR.Extensions.Autofac.DependencyInjection;

namespace MediatR.Extensions.Autofac.DependencyInjection
{
    public class MediatRConfiguration(Assembly handlersAssembly)
    {
        public Assembly HandlersAssembly { get; } = handlersAssembly;
    }

    public static class ContainerBuilderExtensions
    {
        public static ContainerBuilder RegisterMediatR(this ContainerBuilder builder, MediatRConfiguration configuration)
        {
            builder.Register(c => new Mediator(new ScopeServiceProvider(c.Resolve<ILifetimeScope>()))).As<IMediator>().InstancePerDependency();
            // Autofac's scan includes internal classes.
            builder.RegisterAssemblyTypes(configuration.HandlersAssembly)
                .AsClosedTypesOf(typeof(IRequestHandler<,>)).InstancePerDependency();
            return builder;
        }
    }

    // MediatR resolves handlers through IServiceProvider; this one reads the resolving Autofac scope.
    internal sealed class ScopeServiceProvider(ILifetimeScope scope) : IServiceProvider
    {
        public object? GetService(Type serviceType) => scope.ResolveOptional(serviceType);
    }
}

namespace MediatR.Extensions.Autofac.DependencyInjection.Builder
{
    public class MediatRConfigurationBuilder
    {
        private readonly Assembly _assembly;
        private MediatRConfigurationBuilder(Assembly assembly) => _assembly = assembly;

        public static MediatRConfigurationBuilder Create(Assembly assembly) => new(assembly);
        // No-op: the plug-in's handlers are all closed types, which are always registered.
        public MediatRConfigurationBuilder WithAllOpenGenericHandlerTypesRegistered() => this;
        public MediatRConfiguration Build() => new(_assembly);
    }
}

// Stand-in for AutoMapper.Contrib.Autofac.DependencyInjection (not served here): an assembly's Profiles and IMapper in Autofac.
using System.Reflection;
using Autofac;

namespace AutoMapper.Contrib.Autofac.DependencyInjection;

public static class ContainerBuilderExtensions
{
    // propertiesAutowired is accepted for the caller's sake; the Profiles here need no injection.
    public static ContainerBuilder RegisterAutoMapper(this ContainerBuilder builder, Assembly assembly, bool propertiesAutowired = false)
    {
        builder.Register(_ => new MapperConfiguration(cfg => cfg.AddMaps(assembly)))
            .AsSelf().As<IConfigurationProvider>().SingleInstance();
        builder.Register(c => new Mapper(c.Resolve<IConfigurationProvider>())).As<IMapper>().InstancePerLifetimeScope();
        return builder;
    }
}

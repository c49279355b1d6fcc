/*
 * Autofac module that registers this plugin's services in the container. It registers
 * FluentValidation validators for the Moneda and MonedaCanvi models and requests, and three
 * controllers behind their interfaces. It then adds the facade, AutoMapper, a DotnetsvcsModule
 * bound to ExtendedAppDbContext, and MediatR, each set up from this same assembly. Validators and
 * controllers are registered per dependency, so every resolve creates a fresh instance.
 */
using Autofac;
using AutoMapper.Contrib.Autofac.DependencyInjection;
using MediatR.Extensions.Autofac.DependencyInjection;
using MyApp.Facade.UI.Infrastructure.DependencyInjection;

namespace MyApp.Monedes.StdFormPlugin;

public sealed class PluginModule : Autofac.Module
{
    protected override void Load(Autofac.ContainerBuilder builder)
    {
        // Each validator is exposed only as IValidator<T>, so consumers resolve it by the type it
        // validates, not by the concrete class.
        builder.RegisterType<Validators.Monedes.MonedaModelValidator>()
            .As<FluentValidation.IValidator<Data.Models.MonedaModel>>()
            .InstancePerDependency();

        builder.RegisterType<Validators.Monedes.AltaMonedaReqValidator>()
            .As<FluentValidation.IValidator<Data.Requests.AltaMonedaReq>>()
            .InstancePerDependency();

        builder.RegisterType<Validators.Monedes.ModificarMonedaReqValidator>()
            .As<FluentValidation.IValidator<Data.Requests.ModificarMonedaReq>>()
            .InstancePerDependency();

        builder.RegisterType<Validators.Monedes.EliminarMonedaReqValidator>()
            .As<FluentValidation.IValidator<Data.Requests.EliminarMonedaReq>>()
            .InstancePerDependency();

        builder.RegisterType<Validators.Canvis.MonedaCanviModelValidator>()
            .As<FluentValidation.IValidator<Data.Models.MonedaCanviModel>>()
            .InstancePerDependency();

        builder.RegisterType<Validators.Canvis.ModificarMonedaCanviReqValidator>()
            .As<FluentValidation.IValidator<Data.Requests.ModificarMonedaCanviReq>>()
            .InstancePerDependency();

        // Controllers are reachable only through their interfaces, because the concrete types are
        // not registered as themselves.
        builder.RegisterType<Controllers.MonedaFormController>().As<Controllers.IMonedaFormController>().InstancePerDependency();
        builder.RegisterType<Controllers.MonedaCanviGridController>().As<Controllers.IMonedaCanviGridController>().InstancePerDependency();
        builder.RegisterType<Controllers.MonedaCanviFormController>().As<Controllers.IMonedaCanviFormController>().InstancePerDependency();

        _ = builder.AddFacade(ThisAssembly, ThisAssembly);

        _ = builder.RegisterAutoMapper(ThisAssembly, false);
        // The module receives this assembly for both of its assembly arguments.
        _ = builder.RegisterModule(new CompositionRoot.DependencyInjection.DotnetsvcsModule<MyAppExt.Db.Contexts.ExtendedAppDbContext>(ThisAssembly, ThisAssembly));

        // Builds the MediatR configuration from this assembly, including open generic handler
        // types. It must be built before RegisterMediatR consumes it below.
        var configuration = MediatR.Extensions.Autofac.DependencyInjection.Builder.MediatRConfigurationBuilder
            .Create(ThisAssembly)
            .WithAllOpenGenericHandlerTypesRegistered()
            .Build();
        _ = builder.RegisterMediatR(configuration);
    }
}

using AutoMapper;
using MyApp.Domain.Entities;
using MyApp.Monedes.StdFormPlugin.Data.Models;
using MyApp.Monedes.StdFormPlugin.Data.Requests;

namespace MyApp.Monedes.StdFormPlugin.Extensions.Mappings;

/// <summary>
/// Entity to model for the forms, and model to request for saving.
/// </summary>
public class MonedesMappingProfile : Profile
{
    public MonedesMappingProfile()
    {
        // Un model carregat no és nou ni té canvis
        CreateMap<Moneda, MonedaModel>()
            .ForMember(d => d.IsNew, o => o.Ignore())
            .ForMember(d => d.IsDirty, o => o.Ignore())
            .AfterMap((s, d) => d.SetIsClean());
        CreateMap<MonedaCanvi, MonedaCanviModel>();

        CreateMap<MonedaModel, AltaMonedaReq>();
        CreateMap<MonedaModel, ModificarMonedaReq>();
        CreateMap<MonedaModel, EliminarMonedaReq>();
        CreateMap<MonedaCanviModel, ModificarMonedaCanviReq>();
    }
}

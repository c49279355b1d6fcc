using AutoMapper;
using MediatR;
using MyApp.Common.Wrapper;
using MyApp.Monedes.StdFormPlugin.Data.Models;
using MyApp.Monedes.StdFormPlugin.Data.Requests;
using MyApp.Monedes.StdFormPlugin.Data.Responses;

namespace MyApp.Monedes.StdFormPlugin.Facades;

/// <summary>
/// Exchange-rate form operations over MediatR.
/// </summary>
public class MonedaCanviFormFacade : IMonedaCanviFormFacade
{
    #region Properties

    private IMediator _mediator;
    private IMapper _mapper;

    #endregion
    #region Constructors

    /// <summary>
    /// Both dependencies are required; a null one throws when the facade is constructed.
    /// </summary>
    public MonedaCanviFormFacade(IMediator mediator, IMapper mapper)
    {
        _mediator = mediator ?? throw new ArgumentNullException("Mediator not injected!");
        _mapper = mapper ?? throw new ArgumentNullException("Mapper not injected!");
    }

    #endregion
    #region Methods

    // Null quan no existeix
    public async Task<MonedaCanviModel> InitModificarModelAsync(string codiMonedaOrigen, string codiMonedaDesti) =>
        (await _mediator.Send(new ObtenirMonedaCanviModificarReq
        {
            CodiMonedaOrigen = codiMonedaOrigen,
            CodiMonedaDesti = codiMonedaDesti
        })).Data!;

    /// <summary>
    /// The model is first mapped to the request through MonedesMappingProfile, and the mediator
    /// result is returned unchanged.
    /// </summary>
    public async Task<Result<ModificarMonedaCanviRes>> ModificarModelAsync(MonedaCanviModel model) =>
        await _mediator.Send(_mapper.Map<ModificarMonedaCanviReq>(model));

    #endregion
}

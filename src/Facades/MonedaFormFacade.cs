using AutoMapper;
using MediatR;
using MyApp.Common.Wrapper;
using MyApp.Monedes.StdFormPlugin.Builders;
using MyApp.Monedes.StdFormPlugin.Data.Models;
using MyApp.Monedes.StdFormPlugin.Data.Requests;
using MyApp.Monedes.StdFormPlugin.Data.Responses;

namespace MyApp.Monedes.StdFormPlugin.Facades;

/// <summary>
/// Currency form operations over MediatR; the model is mapped to each request.
/// </summary>
public class MonedaFormFacade : IMonedaFormFacade
{
    #region Properties

    private IMediator _mediator;
    private IMapper _mapper;

    #endregion
    #region Constructors

    public MonedaFormFacade(IMediator mediator, IMapper mapper)
    {
        _mediator = mediator ?? throw new ArgumentNullException("Mediator not injected!");
        _mapper = mapper ?? throw new ArgumentNullException("Mapper not injected!");
    }

    #endregion
    #region Methods

    /// <summary>
    /// Each save maps the model to its own request type through MonedesMappingProfile.
    /// </summary>
    public async Task<Result<AltaMonedaRes>> AltaModelAsync(MonedaModel model) =>
        await _mediator.Send(_mapper.Map<AltaMonedaReq>(model));

    public async Task<Result<ModificarMonedaRes>> ModificarModelAsync(MonedaModel model) =>
        await _mediator.Send(_mapper.Map<ModificarMonedaReq>(model));

    public async Task<Result<EliminarMonedaRes>> EliminarModelAsync(MonedaModel model) =>
        await _mediator.Send(_mapper.Map<EliminarMonedaReq>(model));

    /// <summary>
    /// Built in memory by the director, so a new model needs no request to the mediator.
    /// </summary>
    public Task<MonedaModel> InitAltaModelAsync()
    {
        var builder = new MonedaModelBuilder();
        var director = new MonedaModelDirector { Builder = builder };
        director.BuildMinimal();
        return Task.FromResult(builder.GetModel());
    }

    // Null quan no existeix
    public async Task<MonedaModel> InitModificarModelAsync(Guid id) =>
        (await _mediator.Send(new ObtenirMonedaModificarReq { Id = id })).Data!;

    /// <summary>
    /// Loads the stored currency and turns it into a new record that is marked new and clean and
    /// has an empty Id. An unknown Id returns null.
    /// </summary>
    public async Task<MonedaModel> InitClonarModelAsync(Guid id)
    {
        var model = await InitModificarModelAsync(id);
        if (model != null)
        {
            // Registre nou amb els camps de l'existent
            model.Id = Guid.Empty;
            // SetIsClean must come after this, because setting Id above marked the model dirty.
            model.SetIsNew();
            model.SetIsClean();
        }
        return model!;
    }

    /// <summary>
    /// Sends the same load request as InitModificarModelAsync, so the whole record is fetched just
    /// to test that Data is not null.
    /// </summary>
    public async Task<bool> ValidaRegistreExisteixPerSessioAsync(Guid id) =>
        (await _mediator.Send(new ObtenirMonedaModificarReq { Id = id })).Data != null;

    #endregion
}

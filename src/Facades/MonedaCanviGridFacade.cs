using MediatR;
using MyApp.Monedes.StdFormPlugin.Data.Requests;
using MyApp.Monedes.StdFormPlugin.Data.Responses;

namespace MyApp.Monedes.StdFormPlugin.Facades;

/// <summary>
/// Loads the exchange rates of one currency for the grid.
/// </summary>
public class MonedaCanviGridFacade : IMonedaCanviGridFacade
{
    #region Properties

    private IMediator _mediator;

    #endregion
    #region Constructors

    public MonedaCanviGridFacade(IMediator mediator)
    {
        _mediator = mediator ?? throw new ArgumentNullException("Mediator not injected!");
    }

    #endregion
    #region Methods

    public async Task<IQueryable<ObtenirMonedaCanviTabularRes>> LoadDataSourceAsync(string codiMoneda)
    {
        var result = await _mediator.Send(new ObtenirMonedaCanvisTabularReq { CodiMoneda = codiMoneda });
        // Una consulta fallida mostra la graella buida
        return result.Succeeded && result.Data != null
            ? result.Data
            : Enumerable.Empty<ObtenirMonedaCanviTabularRes>().AsQueryable();
    }

    #endregion
}

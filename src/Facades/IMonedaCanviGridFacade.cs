/*
 * Supplies the exchange-rate grid with a queryable of tabular rows for one currency code.
 */
using MyApp.Common.Wrapper;
using MyApp.Monedes.StdFormPlugin.Data.Requests;
using MyApp.Monedes.StdFormPlugin.Data.Responses;
using System.Linq;
using MyApp.Monedes.StdSharedPlugin.Data.Requests;

namespace MyApp.Monedes.StdFormPlugin.Facades;

public interface IMonedaCanviGridFacade
{
    Task<IQueryable<ObtenirMonedaCanviTabularRes>> LoadDataSourceAsync(string codiMoneda);
}

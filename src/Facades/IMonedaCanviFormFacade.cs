/*
 * Facade for editing an exchange rate; InitModificarModelAsync loads the model by its origin and
 * destination currency codes, the pair that keys a rate.
 */
using MyApp.Monedes.StdFormPlugin.Data.Models;
using MyApp.Monedes.StdFormPlugin.Data.Requests;
using MyApp.Monedes.StdFormPlugin.Data.Responses;
using MyApp.Monedes.StdSharedPlugin.Data.Requests;

namespace MyApp.Monedes.StdFormPlugin.Facades;

public interface IMonedaCanviFormFacade : MyApp.Facade.UI.Abstractions.Infrastructure.IModificarFormFacade<ModificarMonedaCanviRes, MonedaCanviModel>
{
    Task<MonedaCanviModel> InitModificarModelAsync(string codiMonedaOrigen, string codiMonedaDesti);
}

/*
 * Facade for the currency form that joins create, edit and delete over MonedaModel, with start-up
 * methods for a new record, an edit by Guid and a clone by Guid, plus a per-session existence
 * check.
 */
using MyApp.Common.Wrapper;
using MyApp.Monedes.StdFormPlugin.Data.Models;
using MyApp.Monedes.StdFormPlugin.Data.Responses;
using MyApp.Monedes.StdSharedPlugin.Data.Requests;
using MyApp.Facade.UI.Abstractions.Infrastructure;

namespace MyApp.Monedes.StdFormPlugin.Facades;

public interface IMonedaFormFacade : IAltaFormFacade<AltaMonedaRes,MonedaModel>, IModificarFormFacade<ModificarMonedaRes, MonedaModel>, IEliminarFormFacade<EliminarMonedaRes, MonedaModel>
{
    Task<bool> ValidaRegistreExisteixPerSessioAsync(Guid id);
    Task<MonedaModel> InitAltaModelAsync();
    Task<MonedaModel> InitModificarModelAsync(Guid id);
    Task<MonedaModel> InitClonarModelAsync(Guid id);
}

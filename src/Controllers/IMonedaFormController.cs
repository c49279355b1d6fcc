/*
 * Contract for the currency form over MonedaModel, covering save and delete, start-up by action
 * and Guid, a per-session existence check and the toolbar title.
 */
using MyApp.BlazorServer.Abstractions.ViewControllers;
using MyApp.Common.Enums;
using MyApp.Monedes.StdFormPlugin.Data.Models;

namespace MyApp.Monedes.StdFormPlugin.Controllers;

public interface IMonedaFormController : IBaseFormController<MonedaModel, MonedaRootModel>, IEliminarFormController, IGuardarFormController
{
    Task<bool> ValidaRegistreExisteixPerSessioAsync(Guid id);

    Task InitFormAsync(FormAction formAction, Guid id);
    bool GetIsCodiReadOnly();
    string SetejaToolbarTitle();
}

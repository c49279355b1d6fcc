/*
 * Contract for the popup form that edits one exchange rate, a MonedaCanviModel inside a
 * MonedaRootModel, opened with an action, composite keys and a closing callback.
 */
using Microsoft.AspNetCore.Components;
using MyApp.BlazorServer.Abstractions.ViewControllers;
using MyApp.Common.Enums;
using MyApp.Monedes.StdFormPlugin.Data.Models;
using MyApp.Monedes.StdSharedPlugin.Data.Requests;

namespace MyApp.Monedes.StdFormPlugin.Controllers;

public interface IMonedaCanviFormController : IPopupController, IBaseFormController<MonedaCanviModel, MonedaRootModel>, IGuardarFormController
{
    Task InitFormAsync( MonedaRootModel rootModel, FormAction formAction, MonedaCanviPkeysReq pkeys, EventCallback onFormIsClosing);
    /// <summary>
    /// Tells the view whether the code fields may be edited in the current form action.
    /// </summary>
    bool GetIsCodiReadOnly();
}

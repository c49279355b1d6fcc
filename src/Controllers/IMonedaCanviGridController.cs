/*
 * Contract for the grid that lists a currency's exchange rates; it holds the root model and the
 * keys of the selected row.
 */
using MyApp.BlazorServer.Abstractions.ViewControllers;
using MyApp.Monedes.StdFormPlugin.Data.Models;
using MyApp.Monedes.StdSharedPlugin.Data.Requests;

namespace MyApp.Monedes.StdFormPlugin.Controllers;

public interface IMonedaCanviGridController : IBaseGridController, IModificarGridController, IShowPopupFormController
{
    #region Properties
    MonedaRootModel RootModel {  get; set; }
    MonedaCanviPkeysReq MonedaCanviPkeys { get; set; }

    #endregion
}

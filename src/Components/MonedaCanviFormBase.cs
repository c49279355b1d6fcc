using Microsoft.AspNetCore.Components;

using MyApp.Common.Enums;
using MyApp.Monedes.StdFormPlugin.Controllers;
using MyApp.Monedes.StdFormPlugin.Data.Models;
using MyApp.Monedes.StdSharedPlugin.Data.Requests;

namespace MyApp.Monedes.StdFormPlugin.Components;

/// <summary>
/// Base of the exchange-rate popup form; the grid passes every parameter.
/// </summary>
public class MonedaCanviFormBase : ComponentBase, IDisposable
{
    [Inject] public IMonedaCanviFormController Controller { get; set; } = default!;

    [Parameter] public MonedaRootModel RootModel { get; set; } = default!;
    [Parameter] public MonedaCanviPkeysReq MonedaCanviPkeys { get; set; } = default!;
    [Parameter] public FormAction PopupFormAction { get; set; }
    [Parameter] public EventCallback OnFormIsClosing { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Parameters are read only once, here. Later parameter changes from the grid do not reach
        // the controller.
        await Controller.InitFormAsync(RootModel, PopupFormAction, MonedaCanviPkeys, OnFormIsClosing);
    }

    /// <summary>
    /// The controller is disposed only if it implements IDisposable, which the interface does not
    /// require.
    /// </summary>
    public void Dispose() => (Controller as IDisposable)?.Dispose();
}

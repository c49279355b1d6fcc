using Microsoft.AspNetCore.Components;

using MyApp.Monedes.StdFormPlugin.Controllers;
using MyApp.Monedes.StdFormPlugin.Data.Models;

namespace MyApp.Monedes.StdFormPlugin.Components;

/// <summary>
/// Base of the exchange-rate grid; RootModel is the currency whose rates are listed.
/// </summary>
public class MonedaCanviGridBase : ComponentBase, IDisposable
{
    [Inject] public IMonedaCanviGridController Controller { get; set; } = default!;

    [Parameter] public MonedaRootModel RootModel { get; set; } = default!;

    protected override async Task OnInitializedAsync()
    {
        Controller.RootModel = RootModel;
        await Controller.LoadDataSourceAsync();
    }

    public void Dispose() => (Controller as IDisposable)?.Dispose();
}

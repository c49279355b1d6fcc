using Microsoft.AspNetCore.Components;

using MyApp.Common.Enums;
using MyApp.Monedes.StdFormPlugin.Controllers;

namespace MyApp.Monedes.StdFormPlugin.Components;

/// <summary>
/// Base of the currency page form; the host page gives the action and the id.
/// </summary>
public class MonedaFormBase : ComponentBase, IDisposable
{
    [Inject] public IMonedaFormController Controller { get; set; } = default!;

    [Parameter] public FormAction FormAction { get; set; } = FormAction.Add;
    [Parameter] public Guid Id { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // An unknown id is reported by the controller, which leaves the form; nothing is loaded.
        if (FormAction != FormAction.Add && !await Controller.ValidaRegistreExisteixPerSessioAsync(Id))
            return;

        await Controller.InitFormAsync(FormAction, Id);
    }

    public void Dispose() => (Controller as IDisposable)?.Dispose();
}

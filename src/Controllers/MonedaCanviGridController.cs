using DevExpress.Blazor;

using Microsoft.Extensions.Localization;

using MyApp.Common.Enums;
using MyApp.Monedes.StdFormPlugin.Data.Models;
using MyApp.Monedes.StdFormPlugin.Data.Responses;
using MyApp.Monedes.StdFormPlugin.Facades;
using MyApp.Monedes.StdSharedPlugin.App.Translations;
using MyApp.Monedes.StdSharedPlugin.Data.Requests;

namespace MyApp.Monedes.StdFormPlugin.Controllers;

public class MonedaCanviGridController : IMonedaCanviGridController
{
    //*********** Injecció de depdència ************
    private IMonedaCanviGridFacade _facade { get; set; }
    private IStringLocalizer<MonedesTranslation> _trad { get; set; }

    //*********** Propietats per ser consumides per View ************
    public MonedaRootModel RootModel { get; set; } = null!;
    public MonedaCanviPkeysReq MonedaCanviPkeys { get; set; } = null!;
    public bool IsLoadingGrid { get; set; }
    public object? DataSource { get; set; }
    // A rate is identified by its origin and destination currency codes.
    public IReadOnlyList<string> KeyFieldNames { get; } =
        [nameof(ObtenirMonedaCanviTabularRes.CodiMonedaOrigen), nameof(ObtenirMonedaCanviTabularRes.CodiMonedaDesti)];
    public IGrid? GridRef { get; set; }
    public bool ShowPopupForm { get; set; }
    public FormAction PopupFormAction { get; set; }

    public MonedaCanviGridController(IMonedaCanviGridFacade facade, IStringLocalizer<MonedesTranslation> trad)
    {
        // The string goes into the paramName argument, not the message.
        _facade = facade ?? throw new ArgumentNullException("Facade not ijected");
        _trad = trad ?? throw new ArgumentNullException("Trad not ijected");
    }

    public string BuscarTrad(string trad) => _trad[trad];
    public bool CanModificarRecord() => true;

    /// <summary>
    /// Loads the rates whose origin is the currency of RootModel.
    /// </summary>
    public async Task LoadDataSourceAsync()
    {
        IsLoadingGrid = true;
        DataSource = await _facade.LoadDataSourceAsync(RootModel.CodiMoneda);
        IsLoadingGrid = false;
    }

    /// <summary>
    /// Opens the popup form in Edit for the keys of the clicked row.
    /// </summary>
    public async Task ModificarModelAsync(object dataItem)
    {
        var row = (ObtenirMonedaCanviTabularRes)dataItem;
        MonedaCanviPkeys = new MonedaCanviPkeysReq { CodiMonedaOrigen = row.CodiMonedaOrigen, CodiMonedaDesti = row.CodiMonedaDesti };
        PopupFormAction = FormAction.Edit;
        ShowPopupForm = true;
        await Task.CompletedTask;
    }

    /// <summary>
    /// Hides the popup and reloads, so the grid shows what was saved.
    /// </summary>
    public async Task PopupFormIsClosedAsync()
    {
        ShowPopupForm = false;
        await LoadDataSourceAsync();
    }
}

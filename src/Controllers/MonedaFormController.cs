using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

using MyApp.Common.Data.Models;
using MyApp.Common.Enums;
using MyApp.Common.Services;
using MyApp.Common.Wrapper;
using MyApp.Monedes.StdFormPlugin.Data.Models;
using MyApp.Monedes.StdFormPlugin.Facades;
using MyApp.Monedes.StdSharedPlugin.App.Translations;

using System.ComponentModel;

namespace MyApp.Monedes.StdFormPlugin.Controllers;

public class MonedaFormController : IMonedaFormController, IDisposable
{
    //*********** Injecció de depdència ************
    private IAdsToastService _toastService { get; set; }
    private IMonedaFormFacade _facade { get; set; }
    private IStringLocalizer<MonedesTranslation> _trad { get; set; }
    private NavigationManager _navigationManager { get; set; }

    //*********** Atributs per desar el estats de la UI ************
    private FormAction _formAction { get; set; }

    //*********** Propietats per ser consumides per View ************
    public bool IsLoadingForm { get; set; }
    public int ActiveTabIndex { get; set; }
    public bool ExpandGroups { get; set; }
    // Null until InitFormAsync loads it; the view renders nothing before then.
    public MonedaModel EditModel { get; set; } = null!;
    public MonedaRootModel RootModel { get; set; } = null!;
    public bool MostrarSortirPopupVisible { get; set; }
    public bool MostrarEliminarModelPopupVisible { get; set; }
    public bool IsValidationFlyoutButtonVisible { get; set; }
    public bool IsValidationFlyoutOpen { get; set; }
    public bool IsDirty { get; set; }
    // Only a stored record can be deleted.
    public bool IsEliminarModelButtonEnabled => _formAction == FormAction.Edit;

    public MonedaFormController(IAdsToastService toastService, IMonedaFormFacade facade,
        IStringLocalizer<MonedesTranslation> trad, NavigationManager navigationManager)
    {
        // The string goes into the paramName argument, not the message.
        _toastService = toastService ?? throw new ArgumentNullException("ToastService not ijected");
        _facade = facade ?? throw new ArgumentNullException("Facade not ijected");
        _trad = trad ?? throw new ArgumentNullException("Trad not ijected");
        _navigationManager = navigationManager ?? throw new ArgumentNullException("NavigationManager not ijected");
    }
    bool _disposed = false;
    /// <summary>
    /// Single place that sets every UI flag; callers pass the current value for the flags they
    /// keep.
    /// </summary>
    private void SetUIFlags(bool mostrarSortirPopupVisible, bool mostrarEliminarPopupVisible, bool isDirty,
        bool expandGroups, bool isLoadingForm, bool isValidationFlyoutOpen, bool isValidationFlyoutButtonVisible)
    {
        MostrarSortirPopupVisible = mostrarSortirPopupVisible;
        MostrarEliminarModelPopupVisible = mostrarEliminarPopupVisible;
        IsDirty = isDirty;
        ExpandGroups = expandGroups;
        IsLoadingForm = isLoadingForm;
        IsValidationFlyoutOpen = isValidationFlyoutOpen;
        IsValidationFlyoutButtonVisible = isValidationFlyoutButtonVisible;
    }
    /// <summary>
    /// The code is the key of the currency, so it cannot be edited once the record exists.
    /// </summary>
    public bool GetIsCodiReadOnly() => _formAction == FormAction.Edit;
    public bool GetIsFormReadOnly() => false;
    public bool GetCanSave() => IsDirty;
    public bool GetDependentTabsVisible() => _formAction == FormAction.Edit;
    public bool GetTancarPopupVisible() => MostrarSortirPopupVisible;

    public async Task<bool> ValidaRegistreExisteixPerSessioAsync(Guid id)
    {
        var existeix = await _facade.ValidaRegistreExisteixPerSessioAsync(id);
        if (!existeix)
        {
            DisplayToast(await Result<int>.FailAsync(ResultErrorCodes.Default, _trad["El registre no existeix!"]));
            CloseForm();
        }
        return existeix;
    }

    public async Task InitFormAsync(FormAction formAction, Guid id)
    {
        _formAction = formAction;
        SetUIFlags(false, false, false, true, true, false, false);

        if (EditModel != null)
            EditModel.PropertyChanged -= OnViewModelPropertyChangedEventHandler;

        EditModel = formAction switch
        {
            FormAction.Edit => await _facade.InitModificarModelAsync(id),
            FormAction.Clone => await _facade.InitClonarModelAsync(id),
            _ => await _facade.InitAltaModelAsync()
        };
        // Any property change on the loaded model marks the form dirty, which enables saving
        // and makes closing ask for confirmation.
        EditModel.PropertyChanged += OnViewModelPropertyChangedEventHandler;
        // The Canvis grid works on the stored currency, not on the edit model.
        RootModel = new MonedaRootModel { Id = EditModel.Id, CodiMoneda = EditModel.CodiMoneda };

        SetUIFlags(false, false, false, ExpandGroups, false, false, false);
    }

    private void OnViewModelPropertyChangedEventHandler(object? sender, PropertyChangedEventArgs e)
    {
        SetUIFlags(MostrarSortirPopupVisible, MostrarEliminarModelPopupVisible, true, ExpandGroups,
            IsLoadingForm, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible);
    }

    private async Task<Result<int>> AltaModelHandlerAsync()
    {
        var response = await _facade.AltaModelAsync(EditModel);
        // On success the form goes on as Edit of the new record.
        if (response.Succeeded)
            await InitFormAsync(FormAction.Edit, response.Data!.Id);
        return await ToResultAsync(response);
    }
    private async Task<Result<int>> ModificarModelHandlerAsync()
    {
        var response = await _facade.ModificarModelAsync(EditModel);
        // Reloads the saved record so the form shows what was stored.
        if (response.Succeeded)
            await InitFormAsync(FormAction.Edit, EditModel.Id);
        return await ToResultAsync(response);
    }
    private static Task<Result<int>> ToResultAsync<T>(Result<T> response) => response.Succeeded
        ? Result<int>.SuccessAsync(ResultSuccessCodes.Default, response.Messages.FirstOrDefault())
        : Result<int>.FailAsync(ResultErrorCodes.Default, response.Messages.FirstOrDefault());

    private void DisplayToast(Result<int> result)
    {
        var item = new ResultToastModel(result);
        _toastService.ShowToast(item.ResultDescription, item.AdsToastLevel);
    }

    /// <summary>
    /// Hides the popups and goes back to the host's start page.
    /// </summary>
    private void CloseForm()
    {
        SetUIFlags(false, false, IsDirty, ExpandGroups, IsLoadingForm, IsValidationFlyoutOpen,
            IsValidationFlyoutButtonVisible);
        _navigationManager.NavigateTo("/");
    }
    public string BuscarTrad(string trad) => _trad[trad];

    public string SetejaToolbarTitle() => _formAction switch
    {
        FormAction.Add => _trad["Nova moneda"],
        FormAction.Clone => _trad["Clonar moneda"],
        _ => $"{_trad["Moneda"]} {EditModel.CodiMoneda} - {EditModel.NomMoneda}"
    };

    #region gestió ui base
    public void CanviarEstatGroups() => SetUIFlags(MostrarSortirPopupVisible, MostrarEliminarModelPopupVisible,
        IsDirty, !ExpandGroups, IsLoadingForm, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible);
    public void CanviarEstatValidationFlyout() => SetUIFlags(MostrarSortirPopupVisible, MostrarEliminarModelPopupVisible,
        IsDirty, ExpandGroups, IsLoadingForm, !IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible);
    public void TancarValidationFlyout() => SetUIFlags(MostrarSortirPopupVisible, MostrarEliminarModelPopupVisible,
        IsDirty, ExpandGroups, IsLoadingForm, false, IsValidationFlyoutButtonVisible);

    #endregion

    #region  gestió ui validate, save i close formulari

    public async Task HandleValidSubmitAsync()
    {
        //Comprobació de que les dades com que són correctes han canviat
        if (!IsDirty) return;

        // Hides the validation flyout and its button before saving, since the data just passed
        // validation.
        SetUIFlags(MostrarSortirPopupVisible, MostrarEliminarModelPopupVisible, IsDirty, ExpandGroups,
            IsLoadingForm, false, false);

        var dbResult = _formAction == FormAction.Edit
            ? await ModificarModelHandlerAsync()
            : await AltaModelHandlerAsync();

        DisplayToast(dbResult);

        // Dirty is cleared only on success, so after a failed save the user can retry and
        // closing still asks for confirmation.
        if (dbResult.Succeeded)
            SetUIFlags(MostrarSortirPopupVisible, MostrarEliminarModelPopupVisible, false, ExpandGroups,
                IsLoadingForm, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible);
    }
    public async Task HandleInvalidSubmitAsync()
    {
        var result = await Result<int>.FailAsync(ResultErrorCodes.Invalid, _trad["Registre invàlid, revisa els camps!"]);
        DisplayToast(result);
        // Expands all groups and shows the validation flyout button so the invalid fields can be
        // found.
        SetUIFlags(MostrarSortirPopupVisible, MostrarEliminarModelPopupVisible, IsDirty, true,
            IsLoadingForm, IsValidationFlyoutOpen, true);
    }
    public async Task TancarFormAsync()
    {
        // With unsaved changes, only the confirmation popup is shown.
        if (IsDirty)
            SetUIFlags(true, MostrarEliminarModelPopupVisible, IsDirty, ExpandGroups, IsLoadingForm,
                IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible);
        else
            CloseForm();

        await Task.CompletedTask;
    }
    public async Task OnAcceptTancarAsync()
    {
        CloseForm();
        await Task.CompletedTask;
    }
    public async Task OnRejectTancarAsync()
    {
        SetUIFlags(false, MostrarEliminarModelPopupVisible, IsDirty, ExpandGroups, IsLoadingForm,
            IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible);
        await Task.CompletedTask;
    }
    #endregion

    #region gestió ui eliminar
    public async Task EliminarModelAsync()
    {
        SetUIFlags(MostrarSortirPopupVisible, true, IsDirty, ExpandGroups, IsLoadingForm,
            IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible);
        await Task.CompletedTask;
    }
    public async Task OnAcceptEliminarModelAsync()
    {
        SetUIFlags(MostrarSortirPopupVisible, false, IsDirty, ExpandGroups, IsLoadingForm,
            IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible);

        var dbResult = await ToResultAsync(await _facade.EliminarModelAsync(EditModel));
        DisplayToast(dbResult);

        // The record is gone, so the form is left.
        if (dbResult.Succeeded)
            CloseForm();
    }
    public async Task OnRejectEliminarModelAsync()
    {
        SetUIFlags(MostrarSortirPopupVisible, false, IsDirty, ExpandGroups, IsLoadingForm,
            IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible);
        await Task.CompletedTask;
    }
    #endregion

    #region IDispose pattern
    ~MonedaFormController() //Finalizador
    {
        Dispose(disposing: false);
    }

    /// <summary>
    /// Only the PropertyChanged subscription on the current EditModel is removed; the finalizer
    /// path touches no managed objects.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!_disposed)
        {
            if (disposing)
            {
                // Eliminam managed objectes 
                if (EditModel != null)
                {
                    EditModel.PropertyChanged -= OnViewModelPropertyChangedEventHandler;
                }
            }
            _disposed = true;
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        // Dispose already cleaned up, so the finalizer does not need to run.
        GC.SuppressFinalize(this);
    }
    #endregion
}

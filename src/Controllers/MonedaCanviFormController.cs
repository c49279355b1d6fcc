/*
 * Lets a view edit one record keyed by an origin code and a destination code, while keeping the UI
 * state flags that the view reads and toggles. InitFormAsync loads the record through the facade
 * and subscribes to its PropertyChanged, so any edit marks the form dirty; if no record loads, the
 * form closes at once. Every flag change goes through SetUIFlags, which rewrites all seven flags
 * together, so callers pass the current value for each flag they keep. Saving, validation and
 * closing are arranged so that a dirty form asks for confirmation before OnFormIsClosing is
 * raised, and Dispose detaches the handler from the current model.
 */
using DevExpress.Blazor;

using Microsoft.Extensions.Localization;

using MyApp.BlazorServer.Abstractions.ViewControllers;
using MyApp.Common.Services;
using MyApp.Common.Enums;
using MyApp.Common.Wrapper;
using MyApp.Monedes.StdFormPlugin.Data.Models;
using MyApp.Monedes.StdFormPlugin.Data.Responses;
using MyApp.Monedes.StdFormPlugin.Facades;
using MyApp.Monedes.StdFormPlugin.Extensions.Mappings;
using MyApp.Monedes.StdSharedPlugin.App.Translations;
using MyApp.Monedes.StdSharedPlugin.Data.Requests;

using System.ComponentModel;

using Microsoft.AspNetCore.Components;
using MyApp.Common.Data.Models;

namespace MyApp.Monedes.StdFormPlugin.Controllers;

public class MonedaCanviFormController : IMonedaCanviFormController, IDisposable
{
    //*********** Injecció de depdència ************
    private IAdsToastService _toastService { get; set; }
    /// <summary>
    /// Loads the model with InitModificarModelAsync and saves it with ModificarModelAsync.
    /// </summary>
    private IMonedaCanviFormFacade _facade { get; set; }
    /// <summary>
    /// Localizer used by BuscarTrad and by the toast for an invalid submit.
    /// </summary>
    private IStringLocalizer<MonedesTranslation> _trad { get; set; }

    //*********** Propietats i events definits per IFormController ************
    public event System.Action OnFormStateChanged;

    //*********** Atributs per desar el estats de la UI ************
    private FormAction _formAction { get; set; } 
    /// <summary>
    /// Backs GetPopupVisible; InitFormAsync sets it to true and only CloseFormAsync sets it to
    /// false.
    /// </summary>
    private bool _showPopupForm { get; set; }

    //*********** Propietats per ser consumides per View ************
    public bool MostrarDadesIncoterms { get; set; }
    public bool IsLoadingForm { get; set; }
    public int ActiveTabIndex { get; set; }
    public bool ExpandGroups { get; set; }
    public MonedaCanviModel EditModel { get; set; }
    public MonedaRootModel RootModel { get; set; }
    public bool MostrarSortirPopupVisible { get; set; }
    public EventCallback OnFormIsClosing { get; set; }
    public bool IsValidationFlyoutButtonVisible { get; set; }
    public bool IsValidationFlyoutOpen { get; set; }
    /// <summary>
    /// Set to true by any PropertyChanged on a subscribed model and cleared by InitFormAsync or by
    /// a successful save; it gates GetCanSave, HandleValidSubmitAsync and whether TancarFormAsync
    /// prompts before closing.
    /// </summary>
    public bool IsDirty { get; set; }

    public MonedaCanviFormController(IAdsToastService toastService, IMonedaCanviFormFacade facade,
        IStringLocalizer<MonedesTranslation> trad)
    {
        // Each dependency is required, so a null argument throws at construction.
        _toastService = toastService ?? throw new ArgumentNullException("ToastService not ijected");
        _facade = facade ?? throw new ArgumentNullException("Facade not ijected");
        _trad = trad ?? throw new ArgumentNullException("Trad not ijected");

        // Gives the view a non-null model to bind before InitFormAsync runs.
        EditModel = new MonedaCanviModel();
    }
    /// <summary>
    /// Guards Dispose(bool) so the unsubscribe runs at most once.
    /// </summary>
    bool _disposed = false;
    /// <summary>
    /// All seven parameters are bool, so swapping two arguments still compiles; match the order
    /// carefully when adding calls.
    /// </summary>
    private void SetUIFlags(bool mostrarSortirPopupVisible, bool isDirty,
    bool expandGroups, bool isLoadingForm, bool isValidationFlyoutOpen,
        bool isValidationFlyoutButtonVisible, bool showPopup)
    {
        MostrarSortirPopupVisible = mostrarSortirPopupVisible;
        IsDirty = isDirty;
        ExpandGroups = expandGroups;
        IsLoadingForm = isLoadingForm;
        IsValidationFlyoutOpen = isValidationFlyoutOpen;
        IsValidationFlyoutButtonVisible = isValidationFlyoutButtonVisible;
        _showPopupForm = showPopup;
    }
    /// <summary>
    /// In Edit mode the key code is read-only and the dependent tabs are shown; any other action
    /// leaves the code editable and hides the tabs.
    /// </summary>
    public bool GetIsCodiReadOnly() => _formAction == FormAction.Edit;
    public bool GetIsFormReadOnly() => false;
    public bool GetPopupVisible() => _showPopupForm;
    public bool GetCanSave() => IsDirty;
    public bool GetDependentTabsVisible() => _formAction == FormAction.Edit;
    public bool GetTancarPopupVisible() => MostrarSortirPopupVisible;
    public async Task InitFormAsync(MonedaRootModel rootModel, FormAction formAction,
        MonedaCanviPkeysReq pkeys, EventCallback onFormIsClosing )
    {

        // These are stored before loading because CloseFormAsync and the later handlers read them.
        RootModel = rootModel;
        OnFormIsClosing = onFormIsClosing;
        _formAction = formAction;

        // Opens the popup clean, with no exit prompt, groups expanded and the loading flag set until
        // the model arrives; the validation flags keep their current values.
        SetUIFlags(false, false, true, true, IsValidationFlyoutOpen,
            IsValidationFlyoutButtonVisible, true);

        MonedaCanviModel model = null;
        // Only Edit loads a model; for any other action model stays null and the else branch
        // closes the popup at once.
        if (formAction == FormAction.Edit)
            model = await InitEditModelAsync(pkeys);

        if (model != null)
        {
            // EditModel is replaced only when a model came back; otherwise the previous instance
            // stays.
            EditModel = model;
            // Only IsLoadingForm changes here, to false.
            SetUIFlags(MostrarSortirPopupVisible, IsDirty, ExpandGroups, false, IsValidationFlyoutOpen,
               IsValidationFlyoutButtonVisible, _showPopupForm);
        }
        else
        {
            
            await CloseFormAsync();
        }
    }

    private async Task<MonedaCanviModel> InitEditModelAsync(MonedaCanviPkeysReq pkeys)
    {
        var model = await _facade.InitModificarModelAsync(pkeys.CodiMonedaOrigen, pkeys.CodiMonedaDesti);
        if (model != null)
        {
            // This subscription is what lets IsDirty follow the user's edits.
            model.PropertyChanged += OnViewModelPropertyChangedEventHandler;
        }
        return model;
    }
  
    /// <summary>
    /// Ignores the sender and the property name, so a change to any property sets IsDirty; the
    /// other flags pass through unchanged.
    /// </summary>
    private async void OnViewModelPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
    {
        SetUIFlags(MostrarSortirPopupVisible, true, ExpandGroups, IsLoadingForm, IsValidationFlyoutOpen,
            IsValidationFlyoutButtonVisible, _showPopupForm);
    }

    /// <summary>
    /// On failure, returns a failed result carrying the first server message and leaves EditModel
    /// as edited; on success, reloads the record before returning.
    /// </summary>
    private async Task<Result<int>> ModificarModelHandlerAsync()
    {
        var response = await _facade.ModificarModelAsync(EditModel);

        if (!response.Succeeded)
            return await Result<int>.FailAsync(ResultErrorCodes.Default, response.Messages.FirstOrDefault());

        // Reloads using the keys of the model that was just saved, so the form shows what the
        // facade now returns.
        await RefreshEditModelAsync(EditModel.CodiMonedaOrigen, EditModel.CodiMonedaDesti);
        return await Result<int>.SuccessAsync(ResultSuccessCodes.Default, response.Messages.FirstOrDefault());
    }
    private async Task RefreshEditModelAsync(string codiMonedaOrigen, string codiMonedaDesti)
    {
        // If the facade returns null, EditModel becomes null.
        EditModel = await _facade.InitModificarModelAsync(codiMonedaOrigen, codiMonedaDesti);
        if (EditModel != null)
        {
            // Subscribes the fresh instance so dirty tracking goes on after a save.
            EditModel.PropertyChanged += OnViewModelPropertyChangedEventHandler;
        }
    }

    private void DisplayToast(Result<int> result)
    {
        // ResultToastModel derives the toast text and level from the result.
        var item = new ResultToastModel(result);
        _toastService.ShowToast(item.ResultDescription, item.AdsToastLevel);
    }

    ///<inheritdoc cref="IPopupController.PopupClosingAsync"/>
    public async Task PopupClosingAsync(PopupClosingEventArgs args)
    {
        //cancelar cancel a true ens interessa cancelar el tencament automàtic per controlar tots els casos nosaltres mitjançant el CerrarPopup
        args.Cancel = true;
        // Closing from the popup goes through the same dirty check as the form's own close action.
        await TancarFormAsync();
    }
    private async Task CloseFormAsync()
    {
        // Only hides the popup; the flags are kept, and InitFormAsync clears dirty and the exit prompt.
        SetUIFlags(MostrarSortirPopupVisible, IsDirty, ExpandGroups, IsLoadingForm, IsValidationFlyoutOpen,
            IsValidationFlyoutButtonVisible, false);

        // The parent's callback runs after the popup has been hidden.
        await OnFormIsClosing.InvokeAsync();
    }
    /// <summary>
    /// Returns the localized string for the given key.
    /// </summary>
    public string BuscarTrad(string trad) => _trad[trad];

    #region gestió ui base
    /// <summary>
    /// Toggles only ExpandGroups.
    /// </summary>
    public void CanviarEstatGroups() => SetUIFlags(MostrarSortirPopupVisible, IsDirty, !ExpandGroups,
        IsLoadingForm, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible, _showPopupForm);
    /// <summary>
    /// Toggles only whether the validation flyout is open.
    /// </summary>
    public void CanviarEstatValidationFlyout() => SetUIFlags(MostrarSortirPopupVisible, IsDirty, ExpandGroups,
        IsLoadingForm, !IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible, _showPopupForm);
    /// <summary>
    /// Forces the validation flyout closed and keeps every other flag.
    /// </summary>
    public void TancarValidationFlyout() => SetUIFlags(MostrarSortirPopupVisible, IsDirty, 
        ExpandGroups, IsLoadingForm, false, IsValidationFlyoutButtonVisible, _showPopupForm);

    #endregion

    #region  gestió ui validate, save i close formulari

    public async Task HandleValidSubmitAsync()
    {
        //Comprobació de que les dades com que són correctes han canviat
        if (!IsDirty) return;

        // Hides both the validation flyout and its button before the save call.
        SetUIFlags(MostrarSortirPopupVisible, IsDirty, ExpandGroups, IsLoadingForm,false,
            false, _showPopupForm);

        var dbResult = new Result<int>();

        if (_formAction == FormAction.Edit)
        {
            dbResult = await ModificarModelHandlerAsync();
        }

        // The toast is shown for both success and failure.
        DisplayToast(dbResult);

        //Comprobam que la resposta del servidor ha estat correcta
        if (dbResult.Succeeded)
        {
            // Only success clears IsDirty; after a failure the form stays dirty, so closing still
            // prompts.
            SetUIFlags(MostrarSortirPopupVisible, false, ExpandGroups, IsLoadingForm, IsValidationFlyoutOpen,
                IsValidationFlyoutButtonVisible, _showPopupForm);
        }
    }
    public async Task HandleInvalidSubmitAsync()
    {
        var result = await Result<int>.FailAsync(ResultErrorCodes.Invalid, _trad["Registre invàlid, revisa els camps!"]);
        DisplayToast(result);
        // Expands the groups and shows the validation button so the invalid fields can be found;
        // IsDirty is not changed.
        SetUIFlags(MostrarSortirPopupVisible, IsDirty, true, IsLoadingForm, IsValidationFlyoutOpen,
                 true, _showPopupForm);
    }
    public async Task TancarFormAsync()
    {

        // A dirty form shows the exit prompt instead of closing, and the real close then waits for
        // OnAcceptTancarAsync.
        if (IsDirty)
        {
            SetUIFlags(true, IsDirty, ExpandGroups, IsLoadingForm, IsValidationFlyoutOpen,
             IsValidationFlyoutButtonVisible, _showPopupForm);

            await Task.CompletedTask;
        }
        else
        {
            await CloseFormAsync();
        }
    }


    /// <summary>
    /// Closes even when the form is dirty; IsDirty stays true until the next InitFormAsync.
    /// </summary>
    public async Task OnAcceptTancarAsync()
    {
        //es tanca el formulari i el popup
        await CloseFormAsync();
    }
    /// <summary>
    /// Hides the prompt only, so the form stays open and dirty.
    /// </summary>
    public async Task OnRejectTancarAsync()
    {
        SetUIFlags(false, IsDirty, ExpandGroups, IsLoadingForm, IsValidationFlyoutOpen,
             IsValidationFlyoutButtonVisible, _showPopupForm);

        await Task.CompletedTask;
    }
    #endregion

    #region IDispose pattern
    ~MonedaCanviFormController() //Finalizador
    {
        // Passing false means the finalizer never touches EditModel.
        Dispose(disposing: false);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (!_disposed)
        {
            if (disposing)
            {
                // Eliminam managed objectes 
                if (EditModel != null)
                {
                    // Detaches only from the model currently held in EditModel.
                    EditModel.PropertyChanged -= OnViewModelPropertyChangedEventHandler;
                }
            }
            _disposed = true;
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        // After the managed cleanup, the finalizer has nothing left to do, so it is suppressed.
        GC.SuppressFinalize(this);
    }
    #endregion
}

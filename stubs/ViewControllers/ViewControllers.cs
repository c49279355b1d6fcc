// Stand-in for MyApp.BlazorServer.Abstractions.ViewControllers (not served here): the form and grid controller contracts.
using DevExpress.Blazor;
using MyApp.Common.Enums;

namespace MyApp.BlazorServer.Abstractions.ViewControllers;

public interface IBaseFormController<TModel, TRootModel>
{
    TModel EditModel { get; }
    TRootModel RootModel { get; }
    bool IsLoadingForm { get; }
    int ActiveTabIndex { get; set; }
    bool IsValidationFlyoutOpen { get; }
    bool IsValidationFlyoutButtonVisible { get; }

    string BuscarTrad(string trad);
    bool GetIsFormReadOnly();
    bool GetDependentTabsVisible();
    bool GetTancarPopupVisible();
    void CanviarEstatGroups();
    void CanviarEstatValidationFlyout();
    void TancarValidationFlyout();
    Task TancarFormAsync();
    Task OnAcceptTancarAsync();
    Task OnRejectTancarAsync();
}

public interface IGuardarFormController
{
    bool GetCanSave();
    Task HandleValidSubmitAsync();
    Task HandleInvalidSubmitAsync();
}

public interface IEliminarFormController
{
    bool IsEliminarModelButtonEnabled { get; }
    bool MostrarEliminarModelPopupVisible { get; }

    Task EliminarModelAsync();
    Task OnAcceptEliminarModelAsync();
    Task OnRejectEliminarModelAsync();
}

public interface IPopupController
{
    bool GetPopupVisible();
    Task PopupClosingAsync(PopupClosingEventArgs args);
}

public interface IBaseGridController
{
    bool IsLoadingGrid { get; }
    object? DataSource { get; }
    IReadOnlyList<string> KeyFieldNames { get; }
    IGrid? GridRef { get; set; }

    string BuscarTrad(string trad);
    Task LoadDataSourceAsync();
}

public interface IModificarGridController
{
    bool CanModificarRecord();
    Task ModificarModelAsync(object dataItem);
}

public interface IShowPopupFormController
{
    bool ShowPopupForm { get; }
    FormAction PopupFormAction { get; }

    Task PopupFormIsClosedAsync();
}

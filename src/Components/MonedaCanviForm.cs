/*
 * Builds, in code, a Blazor edit popup for a record with a destination code, two decimal-count
 * fields and two decimal values, with every value and handler taken from `Controller`.
 * `BuildRenderTree` renders nothing but a style block until both `Controller` and its `EditModel`
 * exist; after that it renders the edit popup and a separate close-confirmation popup. The edit
 * popup's content is a chain of render methods: loading panel, `EditForm`, tab layout, field
 * group, and the fields plus a toolbar. Saving reaches the controller by two routes: the toolbar's
 * submit button goes through form validation into `HandleValidSubmitAsync` or
 * `HandleInvalidSubmitAsync`, and the popup's `OnSaving` calls the parameterless overload
 * directly.
 */
using Blazored.FluentValidation;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using MyApp.BlazorComponents;
using MyApp.BlazorComponents.DialogsWindows;
using MyApp.BlazorComponents.Navigation;

namespace MyApp.Monedes.StdFormPlugin.Components;

/// <summary>
/// Keeps no state of its own; each render reads current values from `Controller`, so changes reach
/// the screen only when the controller's state changes and the component re-renders.
/// </summary>
public class MonedaCanviForm : MonedaCanviFormBase
{
    /// <summary>
    /// Sequence numbers in every render method here are fixed literals, unique within each method,
    /// so that Blazor's diffing can match frames between renders. Computing them or reusing one
    /// number for two call sites in the same method would make updates rebuild or mismatch
    /// elements.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A `<style>` element applies to the whole page while it is rendered. This rule therefore
        // caps the width of every popup using these classes at 800px, not only this one, and the
        // `!important` overrides the library's own width.
        builder.AddMarkupContent(0, "<style>\r\n    .dxbl-modal > .dxbl-modal-root > .dxbl-popup {\r\n        max-width: 800px !important;\r\n    }\r\n</style>");

        // The child render methods dereference `Controller` and `EditModel` without checks. They
        // are safe only because they run solely from inside this guarded branch.
        if (Controller is not null && Controller.EditModel is not null)
        {
            builder.OpenComponent<AdsFormPopup>(1);
            builder.AddAttribute(2, "Visible", Controller.GetPopupVisible());
            builder.AddAttribute(3, "HeaderText", Controller.BuscarTrad("Manteniment de canvis de moneda"));
            builder.AddAttribute(4, "OnClosing", EventCallback.Factory.Create<PopupClosingEventArgs>(this, Controller.PopupClosingAsync));
            // Saving from the popup calls the same parameterless HandleValidSubmitAsync as the EditForm.
            builder.AddAttribute(5, "OnSaving", EventCallback.Factory.Create<bool>(this, Controller.HandleValidSubmitAsync));
            builder.AddAttribute(6, "ChildContent", (RenderFragment)RenderPopupContent);
            builder.CloseComponent();

            // The second popup is shown independently of the first, based on
            // `GetTancarPopupVisible`. Its two buttons hand the user's choice to
            // `OnAcceptTancarAsync` or `OnRejectTancarAsync`, which decide what happens to the
            // edit popup.
            builder.OpenComponent<AdsMessagePopup>(7);
            builder.AddAttribute(8, "Visible", Controller.GetTancarPopupVisible());
            builder.AddAttribute(9, "HeaderText", Controller.BuscarTrad("Tancar"));
            builder.AddAttribute(10, "BodyText", Controller.BuscarTrad("Hi han canvis sense guardar, està segur que vol sortir?"));
            builder.AddAttribute(11, "PrimaryText", Controller.BuscarTrad("Si"));
            builder.AddAttribute(12, "SecondaryText", Controller.BuscarTrad("No"));
            builder.AddAttribute(13, "OnClickPrimary", EventCallback.Factory.Create<bool>(this, Controller.OnAcceptTancarAsync));
            builder.AddAttribute(14, "OnClickSecondary", EventCallback.Factory.Create<bool>(this, Controller.OnRejectTancarAsync));
            builder.CloseComponent();
        }
    }

    private void RenderPopupContent(RenderTreeBuilder builder)
    {
        // The `m-1` wrapper div gives the popup body a small margin around the loading panel.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "m-1");

        builder.OpenComponent<DxLoadingPanel>(2);
        builder.AddAttribute(3, "Visible", Controller.IsLoadingForm);
        builder.AddAttribute(4, "Text", Controller.BuscarTrad("Carregant"));
        builder.AddAttribute(5, "CssClass", "w-100 h-75");
        // With `IsContentVisible` false, the edit form underneath is hidden while `IsLoadingForm`
        // is true, rather than shown behind the panel.
        builder.AddAttribute(6, "IsContentVisible", false);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)RenderEditForm);
        builder.CloseComponent();

        builder.CloseElement();
    }

    private void RenderEditForm(RenderTreeBuilder builder)
    {
        builder.OpenComponent<EditForm>(0);
        builder.AddAttribute(1, "name", "monedacanvi_form");
        builder.AddAttribute(2, "Model", Controller.EditModel);
        // On submit, `EditForm` validates its `EditContext` and calls exactly one of these two
        // handlers, depending on whether any validation messages remain.
        builder.AddAttribute(3, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, Controller.HandleValidSubmitAsync));
        builder.AddAttribute(4, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, Controller.HandleInvalidSubmitAsync));
        // The `EditContext` parameter is ignored. The validator, the field expressions and the
        // validation summary receive the context by cascade from this `EditForm`, so they must
        // stay inside this `ChildContent` to take part in validation.
        builder.AddAttribute(5, "ChildContent", (RenderFragment<EditContext>)(editFormContext => RenderEditFormContent));
        builder.CloseComponent();
    }

    private void RenderEditFormContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DxFormLayout>(0);
        builder.AddAttribute(1, "CaptionPosition", CaptionPosition.Vertical);
        builder.AddAttribute(2, "CssClass", "w-100");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)RenderFormLayout);
        builder.CloseComponent();

        // The toolbar is rendered inside the `EditForm` so that its submit button submits this
        // form. Moving it outside would leave the Save button with nothing to submit.
        builder.OpenComponent<AdsPopupToolbar>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)RenderToolbar);
        builder.CloseComponent();

        builder.OpenComponent<ValidationFlyout>(6);
        builder.AddAttribute(7, "IsOpen", Controller.IsValidationFlyoutOpen);
        builder.AddAttribute(8, "FlyoutIsClosed", EventCallback.Factory.Create(this, Controller.TancarValidationFlyout));
        // The summary lists the messages held by the cascaded `EditContext`. The flyout only
        // controls whether they are visible: its open state is read from `IsValidationFlyoutOpen`,
        // and closing it reports back through `TancarValidationFlyout`.
        builder.AddAttribute(9, "ChildContent", (RenderFragment)(summaryBuilder =>
        {
            summaryBuilder.OpenComponent<Microsoft.AspNetCore.Components.Forms.ValidationSummary>(10);
            summaryBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderFormLayout(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FluentValidationValidator>(0);
        // With assembly scanning disabled, Blazored.FluentValidation does not search assemblies
        // for a validator. A validator for the edit model's type must therefore be obtainable from
        // dependency injection, or no FluentValidation rules run.
        builder.AddAttribute(1, "DisableAssemblyScanning", true);
        builder.CloseComponent();

        builder.OpenComponent<DxFormLayoutTabPages>(2);
        builder.AddAttribute(3, "ActiveTabIndex", Controller.ActiveTabIndex);
        // Writing the chosen index back to `Controller` keeps the selected tab across re-renders.
        // Without this, the next render would push the old `ActiveTabIndex` value back to the tab
        // pages.
        builder.AddAttribute(4, "ActiveTabIndexChanged", EventCallback.Factory.Create<int>(this, value => Controller.ActiveTabIndex = value));
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(pagesBuilder =>
        {
            pagesBuilder.OpenComponent<DxFormLayoutTabPage>(6);
            pagesBuilder.AddAttribute(7, "Caption", Controller.BuscarTrad("Formulari"));
            pagesBuilder.AddAttribute(8, "ChildContent", (RenderFragment)RenderGeneralGroup);
            pagesBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderGeneralGroup(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DxFormLayoutGroup>(0);
        // `ColSpanMd` 12 fills the full 12-column row on medium and wider screens. The item spans
        // below add up to 2 + 3 + 3 + 2 + 2 = 12, so all five fields fit on one row at that width.
        builder.AddAttribute(1, "ColSpanMd", 12);
        // The group info `context` is unused; the header is a fixed bordered div with an
        // emphasized, translated caption.
        builder.AddAttribute(2, "HeaderTemplate", (RenderFragment<IFormLayoutGroupInfo>)(context => headerBuilder =>
        {
            headerBuilder.OpenElement(3, "div");
            headerBuilder.AddAttribute(4, "class", "p-2 border-bottom");
            headerBuilder.OpenElement(5, "em");
            headerBuilder.AddContent(6, Controller.BuscarTrad("General"));
            headerBuilder.CloseElement();
            headerBuilder.CloseElement();
        }));
        builder.AddAttribute(7, "Items", (RenderFragment)RenderGeneralItems);
        builder.CloseComponent();
    }

    private void RenderGeneralItems(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AdsFormLayoutItem>(0);
        builder.AddAttribute(1, "Caption", Controller.BuscarTrad("Moneda destí"));
        builder.AddAttribute(2, "ColSpanMd", 2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment<object>)(context => itemBuilder =>
        {
            itemBuilder.OpenComponent<AdsTextBox>(4);
            itemBuilder.AddAttribute(5, "name", "codimonedadesti_textbox");
            // This field's read-only state comes from `GetIsCodiReadOnly`, while the other four
            // fields use `GetIsFormReadOnly`. This lets the code field be locked independently of
            // the rest of the form.
            itemBuilder.AddAttribute(6, "ReadOnly", Controller.GetIsCodiReadOnly());
            // `Text`, `TextChanged` and `TextExpression` are the three parameters that
            // `@bind-Text` would generate. The expression identifies the model property, so
            // validation messages for `CodiMonedaDesti` attach to this input.
            itemBuilder.AddAttribute(7, "Text", Controller.EditModel.CodiMonedaDesti);
            itemBuilder.AddAttribute(8, "TextChanged", EventCallback.Factory.Create<string>(this, newValue => Controller.EditModel.CodiMonedaDesti = newValue));
            itemBuilder.AddAttribute(9, "TextExpression", (System.Linq.Expressions.Expression<System.Func<string>>)(() => Controller.EditModel.CodiMonedaDesti));
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<AdsFormLayoutItem>(10);
        builder.AddAttribute(11, "Caption", Controller.BuscarTrad("Dec. moneda origen"));
        builder.AddAttribute(12, "ColSpanMd", 3);
        builder.AddAttribute(13, "ChildContent", (RenderFragment<object>)(context => itemBuilder =>
        {
            itemBuilder.OpenComponent<AdsSpinEdit<int>>(14);
            itemBuilder.AddAttribute(15, "name", "decimalmonedaorigen_spinedit");
            // The standard `d2` format pads an integer to at least two digits, so a value of 3 is
            // shown as 03 and 12 as 12. It changes only the display, not the stored `int`.
            itemBuilder.AddAttribute(16, "Format", "d2");
            itemBuilder.AddAttribute(17, "ReadOnly", Controller.GetIsFormReadOnly());
            itemBuilder.AddAttribute(18, "Value", Controller.EditModel.DecimalsMonedaOrigen);
            itemBuilder.AddAttribute(19, "ValueChanged", EventCallback.Factory.Create<int>(this, newValue => Controller.EditModel.DecimalsMonedaOrigen = newValue));
            itemBuilder.AddAttribute(20, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<int>>)(() => Controller.EditModel.DecimalsMonedaOrigen));
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<AdsFormLayoutItem>(21);
        builder.AddAttribute(22, "Caption", Controller.BuscarTrad("Dec. moneda destí"));
        builder.AddAttribute(23, "ColSpanMd", 3);
        builder.AddAttribute(24, "ChildContent", (RenderFragment<object>)(context => itemBuilder =>
        {
            itemBuilder.OpenComponent<AdsSpinEdit<int>>(25);
            itemBuilder.AddAttribute(26, "name", "decimalmonedadesti_spinedit");
            itemBuilder.AddAttribute(27, "Format", "d2");
            itemBuilder.AddAttribute(28, "ReadOnly", Controller.GetIsFormReadOnly());
            itemBuilder.AddAttribute(29, "Value", Controller.EditModel.DecimalsMonedaDesti);
            itemBuilder.AddAttribute(30, "ValueChanged", EventCallback.Factory.Create<int>(this, newValue => Controller.EditModel.DecimalsMonedaDesti = newValue));
            itemBuilder.AddAttribute(31, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<int>>)(() => Controller.EditModel.DecimalsMonedaDesti));
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<AdsFormLayoutItem>(32);
        builder.AddAttribute(33, "Caption", Controller.BuscarTrad("Canvi"));
        builder.AddAttribute(34, "ColSpanMd", 2);
        builder.AddAttribute(35, "ChildContent", (RenderFragment<object>)(context => itemBuilder =>
        {
            // `Canvi` and `Factor` are edited as `decimal` values with no `Format` set, so they
            // use the spin editor's default display. Their change callbacks write straight into
            // `EditModel` without rounding.
            itemBuilder.OpenComponent<AdsSpinEdit<decimal>>(36);
            itemBuilder.AddAttribute(37, "name", "canvi_spinedit");
            itemBuilder.AddAttribute(38, "ReadOnly", Controller.GetIsFormReadOnly());
            itemBuilder.AddAttribute(39, "Value", Controller.EditModel.Canvi);
            itemBuilder.AddAttribute(40, "ValueChanged", EventCallback.Factory.Create<decimal>(this, newValue => Controller.EditModel.Canvi = newValue));
            itemBuilder.AddAttribute(41, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<decimal>>)(() => Controller.EditModel.Canvi));
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<AdsFormLayoutItem>(42);
        builder.AddAttribute(43, "Caption", Controller.BuscarTrad("Factor"));
        builder.AddAttribute(44, "ColSpanMd", 2);
        builder.AddAttribute(45, "ChildContent", (RenderFragment<object>)(context => itemBuilder =>
        {
            itemBuilder.OpenComponent<AdsSpinEdit<decimal>>(46);
            itemBuilder.AddAttribute(47, "name", "factor_spinedit");
            itemBuilder.AddAttribute(48, "ReadOnly", Controller.GetIsFormReadOnly());
            itemBuilder.AddAttribute(49, "Value", Controller.EditModel.Factor);
            itemBuilder.AddAttribute(50, "ValueChanged", EventCallback.Factory.Create<decimal>(this, newValue => Controller.EditModel.Factor = newValue));
            itemBuilder.AddAttribute(51, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<decimal>>)(() => Controller.EditModel.Factor));
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderToolbar(RenderTreeBuilder builder)
    {
        // The first button, placed on the left, delegates toggling the groups to
        // `CanviarEstatGroups`; nothing in this render depends on the result.
        builder.OpenComponent<DxToolbarItem>(0);
        builder.AddAttribute(1, "BeginGroup", true);
        builder.AddAttribute(2, "Name", "Activar/Desactivar Groups");
        builder.AddAttribute(3, "IconCssClass", "tb-icon fa-solid fa-eye");
        builder.AddAttribute(4, "Tooltip", Controller.BuscarTrad("Activar/Desactivar grups"));
        builder.AddAttribute(5, "AdaptiveText", Controller.BuscarTrad("A/D grups"));
        builder.AddAttribute(6, "Alignment", ToolbarItemAlignment.Left);
        builder.AddAttribute(7, "Click", EventCallback.Factory.Create<ToolbarItemClickEventArgs>(this, Controller.CanviarEstatGroups));
        builder.CloseComponent();

        builder.OpenComponent<DxToolbarItem>(8);
        // This button gets a fixed DOM id, "ValidationFlyoutTarget", unlike the other toolbar
        // items. It is shown only while `IsValidationFlyoutButtonVisible` is true, and each click
        // goes to `CanviarEstatValidationFlyout`.
        builder.AddAttribute(9, "Id", "ValidationFlyoutTarget");
        builder.AddAttribute(10, "BeginGroup", true);
        builder.AddAttribute(11, "Name", "Errors");
        builder.AddAttribute(12, "IconCssClass", "tb-icon fa-solid fa-circle-exclamation");
        builder.AddAttribute(13, "Tooltip", Controller.BuscarTrad("Errors"));
        builder.AddAttribute(14, "AdaptiveText", Controller.BuscarTrad("Errors"));
        builder.AddAttribute(15, "Alignment", ToolbarItemAlignment.Right);
        builder.AddAttribute(16, "Click", EventCallback.Factory.Create<ToolbarItemClickEventArgs>(this, Controller.CanviarEstatValidationFlyout));
        builder.AddAttribute(17, "RenderStyle", ButtonRenderStyle.Warning);
        builder.AddAttribute(18, "RenderStyleMode", ToolbarItemRenderStyleMode.Contained);
        builder.AddAttribute(19, "Visible", Controller.IsValidationFlyoutButtonVisible);
        builder.CloseComponent();

        builder.OpenComponent<DxToolbarItem>(20);
        builder.AddAttribute(21, "BeginGroup", true);
        builder.AddAttribute(22, "Name", "Guardar");
        builder.AddAttribute(23, "Text", Controller.BuscarTrad("Guardar"));
        builder.AddAttribute(24, "RenderStyle", ButtonRenderStyle.Primary);
        builder.AddAttribute(25, "AdaptiveText", Controller.BuscarTrad("Guardar"));
        builder.AddAttribute(26, "Alignment", ToolbarItemAlignment.Right);
        builder.AddAttribute(27, "Enabled", Controller.GetCanSave());
        // Save has no `Click` handler. `SubmitFormOnClick` submits the enclosing `EditForm`, so
        // saving always passes through validation first and then reaches `HandleValidSubmitAsync`
        // or `HandleInvalidSubmitAsync`. `GetCanSave` can block it entirely.
        builder.AddAttribute(28, "SubmitFormOnClick", true);
        builder.CloseComponent();

        builder.OpenComponent<DxToolbarItem>(29);
        builder.AddAttribute(30, "BeginGroup", true);
        builder.AddAttribute(31, "Name", "Tancar");
        builder.AddAttribute(32, "Text", Controller.BuscarTrad("Tancar"));
        builder.AddAttribute(33, "RenderStyle", ButtonRenderStyle.Secondary);
        builder.AddAttribute(34, "AdaptiveText", Controller.BuscarTrad("Tancar"));
        builder.AddAttribute(35, "Alignment", ToolbarItemAlignment.Right);
        // Tancar calls `TancarFormAsync` directly, not the popup's `OnClosing` route. Any
        // unsaved-changes handling for this button has to happen inside that method.
        builder.AddAttribute(36, "Click", EventCallback.Factory.Create<ToolbarItemClickEventArgs>(this, Controller.TancarFormAsync));
        builder.CloseComponent();
    }
}

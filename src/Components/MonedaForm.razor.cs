/*
 * Builds, in code rather than markup, an edit form for the controller's EditModel. A loading panel
 * wraps an EditForm that holds a toolbar, a validation flyout and a tabbed layout, and a
 * close-confirmation popup and a delete-confirmation popup render beside the panel. Every shown
 * value, visibility flag and translated caption is read from Controller at render time, and every
 * event callback goes back to a Controller method, so the component keeps no state of its own.
 * Controller.ActiveTabIndex is shared state: the tab control writes it, and the toolbar reads it
 * to decide which buttons appear. Each fragment method is handed on as a RenderFragment delegate
 * and runs when its parent component renders its child content, and its sequence numbers are fixed
 * literals or offsets from a fixed base, so each position keeps the same number on every render.
 */
using System;
using System.Linq.Expressions;
using Blazored.FluentValidation;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using MyApp.BlazorComponents;
using MyApp.BlazorComponents.DialogsWindows;
using MyApp.BlazorComponents.Navigation;
using MyApp.Monedes.StdFormPlugin.Data;
using MyApp.Monedes.StdFormPlugin.Data.Models;

namespace MyApp.Monedes.StdFormPlugin.Components
{
    /// <summary>
    /// Has no markup file; all output comes from the BuildRenderTree override below, and Controller
    /// is inherited from MonedaFormBase.
    /// </summary>
    public class MonedaForm : MonedaFormBase
    {
        public MonedaForm()
        {
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Renders nothing, not even the popups, until both Controller and its EditModel exist;
            // the fragment methods below dereference EditModel with no further null checks.
            if (Controller == null || Controller.EditModel == null)
                return;

            // With IsContentVisible false, the form is hidden while the panel shows, which happens
            // while IsLoadingForm is true. ChildContent is a delegate, so BuildEditForm runs when
            // the panel renders its content, not at this point.
            builder.OpenComponent<DxLoadingPanel>(0);
            builder.AddComponentParameter(1, "Visible", Controller.IsLoadingForm);
            builder.AddComponentParameter(2, "Text", Controller.BuscarTrad("Carregant"));
            builder.AddComponentParameter(3, "CssClass", "w-100 h-75");
            builder.AddComponentParameter(4, "IsContentVisible", false);
            builder.AddComponentParameter(5, "ChildContent", (RenderFragment)BuildEditForm);
            builder.CloseComponent();

            // The popups are siblings of the loading panel, not part of its content, so their
            // rendering does not depend on IsLoadingForm.
            BuildTancarPopup(builder);
            BuildEliminarPopup(builder);
        }

        private void BuildEditForm(RenderTreeBuilder builder)
        {
            // Nothing here submits the form directly: the Guardar toolbar button submits it, after
            // which EditForm validates the model and calls HandleValidSubmitAsync or
            // HandleInvalidSubmitAsync with its EditContext.
            builder.OpenComponent<EditForm>(6);
            builder.AddComponentParameter(7, "name", "moneda_form");
            builder.AddComponentParameter(8, "Model", Controller.EditModel);
            builder.AddComponentParameter(9, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, Controller.HandleValidSubmitAsync));
            builder.AddComponentParameter(10, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, Controller.HandleInvalidSubmitAsync));
            // The EditContext argument is ignored and the same BuildFormContent fragment is
            // returned every time; child editors and the validation summary reach that context
            // through the cascading value EditForm provides.
            builder.AddComponentParameter(11, "ChildContent", (RenderFragment<EditContext>)(editFormContext => BuildFormContent));
            builder.CloseComponent();
        }

        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AdsPageToolbar>(12);
            builder.AddComponentParameter(13, "Title", Controller.SetejaToolbarTitle());
            builder.AddComponentParameter(14, "ChildContent", (RenderFragment)BuildToolbarItems);
            builder.CloseComponent();

            // The open state lives in Controller.IsValidationFlyoutOpen; the Errors toolbar button
            // calls CanviarEstatValidationFlyout, and the flyout's close event calls
            // TancarValidationFlyout. ValidationSummary lists the messages held by the cascaded
            // EditContext.
            builder.OpenComponent<ValidationFlyout>(70);
            builder.AddComponentParameter(71, "IsOpen", Controller.IsValidationFlyoutOpen);
            builder.AddComponentParameter(72, "FlyoutIsClosed", EventCallback.Factory.Create(this, Controller.TancarValidationFlyout));
            builder.AddComponentParameter(73, "ChildContent", (RenderFragment)(flyout =>
            {
                flyout.OpenComponent<ValidationSummary>(74);
                flyout.CloseComponent();
            }));
            builder.CloseComponent();

            // Numbering restarts at 76 after the flyout block; the toolbar items use at most 68,
            // so the ranges never collide.
            builder.OpenComponent<DxFormLayout>(76);
            builder.AddComponentParameter(77, "CaptionPosition", CaptionPosition.Vertical);
            builder.AddComponentParameter(78, "CssClass", "w-100");
            builder.AddComponentParameter(79, "ChildContent", (RenderFragment)BuildLayoutContent);
            builder.CloseComponent();
        }

        private void BuildToolbarItems(RenderTreeBuilder builder)
        {
            // On the first tab all five buttons appear; on any other tab only Tancar does. Tancar
            // gets base 53 in one branch and 61 in the other, so switching tabs makes the renderer
            // replace that item instead of updating it in place.
            if (Controller.ActiveTabIndex == 0)
            {
                builder.OpenComponent<DxToolbarItem>(15);
                builder.AddComponentParameter(16, "BeginGroup", true);
                builder.AddComponentParameter(17, "Name", "Activar/Desactivar Groups");
                builder.AddComponentParameter(18, "IconCssClass", "tb-icon fa-solid fa-eye");
                builder.AddComponentParameter(19, "Tooltip", Controller.BuscarTrad("Activar/Desactivar grups"));
                builder.AddComponentParameter(20, "AdaptiveText", Controller.BuscarTrad("A/D grups"));
                builder.AddComponentParameter(21, "Alignment", ToolbarItemAlignment.Left);
                builder.AddComponentParameter(22, "Click", EventCallback.Factory.Create<ToolbarItemClickEventArgs>(this, Controller.CanviarEstatGroups));
                builder.CloseComponent();

                builder.OpenComponent<DxToolbarItem>(23);
                // Gives the Errors button a fixed element id; whether it shows at all follows
                // IsValidationFlyoutButtonVisible at render time.
                builder.AddComponentParameter(24, "Id", "ValidationFlyoutTarget");
                builder.AddComponentParameter(25, "BeginGroup", true);
                builder.AddComponentParameter(26, "Name", "Errors");
                builder.AddComponentParameter(27, "IconCssClass", "tb-icon fa-solid fa-circle-exclamation");
                builder.AddComponentParameter(28, "Tooltip", Controller.BuscarTrad("Errors"));
                builder.AddComponentParameter(29, "AdaptiveText", Controller.BuscarTrad("Errors"));
                builder.AddComponentParameter(30, "Alignment", ToolbarItemAlignment.Right);
                builder.AddComponentParameter(31, "Click", EventCallback.Factory.Create<ToolbarItemClickEventArgs>(this, Controller.CanviarEstatValidationFlyout));
                builder.AddComponentParameter(32, "RenderStyle", ButtonRenderStyle.Danger);
                builder.AddComponentParameter(33, "RenderStyleMode", ToolbarItemRenderStyleMode.Plain);
                builder.AddComponentParameter(34, "Visible", Controller.IsValidationFlyoutButtonVisible);
                builder.CloseComponent();

                // Has no Click handler: SubmitFormOnClick submits the enclosing EditForm, which
                // routes to the submit handlers. GetCanSave() is read at render time, so the
                // enabled state only changes on a re-render.
                builder.OpenComponent<DxToolbarItem>(35);
                builder.AddComponentParameter(36, "BeginGroup", true);
                builder.AddComponentParameter(37, "Name", "Guardar");
                builder.AddComponentParameter(38, "Text", Controller.BuscarTrad("Guardar"));
                builder.AddComponentParameter(39, "RenderStyle", ButtonRenderStyle.Success);
                builder.AddComponentParameter(40, "AdaptiveText", Controller.BuscarTrad("Guardar"));
                builder.AddComponentParameter(41, "Alignment", ToolbarItemAlignment.Right);
                builder.AddComponentParameter(42, "Enabled", Controller.GetCanSave());
                builder.AddComponentParameter(43, "SubmitFormOnClick", true);
                builder.CloseComponent();

                // Click calls EliminarModelAsync; the confirmation popup is a separate component,
                // shown while MostrarEliminarModelPopupVisible is true.
                builder.OpenComponent<DxToolbarItem>(44);
                builder.AddComponentParameter(45, "BeginGroup", true);
                builder.AddComponentParameter(46, "Name", "Eliminar");
                builder.AddComponentParameter(47, "Text", Controller.BuscarTrad("Eliminar"));
                builder.AddComponentParameter(48, "RenderStyle", ButtonRenderStyle.Danger);
                builder.AddComponentParameter(49, "AdaptiveText", Controller.BuscarTrad("Eliminar"));
                builder.AddComponentParameter(50, "Alignment", ToolbarItemAlignment.Right);
                builder.AddComponentParameter(51, "Enabled", Controller.IsEliminarModelButtonEnabled);
                builder.AddComponentParameter(52, "Click", EventCallback.Factory.Create<ToolbarItemClickEventArgs>(this, Controller.EliminarModelAsync));
                builder.CloseComponent();

                AddTancarItem(builder, 53);
            }
            else
            {
                AddTancarItem(builder, 61);
            }
        }

        /// <summary>
        /// Uses eight sequence numbers, sequence through sequence+7, so base 53 covers 53–60 and
        /// base 61 covers 61–68. Adding a parameter here needs a gap before the next literal, 70.
        /// The click goes to TancarFormAsync, and the unsaved-changes popup appears only while
        /// GetTancarPopupVisible() is true.
        /// </summary>
        private void AddTancarItem(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenComponent<DxToolbarItem>(sequence);
            builder.AddComponentParameter(sequence + 1, "BeginGroup", true);
            builder.AddComponentParameter(sequence + 2, "Name", "Tancar");
            builder.AddComponentParameter(sequence + 3, "Text", Controller.BuscarTrad("Tancar"));
            builder.AddComponentParameter(sequence + 4, "RenderStyle", ButtonRenderStyle.Secondary);
            builder.AddComponentParameter(sequence + 5, "AdaptiveText", Controller.BuscarTrad("Tancar"));
            builder.AddComponentParameter(sequence + 6, "Alignment", ToolbarItemAlignment.Right);
            builder.AddComponentParameter(sequence + 7, "Click", EventCallback.Factory.Create<ToolbarItemClickEventArgs>(this, Controller.TancarFormAsync));
            builder.CloseComponent();
        }

        private void BuildLayoutContent(RenderTreeBuilder builder)
        {
            // DisableAssemblyScanning stops the library from searching assemblies for validator
            // types, so a validator for EditModel has to come from another lookup the library
            // supports. The validator attaches to the EditForm's cascaded EditContext.
            builder.OpenComponent<FluentValidationValidator>(80);
            builder.AddComponentParameter(81, "DisableAssemblyScanning", true);
            builder.CloseComponent();

            builder.OpenComponent<DxFormLayoutTabPages>(83);
            // OnDemand builds a tab's content the first time that tab becomes active.
            // ActiveTabIndex and ActiveTabIndexChanged bind both ways to
            // Controller.ActiveTabIndex; the callback targets this component, so it re-renders and
            // the toolbar follows the new tab.
            builder.AddComponentParameter(84, "RenderMode", TabsRenderMode.OnDemand);
            builder.AddComponentParameter(85, "ActiveTabIndex", Controller.ActiveTabIndex);
            builder.AddComponentParameter(86, "ActiveTabIndexChanged", EventCallback.Factory.Create<int>(this, value => Controller.ActiveTabIndex = value));
            builder.AddComponentParameter(87, "ChildContent", (RenderFragment)BuildTabPages);
            builder.CloseComponent();
        }

        private void BuildTabPages(RenderTreeBuilder builder)
        {
            // The first tab holds the general group with the editable fields.
            builder.OpenComponent<DxFormLayoutTabPage>(88);
            builder.AddComponentParameter(89, "Caption", Controller.BuscarTrad("Formulari"));
            builder.AddComponentParameter(90, "ChildContent", (RenderFragment)BuildGeneralGroup);
            builder.CloseComponent();

            // Numbering jumps to 155 because 91–153 are taken by the general group and its five
            // items. The tab is shown only while GetDependentTabsVisible() is true, and its grid
            // receives Controller.RootModel rather than EditModel.
            builder.OpenComponent<DxFormLayoutTabPage>(155);
            builder.AddComponentParameter(156, "Id", "canvis-tab");
            builder.AddComponentParameter(157, "Visible", Controller.GetDependentTabsVisible());
            builder.AddComponentParameter(158, "Caption", Controller.BuscarTrad("Canvis"));
            builder.AddComponentParameter(159, "ColSpanMd", 12);
            builder.AddComponentParameter(160, "ChildContent", (RenderFragment)(tab =>
            {
                tab.OpenComponent<MonedaCanviGrid>(161);
                tab.AddComponentParameter(162, "RootModel", Controller.RootModel);
                tab.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildGeneralGroup(RenderTreeBuilder builder)
        {
            // The header template ignores the group info it receives and always renders the
            // translated caption as emphasised text inside a bordered div.
            builder.OpenComponent<DxFormLayoutGroup>(91);
            builder.AddComponentParameter(92, "ColSpanMd", 12);
            builder.AddComponentParameter(93, "HeaderTemplate", (RenderFragment<IFormLayoutGroupInfo>)(context => header =>
            {
                header.OpenElement(94, "div");
                header.AddAttribute(95, "class", "p-2 border-bottom");
                header.OpenElement(96, "em");
                header.AddContent(97, Controller.BuscarTrad("General"));
                header.CloseElement();
                header.CloseElement();
            }));
            builder.AddComponentParameter(98, "Items", (RenderFragment)BuildGeneralItems);
            builder.CloseComponent();
        }

        private void BuildGeneralItems(RenderTreeBuilder builder)
        {
            // Only Codi passes a caption CSS class and uses GetIsCodiReadOnly(); the other text
            // boxes use GetIsFormReadOnly(). The bases leave room for the helpers' offsets: text
            // boxes use sequence to sequence+10 (99–109, 111–121, 122–132), and spin edits use
            // sequence to sequence+9 (133–142, 144–153).
            AddTextBoxItem(builder, 99, "Codi", "required-caption", "codi_textbox", Controller.GetIsCodiReadOnly(),
                Controller.EditModel.CodiMoneda, value => Controller.EditModel.CodiMoneda = value,
                () => Controller.EditModel.CodiMoneda);

            AddTextBoxItem(builder, 111, "Nom", null, "nommoneda_textbox", Controller.GetIsFormReadOnly(),
                Controller.EditModel.NomMoneda, value => Controller.EditModel.NomMoneda = value,
                () => Controller.EditModel.NomMoneda);

            AddTextBoxItem(builder, 122, "Signe", null, "signe_textbox", Controller.GetIsFormReadOnly(),
                Controller.EditModel.Signe, value => Controller.EditModel.Signe = value,
                () => Controller.EditModel.Signe);

            // The spin edits pass no read-only flag, because AddSpinEditItem reads
            // GetIsFormReadOnly() itself.
            AddSpinEditItem(builder, 133, "Decimal import", "decimalimport_spinedit",
                Controller.EditModel.DecimalImport, value => Controller.EditModel.DecimalImport = value,
                () => Controller.EditModel.DecimalImport);

            AddSpinEditItem(builder, 144, "Decimal preu", "decimalpreu_spinedit",
                Controller.EditModel.DecimalPreu, value => Controller.EditModel.DecimalPreu = value,
                () => Controller.EditModel.DecimalPreu);
        }

        /// <summary>
        /// Text is the value read at render time, TextChanged writes each edit back into EditModel
        /// through setText, and TextExpression lets Blazor's validation identify which model
        /// property the box edits, so its messages and field state land on the right field.
        /// </summary>
        private void AddTextBoxItem(RenderTreeBuilder builder, int sequence, string caption, string captionCssClass,
            string name, bool readOnly, string text, Action<string> setText, Expression<Func<string>> textExpression)
        {
            builder.OpenComponent<AdsFormLayoutItem>(sequence);
            builder.AddComponentParameter(sequence + 1, "Caption", Controller.BuscarTrad(caption));
            builder.AddComponentParameter(sequence + 2, "ColSpanMd", 2);
            // When there is no class, offset +3 is skipped and the remaining offsets stay where
            // they are, so each parameter keeps the same sequence number on every render.
            if (captionCssClass != null)
                builder.AddComponentParameter(sequence + 3, "CaptionCssClass", captionCssClass);
            // The lambda captures sequence, name, readOnly, text and the delegates from this call,
            // so the nested editor shows the values read during the render that created it.
            builder.AddComponentParameter(sequence + 4, "ChildContent", (RenderFragment<object>)(context => item =>
            {
                item.OpenComponent<AdsTextBox>(sequence + 5);
                item.AddComponentParameter(sequence + 6, "name", name);
                item.AddComponentParameter(sequence + 7, "ReadOnly", readOnly);
                item.AddComponentParameter(sequence + 8, "Text", text);
                item.AddComponentParameter(sequence + 9, "TextChanged", EventCallback.Factory.Create<string>(this, setText));
                item.AddComponentParameter(sequence + 10, "TextExpression", textExpression);
                item.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Follows the same pattern as AddTextBoxItem for int values but has no caption-class
        /// parameter, so it uses one offset fewer. The read-only state comes from
        /// GetIsFormReadOnly(), evaluated when the item's content renders.
        /// </summary>
        private void AddSpinEditItem(RenderTreeBuilder builder, int sequence, string caption, string name,
            int value, Action<int> setValue, Expression<Func<int>> valueExpression)
        {
            builder.OpenComponent<AdsFormLayoutItem>(sequence);
            builder.AddComponentParameter(sequence + 1, "Caption", Controller.BuscarTrad(caption));
            builder.AddComponentParameter(sequence + 2, "ColSpanMd", 2);
            builder.AddComponentParameter(sequence + 3, "ChildContent", (RenderFragment<object>)(context => item =>
            {
                item.OpenComponent<AdsSpinEdit<int>>(sequence + 4);
                item.AddComponentParameter(sequence + 5, "name", name);
                item.AddComponentParameter(sequence + 6, "ReadOnly", Controller.GetIsFormReadOnly());
                item.AddComponentParameter(sequence + 7, "Value", value);
                item.AddComponentParameter(sequence + 8, "ValueChanged", EventCallback.Factory.Create<int>(this, setValue));
                item.AddComponentParameter(sequence + 9, "ValueExpression", valueExpression);
                item.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildTancarPopup(RenderTreeBuilder builder)
        {
            // Visible while GetTancarPopupVisible() is true; Si calls OnAcceptTancarAsync and No
            // calls OnRejectTancarAsync, each with the bool the popup passes.
            builder.OpenComponent<AdsMessagePopup>(163);
            builder.AddComponentParameter(164, "Visible", Controller.GetTancarPopupVisible());
            builder.AddComponentParameter(165, "HeaderText", Controller.BuscarTrad("Tancar"));
            builder.AddComponentParameter(166, "BodyText", Controller.BuscarTrad("Hi han canvis sense guardar, està segur que vol sortir?"));
            builder.AddComponentParameter(167, "PrimaryText", Controller.BuscarTrad("Si"));
            builder.AddComponentParameter(168, "SecondaryText", Controller.BuscarTrad("No"));
            builder.AddComponentParameter(169, "OnClickPrimary", EventCallback.Factory.Create<bool>(this, Controller.OnAcceptTancarAsync));
            builder.AddComponentParameter(170, "OnClickSecondary", EventCallback.Factory.Create<bool>(this, Controller.OnRejectTancarAsync));
            builder.CloseComponent();
        }

        private void BuildEliminarPopup(RenderTreeBuilder builder)
        {
            // Visible while MostrarEliminarModelPopupVisible is true; Si calls
            // OnAcceptEliminarModelAsync and No calls OnRejectEliminarModelAsync.
            builder.OpenComponent<AdsDeleteMessagePopup>(171);
            builder.AddComponentParameter(172, "Visible", Controller.MostrarEliminarModelPopupVisible);
            builder.AddComponentParameter(173, "HeaderText", Controller.BuscarTrad("Eliminar"));
            builder.AddComponentParameter(174, "BodyText", Controller.BuscarTrad("Vol eliminar aquest registre?"));
            builder.AddComponentParameter(175, "PrimaryText", Controller.BuscarTrad("Si"));
            builder.AddComponentParameter(176, "SecondaryText", Controller.BuscarTrad("No"));
            builder.AddComponentParameter(177, "OnClickPrimary", EventCallback.Factory.Create<bool>(this, Controller.OnAcceptEliminarModelAsync));
            builder.AddComponentParameter(178, "OnClickSecondary", EventCallback.Factory.Create<bool>(this, Controller.OnRejectEliminarModelAsync));
            builder.CloseComponent();
        }
    }
}

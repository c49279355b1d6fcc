// Stand-in for MyApp.BlazorComponents.DialogsWindows and .Navigation (not served here): popups, flyout and toolbars as plain HTML.
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace MyApp.BlazorComponents.DialogsWindows
{
    public class AdsFormPopup : ComponentBase
    {
        [Parameter] public bool Visible { get; set; }
        [Parameter] public string? HeaderText { get; set; }
        [Parameter] public EventCallback<PopupClosingEventArgs> OnClosing { get; set; }
        [Parameter] public EventCallback<bool> OnSaving { get; set; }
        [Parameter] public RenderFragment? ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            if (Visible)
                b.Modal(this, HeaderText, c =>
                {
                    c.Btn(this, null, "popup-close", "btn-close", "×", () => OnClosing.InvokeAsync(new()));
                    c.AddContent(0, ChildContent);
                });
        }
    }

    public class AdsMessagePopup : ComponentBase
    {
        [Parameter] public bool Visible { get; set; }
        [Parameter] public string? HeaderText { get; set; }
        [Parameter] public string? BodyText { get; set; }
        [Parameter] public string? PrimaryText { get; set; }
        [Parameter] public string? SecondaryText { get; set; }
        [Parameter] public EventCallback<bool> OnClickPrimary { get; set; }
        [Parameter] public EventCallback<bool> OnClickSecondary { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            if (Visible)
                b.Modal(this, HeaderText, c =>
                {
                    c.OpenElement(0, "p");
                    c.AddContent(1, BodyText);
                    c.CloseElement();
                    c.Btn(this, null, "popup-primary", "btn btn-primary", PrimaryText, () => OnClickPrimary.InvokeAsync(true));
                    c.Btn(this, null, "popup-secondary", "btn btn-secondary", SecondaryText, () => OnClickSecondary.InvokeAsync(false));
                });
        }
    }

    public class AdsDeleteMessagePopup : AdsMessagePopup { }

    public class ValidationFlyout : ComponentBase
    {
        [Parameter] public bool IsOpen { get; set; }
        [Parameter] public EventCallback FlyoutIsClosed { get; set; }
        [Parameter] public RenderFragment? ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            if (IsOpen)
                b.Div("validation-flyout border p-2", c =>
                {
                    c.Btn(this, null, "flyout-close", "btn-close", "×", () => FlyoutIsClosed.InvokeAsync());
                    c.AddContent(0, ChildContent);
                });
        }
    }
}

namespace MyApp.BlazorComponents.Navigation
{
    public class AdsPopupToolbar : ComponentBase
    {
        protected string? Heading;

        [Parameter] public RenderFragment? ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            b.OpenElement(0, "div");
            b.AddAttribute(1, "class", "ads-toolbar d-flex gap-1 p-1 border-bottom");
            if (Heading != null)
            {
                b.OpenElement(2, "strong");
                b.AddAttribute(3, "class", "me-auto");
                b.AddContent(4, Heading);
                b.CloseElement();
            }
            b.AddContent(5, ChildContent);
            b.CloseElement();
        }
    }

    public class AdsPageToolbar : AdsPopupToolbar
    {
        [Parameter] public string? Title { get => Heading; set => Heading = value; }
    }
}

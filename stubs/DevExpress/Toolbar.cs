// Stand-in for DevExpress.Blazor (not served here): a toolbar item as a plain button, and the event args of toolbar and popup.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace DevExpress.Blazor;

public enum ToolbarItemAlignment { Left, Right }
public enum ButtonRenderStyle { Primary, Secondary, Success, Warning, Danger }
public enum ToolbarItemRenderStyleMode { Contained, Plain }

public class ToolbarItemClickEventArgs { }
public class PopupClosingEventArgs { public bool Cancel { get; set; } }

public class DxToolbarItem : ComponentBase
{
    [Parameter] public string? Id { get; set; }
    [Parameter] public string? Name { get; set; }
    [Parameter] public string? Text { get; set; }
    [Parameter] public string? IconCssClass { get; set; }
    [Parameter] public string? Tooltip { get; set; }
    [Parameter] public string? AdaptiveText { get; set; }
    [Parameter] public bool BeginGroup { get; set; }
    [Parameter] public ToolbarItemAlignment Alignment { get; set; }
    [Parameter] public ButtonRenderStyle RenderStyle { get; set; }
    [Parameter] public ToolbarItemRenderStyleMode RenderStyleMode { get; set; }
    [Parameter] public bool Visible { get; set; } = true;
    [Parameter] public bool Enabled { get; set; } = true;
    [Parameter] public bool SubmitFormOnClick { get; set; }
    [Parameter] public EventCallback<ToolbarItemClickEventArgs> Click { get; set; }

    /// <summary>
    /// In this stub, IconCssClass, AdaptiveText, BeginGroup, Alignment and RenderStyleMode are
    /// accepted but never rendered, so the item is a bare button showing Text or else Name.
    /// DevExpress uses them to draw an icon, the text for adaptive mode, a group separator, and the
    /// item's placement and style mode.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        if (!Visible)
            return;
        b.OpenElement(0, "button");
        b.AddAttribute(1, "type", SubmitFormOnClick ? "submit" : "button");
        b.AddAttribute(2, "id", Id);
        b.AddAttribute(3, "name", Name);
        b.AddAttribute(4, "class", "btn btn-" + RenderStyle.ToString().ToLowerInvariant());
        b.AddAttribute(5, "title", Tooltip);
        b.AddAttribute(6, "disabled", !Enabled);
        if (!SubmitFormOnClick)
            b.AddAttribute(7, "onclick", EventCallback.Factory.Create(this, () => Click.InvokeAsync(new())));
        b.AddContent(8, Text ?? Name);
        b.CloseElement();
    }
}

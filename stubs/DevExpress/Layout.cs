// Stand-in for DevExpress.Blazor (not served here): loading panel and layout containers as plain divs, plus shared HTML helpers.
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DevExpress.Blazor;

public interface IFormLayoutGroupInfo { }
public enum CaptionPosition { Vertical }
public enum Orientation { Horizontal }

public class DxLoadingPanel : ComponentBase
{
    [Parameter] public bool Visible { get; set; }
    [Parameter] public string? Text { get; set; }
    [Parameter] public string? CssClass { get; set; }
    [Parameter] public bool IsContentVisible { get; set; } = true;
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.OpenElement(0, "div");
        b.AddAttribute(1, "class", CssClass);
        if (Visible)
            b.Div("loading-panel", t => t.AddContent(0, Text));
        if (!Visible || IsContentVisible)
            b.AddContent(2, ChildContent);
        b.CloseElement();
    }
}

public class DxStackLayout : ComponentBase
{
    [Parameter] public string? CssClass { get; set; }
    /// <summary>
    /// Ignored here, where Items render in one plain div; DevExpress lays the stack's items out in
    /// a row or a column by this value.
    /// </summary>
    [Parameter] public Orientation Orientation { get; set; }
    [Parameter] public RenderFragment? Items { get; set; }
    protected override void BuildRenderTree(RenderTreeBuilder b) => b.Div(CssClass, Items);
}

public class DxFormLayout : ComponentBase
{
    /// <summary>
    /// Ignored in this stub; in DevExpress it sets whether item captions sit beside or above their
    /// editors.
    /// </summary>
    [Parameter] public CaptionPosition CaptionPosition { get; set; }
    [Parameter] public string? CssClass { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }
    protected override void BuildRenderTree(RenderTreeBuilder b) => b.Div(CssClass, ChildContent);
}

public class DxFormLayoutGroup : ComponentBase, IFormLayoutGroupInfo
{
    /// <summary>
    /// Ignored here, so the fieldset takes its parent's full width; DevExpress sizes the group by
    /// this column span on medium screens.
    /// </summary>
    [Parameter] public int ColSpanMd { get; set; }
    [Parameter] public RenderFragment<IFormLayoutGroupInfo>? HeaderTemplate { get; set; }
    [Parameter] public RenderFragment? Items { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.OpenElement(0, "fieldset");
        b.AddContent(1, HeaderTemplate?.Invoke(this));
        b.Div("row", Items);
        b.CloseElement();
    }
}

internal static class H
{
    internal static void Div(this RenderTreeBuilder b, string? cls, RenderFragment? content)
    {
        b.OpenElement(10, "div");
        b.AddAttribute(11, "class", cls);
        b.AddContent(12, content);
        b.CloseElement();
    }

    internal static void Btn(this RenderTreeBuilder b, object receiver, string? id, string? name, string cls, string? text, Func<Task> click)
    {
        b.OpenElement(20, "button");
        b.AddAttribute(21, "type", "button");
        b.AddAttribute(22, "id", id);
        b.AddAttribute(23, "name", name);
        b.AddAttribute(24, "class", cls);
        b.AddAttribute(25, "onclick", EventCallback.Factory.Create(receiver, click));
        b.AddContent(26, text);
        b.CloseElement();
    }

    // An input bound through a string; after a change it tells the EditContext and shows the field's messages.
    internal static void Input<T>(this RenderTreeBuilder b, object receiver, EditContext? ec, string type, string? name,
        bool readOnly, string? value, Func<string?, Task> set, Expression<Func<T>>? field)
    {
        b.OpenElement(30, "input");
        b.AddAttribute(31, "type", type);
        b.AddAttribute(32, "name", name);
        b.AddAttribute(33, "class", "form-control");
        b.AddAttribute(34, "readonly", readOnly);
        b.AddAttribute(35, "step", type == "number" ? "any" : null);
        b.AddAttribute(36, "value", value);
        b.AddAttribute(37, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(receiver, async e =>
        {
            await set(e.Value as string);
            if (ec != null && field != null)
                ec.NotifyFieldChanged(FieldIdentifier.Create(field));
        }));
        b.CloseElement();
        if (ec != null && field != null)
        {
            b.OpenComponent<ValidationMessage<T>>(38);
            b.AddComponentParameter(39, "For", field);
            b.CloseComponent();
        }
    }

    internal static void Modal(this RenderTreeBuilder b, object who, string? header, RenderFragment body)
    {
        b.OpenElement(40, "div");
        b.AddAttribute(41, "class", "modal " + who.GetType().Name);
        b.AddAttribute(42, "style", "position:fixed;inset:0;background:#0006;z-index:1050;overflow:auto");
        // Shown inline, a popup's form sits inside the page's form: keep its submit from reaching the outer one.
        b.AddEventStopPropagationAttribute(49, "onsubmit", true);
        b.OpenElement(43, "div");
        b.AddAttribute(44, "class", "modal-content");
        b.AddAttribute(45, "style", "background:#fff;margin:5vh auto;max-width:800px;padding:1em");
        b.OpenElement(46, "h5");
        b.AddContent(47, header);
        b.CloseElement();
        b.AddContent(48, body);
        b.CloseElement();
        b.CloseElement();
    }
}

// Stand-in for MyApp.BlazorComponents (not served here): form item, text box and spin edit as plain labelled inputs.
using System.Globalization;
using System.Linq.Expressions;
using System.Numerics;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace MyApp.BlazorComponents;

public class AdsFormLayoutItem : ComponentBase
{
    [Parameter] public string? Caption { get; set; }
    [Parameter] public string? CaptionCssClass { get; set; }
    [Parameter] public int ColSpanMd { get; set; }
    [Parameter] public RenderFragment<object>? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.OpenElement(0, "div");
        b.AddAttribute(1, "class", $"col-md-{ColSpanMd} mb-2");
        b.OpenElement(2, "label");
        b.AddAttribute(3, "class", CaptionCssClass);
        b.AddContent(4, Caption);
        b.CloseElement();
        b.AddContent(5, ChildContent?.Invoke(this));
        b.CloseElement();
    }
}

public class AdsTextBox : ComponentBase
{
    [CascadingParameter] public EditContext? EditContext { get; set; }
    [Parameter] public string? Name { get; set; }
    [Parameter] public bool ReadOnly { get; set; }
    [Parameter] public string? Text { get; set; }
    [Parameter] public EventCallback<string> TextChanged { get; set; }
    [Parameter] public Expression<Func<string>>? TextExpression { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder b) =>
        b.Input(this, EditContext, "text", Name, ReadOnly, Text, s => TextChanged.InvokeAsync(s ?? ""), TextExpression);
}

public class AdsSpinEdit<T> : ComponentBase where T : INumber<T>
{
    [CascadingParameter] public EditContext? EditContext { get; set; }
    [Parameter] public string? Name { get; set; }
    [Parameter] public bool ReadOnly { get; set; }
    [Parameter] public string? Format { get; set; }
    [Parameter] public T Value { get; set; } = T.Zero;
    [Parameter] public EventCallback<T> ValueChanged { get; set; }
    [Parameter] public Expression<Func<T>>? ValueExpression { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder b) =>
        b.Input(this, EditContext, "number", Name, ReadOnly, Value.ToString(Format, CultureInfo.InvariantCulture),
            s => T.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out var v) ? ValueChanged.InvokeAsync(v) : Task.CompletedTask,
            ValueExpression);
}

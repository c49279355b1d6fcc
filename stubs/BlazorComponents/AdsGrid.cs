// Stand-in for MyApp.BlazorComponents.AdsGrid (not served here): a plain table of Data's rows under the registered columns.
using System.Collections;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace MyApp.BlazorComponents;

public class AdsGrid : ComponentBase, IGrid
{
    internal readonly List<DxGridColumn> Cols = [];

    [Parameter] public object? Data { get; set; }
    [Parameter] public IReadOnlyList<string>? KeyFieldNames { get; set; }
    [Parameter] public string? CssClass { get; set; }
    [Parameter] public RenderFragment? Columns { get; set; }

    internal void Add(DxGridColumn column)
    {
        Cols.Add(column);
        StateHasChanged();
    }

    private static object? Field(object row, string? name) => name == null ? null : row.GetType().GetProperty(name)?.GetValue(row);

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.OpenComponent<CascadingValue<AdsGrid>>(0);
        b.AddComponentParameter(1, "Value", this);
        b.AddComponentParameter(2, "IsFixed", true);
        b.AddComponentParameter(3, "ChildContent", Columns);
        b.CloseComponent();

        b.OpenElement(4, "table");
        b.AddAttribute(5, "class", "table " + CssClass);
        b.OpenElement(6, "thead");
        b.OpenElement(7, "tr");
        foreach (var column in Cols)
        {
            b.OpenElement(8, "th");
            b.AddContent(9, (column as DxGridDataColumn)?.Caption);
            b.CloseElement();
        }
        b.CloseElement();
        b.CloseElement();

        b.OpenElement(10, "tbody");
        var rows = (Data as IEnumerable)?.Cast<object>() ?? [];
        var sort = Cols.OfType<DxGridDataColumn>().Where(c => c.SortIndex >= 0).MinBy(c => c.SortIndex);
        if (sort != null)
            rows = rows.OrderBy(r => Field(r, sort.FieldName));
        foreach (var row in rows)
        {
            b.OpenElement(11, "tr");
            b.AddAttribute(12, "data-key", KeyFieldNames == null ? null : string.Join("|", KeyFieldNames.Select(k => Field(row, k))));
            foreach (var column in Cols)
            {
                b.OpenElement(13, "td");
                if (column is DxGridCommandColumn command)
                    b.AddContent(14, command.CellDisplayTemplate?.Invoke(new(row)));
                else
                    b.AddContent(15, Field(row, ((DxGridDataColumn)column).FieldName));
                b.CloseElement();
            }
            b.CloseElement();
        }
        b.CloseElement();
        b.CloseElement();
    }
}

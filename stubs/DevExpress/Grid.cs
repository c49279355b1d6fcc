// Stand-in for DevExpress.Blazor (not served here): grid columns that only register with the enclosing AdsGrid.
using Microsoft.AspNetCore.Components;
using MyApp.BlazorComponents;

namespace DevExpress.Blazor;

public interface IGrid { }
public enum GridColumnSortOrder { Ascending }

public class GridCommandColumnCellDisplayTemplateContext(object dataItem)
{
    public object DataItem { get; } = dataItem;
}

public abstract class DxGridColumn : ComponentBase, IDisposable
{
    [CascadingParameter] public AdsGrid? Grid { get; set; }
    [Parameter] public string? Width { get; set; }

    protected override void OnInitialized() => Grid?.Add(this);

    public void Dispose() => Grid?.Cols.Remove(this);
}

public class DxGridDataColumn : DxGridColumn
{
    [Parameter] public string? Caption { get; set; }
    [Parameter] public string? FieldName { get; set; }
    [Parameter] public int SortIndex { get; set; } = -1;
    /// <summary>
    /// Only Ascending exists in this stub's enum, and AdsGrid never reads SortOrder; DevExpress
    /// also offers None and Descending.
    /// </summary>
    [Parameter] public GridColumnSortOrder SortOrder { get; set; }
    [Parameter] public bool FilterRowEditorVisible { get; set; } = true;
}

public class DxGridCommandColumn : DxGridColumn
{
    [Parameter] public RenderFragment<GridCommandColumnCellDisplayTemplateContext>? CellDisplayTemplate { get; set; }
}

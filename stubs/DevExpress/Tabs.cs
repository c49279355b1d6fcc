// Stand-in for DevExpress.Blazor (not served here): form layout tabs as header buttons, rendering only the active page.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace DevExpress.Blazor;

public enum TabsRenderMode { OnDemand }

public class DxFormLayoutTabPages : ComponentBase
{
    internal readonly List<DxFormLayoutTabPage> Pages = [];

    /// <summary>
    /// Ignored here, so only the active page is ever rendered; DevExpress also has a mode that
    /// renders every page.
    /// </summary>
    [Parameter] public TabsRenderMode RenderMode { get; set; }
    [Parameter] public int ActiveTabIndex { get; set; }
    [Parameter] public EventCallback<int> ActiveTabIndexChanged { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }

    internal void Refresh() => StateHasChanged();

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.OpenElement(0, "div");
        b.AddAttribute(1, "class", "nav nav-tabs");
        for (var i = 0; i < Pages.Count; i++)
        {
            var index = i;
            if (Pages[i].Visible)
                b.Btn(this, Pages[i].Id ?? "tab-" + i, null, i == ActiveTabIndex ? "nav-link active" : "nav-link",
                    Pages[i].Caption, () => { ActiveTabIndex = index; return ActiveTabIndexChanged.InvokeAsync(index); });
        }
        b.CloseElement();
        b.OpenComponent<CascadingValue<DxFormLayoutTabPages>>(2);
        b.AddComponentParameter(3, "Value", this);
        b.AddComponentParameter(4, "IsFixed", true);
        b.AddComponentParameter(5, "ChildContent", ChildContent);
        b.CloseComponent();
    }
}

public class DxFormLayoutTabPage : ComponentBase, IDisposable
{
    private string? _header;

    [CascadingParameter] public DxFormLayoutTabPages? Tabs { get; set; }
    [Parameter] public string? Id { get; set; }
    [Parameter] public string? Caption { get; set; }
    [Parameter] public bool Visible { get; set; } = true;
    [Parameter] public int ColSpanMd { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void OnInitialized() => Tabs?.Pages.Add(this);

    // The headers are drawn by the parent, so it re-renders when this page's header changes.
    protected override void OnParametersSet()
    {
        var header = Visible + Caption;
        if (header != _header)
        {
            _header = header;
            Tabs?.Refresh();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        if (Visible && Tabs != null && Tabs.Pages.IndexOf(this) == Tabs.ActiveTabIndex)
            b.Div("tab-pane p-2", ChildContent);
    }

    public void Dispose() => Tabs?.Pages.Remove(this);
}

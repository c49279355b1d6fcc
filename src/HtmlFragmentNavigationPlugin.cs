/*
 * Supplies the host with a single fixed navigation entry. The list is built once in the
 * constructor and reused on every call, so all callers share the same list instance.
 */
namespace MyApp.Monedes.StdFormPlugin;

public sealed class HtmlFragmentNavigationPlugin : MyApp.NavigationPlugin.Abstractions.INavigationPlugin
{
    private readonly System.Collections.Generic.IReadOnlyList<MyApp.NavigationPlugin.Abstractions.NavigationItem> _navigationItems;

    public HtmlFragmentNavigationPlugin() => _navigationItems =
        [
            new MyApp.NavigationPlugin.Abstractions.NavigationItem(groupId: "TERCERS", order: 0, displayName: "Monedes form", path: "monedes_form", icon: string.Empty)
        ];

    /// <summary>
    /// Nothing is awaited here: Task.FromResult wraps the cached list in an already-completed task.
    /// </summary>
    public System.Threading.Tasks.Task<System.Collections.Generic.IReadOnlyList<MyApp.NavigationPlugin.Abstractions.NavigationItem>> GetNavigationItemsAsync()
        => System.Threading.Tasks.Task.FromResult(result: _navigationItems);
}

// Stand-in for MyApp.NavigationPlugin.Abstractions (not served here): menu entries a plug-in gives the host.
namespace MyApp.NavigationPlugin.Abstractions;

public interface INavigationPlugin { Task<IReadOnlyList<NavigationItem>> GetNavigationItemsAsync(); }

public class NavigationItem(string groupId, int order, string displayName, string path, string icon)
{
    public string GroupId { get; } = groupId;
    public int Order { get; } = order;
    public string DisplayName { get; } = displayName;
    public string Path { get; } = path;
    public string Icon { get; } = icon;
}

/*
 * Component whose render tree is empty, so it renders no markup.
 */
namespace MyApp.Monedes.StdFormPlugin;

public class _Imports : Microsoft.AspNetCore.Components.ComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
    }
}

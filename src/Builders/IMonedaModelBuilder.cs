using MyApp.Monedes.StdFormPlugin.Data.Models;

namespace MyApp.Monedes.StdFormPlugin.Builders;

/// <summary>
/// Builds MonedaModel instances for the director.
/// </summary>
public interface IMonedaModelBuilder
{
    void Reset();
    MonedaModel GetModel();
}

/*
 * Director for the Moneda model builder; it receives an IMonedaModelBuilder only through the
 * set-only Builder property and keeps it in a private field.
 */
using MyApp.Monedes.StdFormPlugin.Data.Models;
using MyApp.Monedes.StdSharedPlugin.Data.Requests;

namespace MyApp.Monedes.StdFormPlugin.Builders;

public class MonedaModelDirector
{
    #region Properties

    private IMonedaModelBuilder builder;
    public IMonedaModelBuilder Builder { set { builder = value; } }

    #endregion
    #region Constructors

    public MonedaModelDirector()
    {
    }
    #endregion
    #region Methods

    public void BuildMinimal()
    {
    }
    #endregion
}

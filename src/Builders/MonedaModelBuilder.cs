/*
 * Builds MonedaModel objects one at a time: GetModel marks the held model as new and clean, hands
 * it out, then resets, so the next call starts from a fresh instance.
 */
using MyApp.Monedes.StdFormPlugin.Data.Models;
using MyApp.Monedes.StdSharedPlugin.Data.Requests;

namespace MyApp.Monedes.StdFormPlugin.Builders;

public class MonedaModelBuilder : IMonedaModelBuilder
{
    #region Properties

    private MonedaModel _model = new MonedaModel();

    #endregion
    #region Constructors

    public MonedaModelBuilder()
    {
        Reset();
    }

    #endregion
    #region Methods

    public void Reset()
    {
        _model = new MonedaModel();
    }

    public MonedaModel GetModel()
    {
        var model = _model;
        model.SetIsNew();
        model.SetIsClean();
        Reset();
        return model;
    }
    #endregion
}

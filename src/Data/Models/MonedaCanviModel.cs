using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MyApp.Monedes.StdFormPlugin.Data.Models;

/// <summary>
/// The exchange rate being edited; any change raises PropertyChanged.
/// </summary>
public class MonedaCanviModel : INotifyPropertyChanged
{
    #region Properties

    /// <summary>
    /// Codes start empty, never null.
    /// </summary>
    private string _codiMonedaOrigen = string.Empty;
    private string _codiMonedaDesti = string.Empty;
    private int _decimalsMonedaOrigen;
    private int _decimalsMonedaDesti;
    private decimal _canvi;
    private decimal _factor;

    public string CodiMonedaOrigen { get => _codiMonedaOrigen; set => Set(ref _codiMonedaOrigen, value); }
    public string CodiMonedaDesti { get => _codiMonedaDesti; set => Set(ref _codiMonedaDesti, value); }
    public int DecimalsMonedaOrigen { get => _decimalsMonedaOrigen; set => Set(ref _decimalsMonedaOrigen, value); }
    public int DecimalsMonedaDesti { get => _decimalsMonedaDesti; set => Set(ref _decimalsMonedaDesti, value); }
    public decimal Canvi { get => _canvi; set => Set(ref _canvi, value); }
    public decimal Factor { get => _factor; set => Set(ref _factor, value); }

    public event PropertyChangedEventHandler? PropertyChanged;

    #endregion
    #region Methods

    /// <summary>
    /// Equal values raise nothing, so assigning an unchanged value is not reported as a change.
    /// Unlike MonedaModel, this model keeps no IsDirty flag.
    /// </summary>
    private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
    {
        if (EqualityComparer<T>.Default.Equals(field, value)) return;
        field = value;
        // The name comes from CallerMemberName, so Set must be called from inside the property
        // setter.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion
}

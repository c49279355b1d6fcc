using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MyApp.Monedes.StdFormPlugin.Data.Models;

/// <summary>
/// The currency being edited; any change marks it dirty and raises PropertyChanged.
/// </summary>
public class MonedaModel : INotifyPropertyChanged
{
    #region Properties

    private Guid _id;
    private string _codiMoneda = string.Empty;
    private string _nomMoneda = string.Empty;
    private string _signe = string.Empty;
    private int _decimalImport;
    private int _decimalPreu;

    public Guid Id { get => _id; set => Set(ref _id, value); }
    public string CodiMoneda { get => _codiMoneda; set => Set(ref _codiMoneda, value); }
    public string NomMoneda { get => _nomMoneda; set => Set(ref _nomMoneda, value); }
    public string Signe { get => _signe; set => Set(ref _signe, value); }
    public int DecimalImport { get => _decimalImport; set => Set(ref _decimalImport, value); }
    public int DecimalPreu { get => _decimalPreu; set => Set(ref _decimalPreu, value); }

    /// <summary>
    /// Set only through SetIsNew. The mapping ignores it, so a loaded record is not new.
    /// </summary>
    public bool IsNew { get; private set; }
    /// <summary>
    /// Any changed property sets it, and only SetIsClean clears it. The form controller gates
    /// saving on its own flag instead.
    /// </summary>
    public bool IsDirty { get; private set; }

    public event PropertyChangedEventHandler? PropertyChanged;

    #endregion
    #region Methods

    /// <summary>
    /// There is no way back to false, so a cloned model stays new.
    /// </summary>
    public void SetIsNew() => IsNew = true;
    public void SetIsClean() => IsDirty = false;

    private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
    {
        if (EqualityComparer<T>.Default.Equals(field, value)) return;
        field = value;
        // Set before the event fires, so handlers already see IsDirty as true.
        IsDirty = true;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion
}

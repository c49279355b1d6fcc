namespace MyApp.Monedes.StdFormPlugin.Data.Models;

/// <summary>
/// The currency being edited, handed to the exchange-rate grid and popup.
/// </summary>
public class MonedaRootModel
{
    public Guid Id { get; set; }
    public string CodiMoneda { get; set; } = string.Empty;
}

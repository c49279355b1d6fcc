namespace MyApp.Monedes.StdSharedPlugin.Data.Dtos;

/// <summary>
/// Key of a currency.
/// </summary>
public class MonedaPkeysDto
{
    public string CodiMoneda { get; set; } = string.Empty;
}

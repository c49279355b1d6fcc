namespace MyApp.Monedes.StdSharedPlugin.Data.Requests;

/// <summary>
/// Key of an exchange rate: origin and target currency codes.
/// </summary>
public record MonedaCanviPkeysReq()
{
    public string CodiMonedaOrigen { get; init; } = string.Empty;
    public string CodiMonedaDesti { get; init; } = string.Empty;
}

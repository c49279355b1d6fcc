namespace MyApp.Monedes.StdFormPlugin.Data.Responses;

/// <summary>
/// Result of a currency delete; ResultMessage starts empty, never null.
/// </summary>
public record EliminarMonedaRes()
{
    public int ResultCode { get; init; }
    public string ResultMessage { get; init; } = string.Empty;
}

using MyApp.Monedes.StdSharedPlugin.Data.Dtos;

namespace MyApp.Monedes.StdFormPlugin.Data.Responses;

/// <summary>
/// Result of a new currency; on success Id and PkeysDto name the saved record.
/// </summary>
public record AltaMonedaRes()
{
    public int ResultCode { get; init; }
    public string ResultMessage { get; init; } = string.Empty;
    public Guid Id { get; init; }
    public MonedaPkeysDto PkeysDto { get; init; } = new();
}

/*
 * Reply record implementing IModificarRes: a numeric ResultCode plus a message that defaults to
 * empty.
 */
using MyApp.Application.Infrastructure.Interfaces.Commands;

namespace MyApp.Monedes.StdFormPlugin.Data.Responses;

public record ModificarMonedaCanviRes() : IModificarRes
{
    public int ResultCode { get; init; }
    public string ResultMessage { get; init; } = string.Empty;
}

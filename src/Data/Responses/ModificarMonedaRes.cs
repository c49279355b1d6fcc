/*
 * Same shape as ModificarMonedaCanviRes, kept as a distinct type for ModificarMonedaReq replies.
 */
using MyApp.Application.Infrastructure.Interfaces.Commands;

namespace MyApp.Monedes.StdFormPlugin.Data.Responses;

public record ModificarMonedaRes() : IModificarRes
{
    public int ResultCode { get; init; }
    public string ResultMessage { get; init; } = string.Empty;
}

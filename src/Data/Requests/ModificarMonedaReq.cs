/*
 * Same fields as AltaMonedaReq, but a separate record type, so MediatR sends it to the handler
 * that returns Result<ModificarMonedaRes>.
 */
using MediatR;
using MyApp.Application.Infrastructure.Interfaces.Commands;
using MyApp.Common.Wrapper;
using MyApp.Monedes.StdFormPlugin.Data.Responses;

namespace MyApp.Monedes.StdFormPlugin.Data.Requests;

public record ModificarMonedaReq() : IRequest<Result<ModificarMonedaRes>>, IFeatureReq
{
    public string CodiMoneda { get; init; } = string.Empty;
    public string NomMoneda { get; init; } = string.Empty;
    public string Signe { get; init; } = string.Empty;
    /// <summary>
    /// An unset decimal count stays 0.
    /// </summary>
    public int DecimalImport { get; init; }
    public int DecimalPreu { get; init; }
}

/*
 * MediatR request record answered with Result<AltaMonedaRes> and tagged IFeatureReq; its values
 * are fixed once set through an object initializer.
 */
using MediatR;
using MyApp.Application.Infrastructure.Interfaces.Commands;
using MyApp.Common.Wrapper;
using MyApp.Monedes.StdFormPlugin.Data.Responses;

namespace MyApp.Monedes.StdFormPlugin.Data.Requests;

public record AltaMonedaReq() : IRequest<Result<AltaMonedaRes>>, IFeatureReq
{
    /// <summary>
    /// Text fields default to empty rather than null when left out of the initializer.
    /// </summary>
    public string CodiMoneda { get; init; } = string.Empty;
    public string NomMoneda { get; init; } = string.Empty;
    public string Signe { get; init; } = string.Empty;
    public int DecimalImport { get; init; }
    public int DecimalPreu { get; init; }
}

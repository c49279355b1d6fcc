/*
 * MediatR request tagged IFeatureReq that carries only CodiMoneda; its handler answers with
 * Result<EliminarMonedaRes>.
 */
using MediatR;
using MyApp.Application.Infrastructure.Interfaces.Commands;
using MyApp.Common.Wrapper;
using MyApp.Monedes.StdFormPlugin.Data.Responses;

namespace MyApp.Monedes.StdFormPlugin.Data.Requests;

public record EliminarMonedaReq() : IRequest<Result<EliminarMonedaRes>>, IFeatureReq
{
    public string CodiMoneda { get; init; } = string.Empty;
}

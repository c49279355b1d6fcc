using MediatR;
using MyApp.Common.Wrapper;
using MyApp.Monedes.StdFormPlugin.Data.Models;

namespace MyApp.Monedes.StdFormPlugin.Data.Requests;

/// <summary>
/// Loads one currency by Id; Data is null when no currency has that Id.
/// </summary>
public record ObtenirMonedaModificarReq() : IRequest<Result<MonedaModel>>
{
    public Guid Id { get; init; }
}

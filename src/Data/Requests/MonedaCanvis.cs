/*
 * Two MediatR requests: one code yields queryable tabular rows, and an origin and destination code
 * pair yields one model, each wrapped in Result.
 */
using System.Linq;
using MediatR;
using MyApp.Common.Wrapper;
using MyApp.Monedes.StdFormPlugin.Data.Responses;
using MyApp.Monedes.StdFormPlugin.Data.Models;

namespace MyApp.Monedes.StdFormPlugin.Data.Requests;

public record ObtenirMonedaCanvisTabularReq() : IRequest<Result<IQueryable<ObtenirMonedaCanviTabularRes>>>
{
	public string CodiMoneda { get; init; } = string.Empty;
}



public record ObtenirMonedaCanviModificarReq() : IRequest<Result<MonedaCanviModel>>
{
	/// <summary>
	/// Both codes default to empty, not null, when left unset.
	/// </summary>
	public string CodiMonedaOrigen { get; init; } = string.Empty;
	public string CodiMonedaDesti { get; init; } = string.Empty;
}

using Dotnetsvcs.DbCtx.Abstractions;
using MyApp.Domain.Entities;
using MyApp.Monedes.StdFormPlugin.Data.Responses;
using System.Linq.Expressions;

namespace MyApp.Monedes.StdFormPlugin.Data.Projections;

/// <summary>
/// An Expression, not a Func, so Select stays on IQueryable.
/// </summary>
public interface IMonedaCanviTabularProj
{
    Task<Expression<Func<MonedaCanvi, ObtenirMonedaCanviTabularRes>>> GetToDtoDataAsync(IDbCtxWrapper ctx);
}

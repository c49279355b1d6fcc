using Dotnetsvcs.DbCtx.Abstractions;
using MyApp.Domain.Entities;
using MyApp.Monedes.StdFormPlugin.Data.Responses;
using System.Linq.Expressions;

namespace MyApp.Monedes.StdFormPlugin.Data.Projections;

/// <summary>
/// Projects an exchange rate to its grid row.
/// </summary>
public class MonedaCanviTabularProj : IMonedaCanviTabularProj
{
    /// <summary>
    /// ctx is not used; the expression depends on no data.
    /// </summary>
    public Task<Expression<Func<MonedaCanvi, ObtenirMonedaCanviTabularRes>>> GetToDtoDataAsync(IDbCtxWrapper ctx)
    {
        // Only plain member copies, so the query provider can translate the expression into a
        // column list.
        Expression<Func<MonedaCanvi, ObtenirMonedaCanviTabularRes>> expr = c => new ObtenirMonedaCanviTabularRes
        {
            Id = c.Id,
            CodiMonedaOrigen = c.CodiMonedaOrigen,
            CodiMonedaDesti = c.CodiMonedaDesti,
            DecimalsMonedaOrigen = c.DecimalsMonedaOrigen,
            DecimalsMonedaDesti = c.DecimalsMonedaDesti,
            Canvi = c.Canvi,
            Factor = c.Factor
        };
        // Already complete; no database access happens here.
        return Task.FromResult(expr);
    }
}

/*
 * Builds a query over the exchange-rate rows for one currency, shapes them into tabular rows
 * sorted by target currency, and returns the query without running it. Handle routes the request
 * through the base ExecuteHandlerAsync at read-committed isolation, using the delegate set in the
 * constructor, which leads to MainHandleAsync. There a new projection from the injected factory
 * asynchronously supplies, with access to the context, the expression that shapes each row. The
 * remaining overrides localize database result codes and log exceptions.
 */
using Dotnetsvcs.DbCtx.Abstractions;
using Dotnetsvcs.Svc.Abstractions;
using MediatR;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using MyApp.Application.Abstractions;
using MyApp.Application.Features.MonedaCanviFeatures.Specifications;
using MyApp.Application.Infrastructure.DbMessages;
using MyApp.Common.Wrapper;
using MyApp.Domain.Entities;
using MyApp.Monedes.StdFormPlugin.Data.Projections;
using MyApp.Monedes.StdFormPlugin.Data.Responses;
using MyApp.Monedes.StdFormPlugin.Data.Requests;
using MyApp.Monedes.StdFormPlugin.Infrastructure;
using MyApp.Monedes.StdSharedPlugin.App.Translations;

namespace MyApp.Monedes.StdFormPlugin.Queries;

public class ObtenirMonedaCanvisTabularReqHandler :
    QueryableReqHandlerBase<ObtenirMonedaCanvisTabularReq, ObtenirMonedaCanviTabularRes>,
    IRequestHandler<ObtenirMonedaCanvisTabularReq, Result<IQueryable<ObtenirMonedaCanviTabularRes>>>
{
    private ILogger<ObtenirMonedaCanvisTabularReqHandler> _logger;
    private IProjectionFactory<IMonedaCanviTabularProj> _projection;

    private IStringLocalizer<MonedesTranslation> _myTrad;

    public ObtenirMonedaCanvisTabularReqHandler(IDbCtxWrapperFactory dbCtxWrapperFactory,
        IStringLocalizer<MonedesTranslation> trad, IProjectionFactory<IMonedaCanviTabularProj> projection, ILogger<ObtenirMonedaCanvisTabularReqHandler> logger) : base(dbCtxWrapperFactory)
    {
        _logger = logger ?? throw new ArgumentNullException("Logger not injected!");
        _myTrad = trad ?? throw new ArgumentNullException("Trad not injected!");
        _projection = projection ?? throw new ArgumentNullException("Projection not injected!");
        // Handle passes this delegate to the base class, so it must be set here before any request
        // is handled.
        MainHandleDelegate = MainHandleAsync;
        MethodInvoker = "ObtenirMonedaCanvisTabularReqHandler";
    }

    public async Task<Result<IQueryable<ObtenirMonedaCanviTabularRes>>> Handle(ObtenirMonedaCanvisTabularReq req,
        CancellationToken cancellationToken)
    {
        return await ExecuteHandlerAsync(req, System.Data.IsolationLevel.ReadCommitted, MainHandleDelegate,
            cancellationToken);
    }


    public async Task<Result<IQueryable<ObtenirMonedaCanviTabularRes>>> MainHandleAsync(
        ObtenirMonedaCanvisTabularReq req, IDbCtxWrapper ctx, Dotnetsvcs.DbCtx.Abstractions.Transactions.ITxWrapper tx,
        CancellationToken cancellationToken)
    {
        // A fresh projection instance is created for each request.
        var projection = _projection.Create();
        var projectionExpr = await projection.GetToDtoDataAsync(ctx);

        // The set is read without change tracking. Where, Select and OrderBy only compose the
        // IQueryable, so the database is queried when the caller enumerates result. The ordering
        // is applied to CodiMonedaDesti on the projected rows.
        var result = ctx.SetAsNoTracking<MonedaCanvi>().Where(new GetMonedaCanvisSpc(req.CodiMoneda).ToExpression()).Select(projectionExpr)
            .OrderBy(c => c.CodiMonedaDesti);

        return await SuccedResponseAsync(result);
    }


    public override string GetTranslation(int dbResult)
    {
        return _myTrad.GetString(DbResultsMap.GetDbMessageMap(dbResult));
    }

    public override void LogError(Exception ex, string message)
    {
        _logger.LogError(ex, message);
    }
}

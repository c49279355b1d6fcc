/*
 * Loads the single exchange-rate row for one source and target currency pair and returns it mapped
 * to a form model for editing. Handle hands the request to the base ExecuteHandlerAsync under
 * read-committed isolation, passing MainHandleDelegate, which the constructor points at
 * MainHandleAsync. That method queries through the supplied context, maps any match with
 * AutoMapper and wraps the outcome with SuccedResponseAsync. GetTranslation and LogError override
 * base hooks, turning a database result code into localized text and writing exceptions to the
 * injected logger.
 */
using AutoMapper;
using Dotnetsvcs.DbCtx.Abstractions;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using MyApp.Application.Abstractions;
using MyApp.Application.Features.MonedaCanviFeatures.Specifications;
using MyApp.Application.Infrastructure.DbMessages;
using MyApp.Common.Wrapper;
using MyApp.Domain.Entities;
using MyApp.Monedes.StdFormPlugin.Data.Models;
using MyApp.Monedes.StdFormPlugin.Data.Requests;
using MyApp.Monedes.StdFormPlugin.Infrastructure;
using MyApp.Monedes.StdSharedPlugin.App.Translations;

namespace MyApp.Monedes.StdFormPlugin.Queries;

public class ObtenirMonedaCanviModificarReqHandler :
    SingleReqHandlerBase<ObtenirMonedaCanviModificarReq, MonedaCanviModel>,
    IRequestHandler<ObtenirMonedaCanviModificarReq, Result<MonedaCanviModel>>
{
    private ILogger<ObtenirMonedaCanviModificarReqHandler> _logger;

    private IStringLocalizer<MonedesTranslation> _myTrad;
    private IMapper _mapper;

    public ObtenirMonedaCanviModificarReqHandler(IDbCtxWrapperFactory dbCtxWrapperFactory, IStringLocalizer<MonedesTranslation> trad, ILogger<ObtenirMonedaCanviModificarReqHandler> logger, IMapper  mapper) : base(dbCtxWrapperFactory)
    {
        _logger = logger ?? throw new ArgumentNullException("Logger not injected!");
        _myTrad = trad ?? throw new ArgumentNullException("Trad not injected!");
        _mapper = mapper ?? throw new ArgumentNullException("Mapper not injected!");

        // Handle passes this delegate rather than calling MainHandleAsync directly, so it has to
        // be assigned here before any request arrives.
        MainHandleDelegate = MainHandleAsync;
        MethodInvoker = "ObtenirMonedaCanviModificarReqHandler";
    }

    public async Task<Result<MonedaCanviModel>> Handle(ObtenirMonedaCanviModificarReq req,
        CancellationToken cancellationToken)
    {
        return await ExecuteHandlerAsync(req, System.Data.IsolationLevel.ReadCommitted, MainHandleDelegate,
            cancellationToken);
    }


    public async Task<Result<MonedaCanviModel>> MainHandleAsync(ObtenirMonedaCanviModificarReq req, IDbCtxWrapper ctx,
        Dotnetsvcs.DbCtx.Abstractions.Transactions.ITxWrapper tx, CancellationToken cancellationToken)
    {
        MonedaCanviModel? model = null;
        // The specification builds the filter from both currency codes, and FirstOrDefaultAsync
        // yields the first match or null when the pair has no row. This set is read with change
        // tracking, unlike the no-tracking set the tabular query uses.
        MonedaCanvi? canvi = await ctx.Set<MonedaCanvi>().Where(new GetMonedaCanviSpc(req.CodiMonedaOrigen, req.CodiMonedaDesti).ToExpression())
            .FirstOrDefaultAsync(cancellationToken);
        if (canvi != null)
        {
            model = _mapper.Map<MonedaCanviModel>(canvi);
        }

        // When no row matched, model is still null and is handed on as null.
        return await SuccedResponseAsync(model);
    }

    public override string GetTranslation(int dbResult)
    {
        // The numeric database result is first mapped to a message key, and that key is then
        // looked up in the Monedes translations.
        return _myTrad.GetString(DbResultsMap.GetDbMessageMap(dbResult));
    }

    public override void LogError(Exception ex, string message)
    {
        _logger.LogError(ex, message);
    }
}

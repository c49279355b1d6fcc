/*
 * Answers a MediatR request for one currency by Id. Handle runs MainHandleAsync through
 * ExecuteHandlerAsync under ReadCommitted, which supplies the context and transaction and turns
 * any exception into a failed result carrying the translated -2 message. MainHandleAsync maps the
 * found entity to MonedaModel and wraps it as a success, with null Data when no row matches.
 * GetTranslation and LogError supply the messages and logging the base class calls.
 */
using AutoMapper;
using Dotnetsvcs.DbCtx.Abstractions;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using MyApp.Application.Infrastructure.DbMessages;
using MyApp.Common.Wrapper;
using MyApp.Domain.Entities;
using MyApp.Monedes.StdFormPlugin.Data.Models;
using MyApp.Monedes.StdFormPlugin.Data.Requests;
using MyApp.Monedes.StdFormPlugin.Infrastructure;
using MyApp.Monedes.StdSharedPlugin.App.Translations;

namespace MyApp.Monedes.StdFormPlugin.Queries;

/// <summary>
/// Loads one currency, chosen by its Id, for the edit and clone forms.
/// </summary>
public class ObtenirMonedaModificarReqHandler :
    SingleReqHandlerBase<ObtenirMonedaModificarReq, MonedaModel>,
    IRequestHandler<ObtenirMonedaModificarReq, Result<MonedaModel>>
{
    private ILogger<ObtenirMonedaModificarReqHandler> _logger;

    private IStringLocalizer<MonedesTranslation> _myTrad;
    private IMapper _mapper;

    public ObtenirMonedaModificarReqHandler(IDbCtxWrapperFactory dbCtxWrapperFactory, IStringLocalizer<MonedesTranslation> trad, ILogger<ObtenirMonedaModificarReqHandler> logger, IMapper mapper) : base(dbCtxWrapperFactory)
    {
        _logger = logger ?? throw new ArgumentNullException("Logger not injected!");
        _myTrad = trad ?? throw new ArgumentNullException("Trad not injected!");
        _mapper = mapper ?? throw new ArgumentNullException("Mapper not injected!");

        // Handle hands this delegate to ExecuteHandlerAsync. MethodInvoker is the text LogError
        // receives when the delegate throws.
        MainHandleDelegate = MainHandleAsync;
        MethodInvoker = "ObtenirMonedaModificarReqHandler";
    }

    public async Task<Result<MonedaModel>> Handle(ObtenirMonedaModificarReq req, CancellationToken cancellationToken)
    {
        return await ExecuteHandlerAsync(req, System.Data.IsolationLevel.ReadCommitted, MainHandleDelegate,
            cancellationToken);
    }

    public async Task<Result<MonedaModel>> MainHandleAsync(ObtenirMonedaModificarReq req, IDbCtxWrapper ctx,
        Dotnetsvcs.DbCtx.Abstractions.Transactions.ITxWrapper tx, CancellationToken cancellationToken)
    {
        MonedaModel? model = null;
        // FirstOrDefaultAsync gives null when no row has this Id, so a missing currency is not an
        // exception here.
        Moneda? moneda = await ctx.SetAsNoTracking<Moneda>().Where(m => m.Id == req.Id)
            .FirstOrDefaultAsync(cancellationToken);
        // Sense moneda la resposta és correcta amb Data null
        if (moneda != null)
        {
            model = _mapper.Map<MonedaModel>(moneda);
        }

        return await SuccedResponseAsync(model);
    }

    public override string GetTranslation(int dbResult)
    {
        // The count picks a message key through DbResultsMap, and the localizer turns the key into
        // text; a key with no translation comes back unchanged as the key itself.
        return _myTrad.GetString(DbResultsMap.GetDbMessageMap(dbResult));
    }

    public override void LogError(Exception ex, string message)
    {
        _logger.LogError(ex, message);
    }
}

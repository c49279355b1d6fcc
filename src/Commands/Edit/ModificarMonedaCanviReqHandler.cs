/*
 * Changes the exchange rate from one currency to another. Handle gives the request and
 * MainHandleAsync to the base ExecuteHandlerAsync at ReadCommitted isolation. MainHandleAsync
 * validates the request and loads the origin Moneda by CodiMonedaOrigen. It passes the destination
 * code, both decimal counts, the rate and the factor to that Moneda's ModificarCanvi, then saves
 * and commits or rolls back. The rate is reached only through the origin currency, so no separate
 * MonedaCanvi lookup is made.
 */
using Dotnetsvcs.DbCtx.Abstractions;
using Dotnetsvcs.DbCtx.Abstractions.Transactions;
using FluentValidation;
using MediatR;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using MyApp.Application.Infrastructure.DbMessages;
using MyApp.Common.Wrapper;
using MyApp.Monedes.StdFormPlugin.Data.Requests;
using MyApp.Monedes.StdFormPlugin.Data.Responses;
using MyApp.Monedes.StdFormPlugin.Infrastructure;
using MyApp.Monedes.StdSharedPlugin.App.Translations;
using System.Data;

using MyApp.Domain.Entities;

namespace MyApp.Monedes.StdFormPlugin.Commands.Edit;

internal class ModificarMonedaCanviReqHandler : ModificarReqHandlerBase<MonedaCanvi, ModificarMonedaCanviReq, ModificarMonedaCanviRes>, IRequestHandler<ModificarMonedaCanviReq, Result<ModificarMonedaCanviRes>>
{
    #region Properties

    private ILogger<ModificarMonedaCanviReqHandler> _logger;
    private IStringLocalizer<MonedesTranslation> _myTrad;
    private IValidator<ModificarMonedaCanviReq> _validator;

    #endregion
    #region Constructors

    public ModificarMonedaCanviReqHandler(
        IDbCtxWrapperFactory dbCtxWrapperFactory,
        ILogger<ModificarMonedaCanviReqHandler> logger,
        IStringLocalizer<MonedesTranslation> trad,
        IValidator<ModificarMonedaCanviReq> validator
    ) : base(dbCtxWrapperFactory)
    {
        _logger = logger ?? throw new ArgumentNullException("Logger not injected!");
        _myTrad = trad ?? throw new ArgumentNullException("Trad not injected!");
        _validator = validator ?? throw new ArgumentNullException("Validator not injected!");

        MainHandleDelegate = MainHandleAsync;
        MethodInvoker = "ModificarMonedaCanviReqHandler";
    }

    #endregion
    #region Methods

    // Method to hande interface
    public async Task<Result<ModificarMonedaCanviRes>> Handle(ModificarMonedaCanviReq req, CancellationToken cancellationToken)
    {
        return await ExecuteHandlerAsync(req, IsolationLevel.ReadCommitted, MainHandleDelegate, cancellationToken);
    }

    // Creates the main delegate
    public async Task<Result<ModificarMonedaCanviRes>> MainHandleAsync(ModificarMonedaCanviReq req, IDbCtxWrapper ctx, ITxWrapper tx, CancellationToken cancellationToken)
    {
        var validationResult = await _validator.ValidateAsync(req);
        if (!validationResult.IsValid )
        {
            // Failed validation returns -1 here, with no database access.
            return await FailedResponseAsync(-1);
        }

        //Vigila que la moneda origen existeix
        var moneda = await ctx.FindAsync<Moneda>( req.CodiMonedaOrigen );
        // A missing origin currency is reported as not found.
        if (moneda == null) return await FailedResponseAsync(NotFoundDbResult);

        // The change goes through the loaded origin Moneda; no separate Update or Add call is made
        // before the save.
        ModificarCanvi(moneda, req);

        // The save result is stored in DbIResult, which IsDbSuccess checks here and
        // CreateFailedResponse later copies.
        DbIResult = await ctx.SaveChangesAsync(cancellationToken);
        if (IsDbSuccess(DbIResult))
        {
            await tx.CommitAsync();
            return await SuccedResponseAsync();
        }
        
        await tx.RollbackAsync();
        // A save that does not count as a success is rolled back, and its result is returned as
        // the failure code.
        return await FailedResponseAsync(DbIResult);
    }

    public override ModificarMonedaCanviRes CreateSuccedResponse(string message)
    {
        // ResultCode 1 marks success; no key or Id is included.
        return new ModificarMonedaCanviRes()
        {
            ResultCode = 1,
            ResultMessage = message
        };
    }

    public override ModificarMonedaCanviRes CreateFailedResponse(string message)
    {
        // ResultCode is read from the DbIResult field rather than passed in.
        return new ModificarMonedaCanviRes()
        {
            ResultCode = DbIResult,
            ResultMessage = message
        };
    }

    public override string GetTranslation(int dbResult)
    {
        // Maps the db result to a message key through DbResultsMap, then localizes it.
        return _myTrad.GetString(DbResultsMap.GetDbMessageMap(dbResult));
    }

    public override void LogError(Exception ex, string message)
    {
        _logger.LogError(ex, message);
    }

    /// <summary>
    /// Keeps the request-to-domain mapping in one place: the destination currency is given by code
    /// only, and the request's decimals for both sides, rate and factor are passed on unchanged.
    /// </summary>
    private MonedaCanvi ModificarCanvi(Moneda moneda, ModificarMonedaCanviReq req )
    {
        return moneda.ModificarCanvi( req.CodiMonedaDesti, req.DecimalsMonedaOrigen, req.DecimalsMonedaDesti,req.Canvi, req.Factor );
    }

    #endregion
}

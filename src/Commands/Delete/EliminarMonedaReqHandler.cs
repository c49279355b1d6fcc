/*
 * Deletes a currency identified by its code. Handle passes the request and MainHandleAsync to the
 * base ExecuteHandlerAsync at ReadCommitted isolation. MainHandleAsync validates the request,
 * looks the currency up with FindAsync, removes it and saves. It commits on a successful save and
 * rolls back otherwise. The failed response takes its code from DbIResult, which the save step
 * stores.
 */
using Dotnetsvcs.DbCtx.Abstractions;
using Dotnetsvcs.DbCtx.Abstractions.Transactions;
using MediatR;
using MyApp.Common.Wrapper;
using MyApp.Monedes.StdFormPlugin.Data.Requests;
using MyApp.Monedes.StdFormPlugin.Data.Responses;
using MyApp.Monedes.StdFormPlugin.Infrastructure;
using MyApp.Monedes.StdSharedPlugin.App.Translations;
using System.Data;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using FluentValidation;
using MyApp.Application.Infrastructure.DbMessages;

using MyApp.Domain.Entities;

namespace MyApp.Monedes.StdFormPlugin.Commands.Delete;

internal class EliminarMonedaReqHandler : EliminarReqHandlerBase<Moneda, EliminarMonedaReq, EliminarMonedaRes>, IRequestHandler<EliminarMonedaReq, Result<EliminarMonedaRes>>
{
    #region Properties

    private ILogger<EliminarMonedaReqHandler> _logger;
    private IStringLocalizer<MonedesTranslation> _myTrad;
    private IValidator<EliminarMonedaReq> _validator;

    #endregion
    #region Constructors

    public EliminarMonedaReqHandler(
        IDbCtxWrapperFactory dbCtxWrapperFactory,
        ILogger<EliminarMonedaReqHandler> logger,
        IStringLocalizer<MonedesTranslation> trad,
        IValidator<EliminarMonedaReq> validator
    ) : base(dbCtxWrapperFactory)
    {
        _logger = logger ?? throw new ArgumentNullException("Logger not injected!");
        _myTrad = trad ?? throw new ArgumentNullException("Trad not injected!");
        _validator = validator ?? throw new ArgumentNullException("Validator not injected!");

        MainHandleDelegate = MainHandleAsync;
        MethodInvoker = "EliminarMonedaReqHandler";
    }

    #endregion
    #region Methods

    // Method to hande interface
    public async Task<Result<EliminarMonedaRes>> Handle(EliminarMonedaReq req, CancellationToken cancellationToken)
    {
        return await ExecuteHandlerAsync(req, IsolationLevel.ReadCommitted, MainHandleDelegate, cancellationToken);
    }

    // Creates the main delegate
    public async Task<Result<EliminarMonedaRes>> MainHandleAsync(EliminarMonedaReq req, IDbCtxWrapper ctx, ITxWrapper tx, CancellationToken cancellationToken)
    {
        var validationResult = await _validator.ValidateAsync(req);
        if (!validationResult.IsValid)
        {
            // A request that fails validation ends here with -1, before any lookup or delete.
            return await FailedResponseAsync(-1);
        }

        // Vigilar que la moneda existeix
        var moneda = await ctx.FindAsync<Moneda>(req.CodiMoneda);
        // An unknown code is not an error in the save itself; it is answered as not found and no
        // delete is done.
        if (moneda == null) return await FailedResponseAsync(NotFoundDbResult);

        // The removal is written by the SaveChangesAsync call that follows, and that call's result
        // decides between commit and rollback.
        ctx.Remove(moneda);
        // DbIResult is shared with the base class: IsDbSuccess tests it here, and
        // CreateFailedResponse later copies it into ResultCode.
        DbIResult = await ctx.SaveChangesAsync(cancellationToken);

        if (IsDbSuccess(DbIResult))
        {
            await tx.CommitAsync();
            return await SuccedResponseAsync();
        }

        // When the save does not count as a success, the transaction is rolled back and the save
        // result becomes the failure code.
        await tx.RollbackAsync();
        return await FailedResponseAsync(DbIResult);
    }

    public override EliminarMonedaRes CreateSuccedResponse(string message)
    {
        // ResultCode 1 marks success; unlike the create response, no Id or key is returned.
        return new EliminarMonedaRes()
        {
            ResultCode = 1,
            ResultMessage = message
        };
    }

    public override EliminarMonedaRes CreateFailedResponse(string message)
    {
        return new EliminarMonedaRes()
        {
            ResultCode = DbIResult,
            ResultMessage = message
        };
    }

    public override string GetTranslation(int dbResult)
    {
        // Looks the db result up in DbResultsMap to get a message key, then localizes it with the
        // currency translations.
        return _myTrad.GetString(DbResultsMap.GetDbMessageMap(dbResult));
    }

    public override void LogError(Exception ex, string message)
    {
        _logger.LogError(ex, message);
    }

    #endregion
}

/*
 * Checks a currency-change edit request: the source and target decimal counts must each lie in the
 * inclusive range 0 to 4, and each rule fails with its own localized message.
 */
using FluentValidation;
using Microsoft.Extensions.Localization;
using MyApp.Monedes.StdFormPlugin.Data.Requests;
using MyApp.Monedes.StdSharedPlugin.App.Translations;

namespace MyApp.Monedes.StdFormPlugin.Validators.Canvis;

public class ModificarMonedaCanviReqValidator : AbstractValidator<ModificarMonedaCanviReq>
{
    public ModificarMonedaCanviReqValidator(IStringLocalizer<MonedesTranslation> localizer)
    {
        // For example, 0 and 4 pass while 5 or -1 fail. The message text itself serves as the
        // localizer key.
        RuleFor(request => request.DecimalsMonedaOrigen)
            .Must(x => (x >= 0) && (x <= 4))
            .WithMessage(x => localizer["Decimals moneda origen ha de ser 0 a 4!"]);

        RuleFor(request => request.DecimalsMonedaDesti)
            .Must(x => (x >= 0) && (x <= 4))
            .WithMessage(x => localizer["Decimals moneda destí ha de ser 0 a 4!"]);
    }
}

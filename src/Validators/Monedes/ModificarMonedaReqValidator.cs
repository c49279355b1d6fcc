/*
 * Validates a ModificarMonedaReq with the same rules and localizer keys as AltaMonedaReqValidator.
 * The code is required and at most 3 characters, the name at most 30, the sign at most 3, and both
 * decimal counts run from 0 to 4.
 */
using FluentValidation;

namespace MyApp.Monedes.StdFormPlugin.Validators.Monedes;

public class ModificarMonedaReqValidator : AbstractValidator<Data.Requests.ModificarMonedaReq>
{
    public ModificarMonedaReqValidator(Microsoft.Extensions.Localization.IStringLocalizer<MyApp.Monedes.StdSharedPlugin.App.Translations.MonedesTranslation> localizer)
    {
        RuleFor(request => request.CodiMoneda)
            .Must(x => !string.IsNullOrWhiteSpace(x))
            .WithMessage(x => localizer["Codi és un camp obligatori!"])
            .MaximumLength(3)
            .WithMessage(x => localizer["Codi ha de tenir màxim 3 caràcters"])
            ;

        RuleFor(request => request.NomMoneda)
            .MaximumLength(30)
            .WithMessage(x => localizer["Nom ha de tenir màxim 30 caràcters"])
            ;

        // An empty or null sign is accepted; only lengths above 3 fail.
        RuleFor(request => request.Signe)
            .MaximumLength(3)
            .WithMessage(x => localizer["Signe ha de tenir màxim 3 caràcters"])
            ;

        // Both bounds are inclusive: 0 and 4 pass, while -1 and 5 fail.
        RuleFor(request => request.DecimalImport)
            .Must(x => x >= 0 && x <= 4)
            .WithMessage(x => localizer["Decimals import ha de ser 0 a 4!"])
            ;

        RuleFor(request => request.DecimalPreu)
            .Must(x => x >= 0 && x <= 4)
            .WithMessage(x => localizer["Decimals preu ha de ser 0 a 4!"])
            ;
    }
}

/*
 * Validates an AltaMonedaReq. The code is required and limited to 3 characters, the name and sign
 * have length caps, and both decimal counts must lie within 0 to 4. Each failure message is
 * fetched from the injected localizer, using the shown text as the key.
 */
using FluentValidation;

namespace MyApp.Monedes.StdFormPlugin.Validators.Monedes;

public class AltaMonedaReqValidator : AbstractValidator<Data.Requests.AltaMonedaReq>
{
    public AltaMonedaReqValidator(Microsoft.Extensions.Localization.IStringLocalizer<MyApp.Monedes.StdSharedPlugin.App.Translations.MonedesTranslation> localizer)
    {
        // Both checks run by default. A null or blank code fails the first check. "ABCD" passes
        // the first check but fails the 3-character limit.
        RuleFor(request => request.CodiMoneda)
            .Must(x => !string.IsNullOrWhiteSpace(x))
            .WithMessage(x => localizer["Codi és un camp obligatori!"])
            .MaximumLength(3)
            .WithMessage(x => localizer["Codi ha de tenir màxim 3 caràcters"])
            ;

        // A null name passes, since the length check skips null values.
        RuleFor(request => request.NomMoneda)
            .MaximumLength(30)
            .WithMessage(x => localizer["Nom ha de tenir màxim 30 caràcters"])
            ;

        RuleFor(request => request.Signe)
            .MaximumLength(3)
            .WithMessage(x => localizer["Signe ha de tenir màxim 3 caràcters"])
            ;

        RuleFor(request => request.DecimalImport)
            .Must(x => x>=0 && x <= 4)
            .WithMessage(x => localizer["Decimals import ha de ser 0 a 4!"])
            ;

        RuleFor(request => request.DecimalPreu)
            .Must(x => x >= 0 && x <= 4)
            .WithMessage(x => localizer["Decimals preu ha de ser 0 a 4!"])
            ;
    }
}

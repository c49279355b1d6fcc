/*
 * Checks the validators' limits and the handlers' error codes. Each validator is resolved from the
 * container and run directly, while handler failures go through Mediator and are read from
 * Succeeded, Data.ResultCode and Messages. The rate and currency assertions depend on data that
 * exists before each test runs.
 */
using FluentValidation;
using MyApp.Monedes.StdFormPlugin.Data.Models;
using MyApp.Monedes.StdFormPlugin.Data.Requests;

namespace MonedesTests;

/// <summary>
/// The rules and error paths the screens rest on: the validators' limits and the handlers' failures, through
/// the validators and the MediatR pipeline that PluginModule registers.
/// </summary>
public class RulesTests : PluginTestBase
{
    /// <summary>
    /// GetRequiredService throws when no validator is registered for T, so a missing registration
    /// fails the test instead of passing it.
    /// </summary>
    private bool IsValid<T>(T instance) => Services.GetRequiredService<IValidator<T>>().Validate(instance).IsValid;

    /// <summary>
    /// Columns are code, name, sign, import decimals, price decimals and expected result. The first
    /// row sits on every limit at once: 3-char code, 30-char name, 3-char sign, decimals 0 and 4.
    /// Every other row breaks exactly one limit, mostly by one step, such as a 4-char code, a
    /// 31-char name or decimals of -1 or 5.
    /// </summary>
    public static TheoryData<string, string, string, int, int, bool> MonedaCases => new()
    {
        { "EUR", new string('n', 30), "€€€", 0, 4, true },
        { "", "Euro", "€", 2, 2, false },
        { "   ", "Euro", "€", 2, 2, false },
        { "EURO", "Euro", "€", 2, 2, false },
        { "EUR", new string('n', 31), "€", 2, 2, false },
        { "EUR", "Euro", "€€€€", 2, 2, false },
        { "EUR", "Euro", "€", -1, 2, false },
        { "EUR", "Euro", "€", 5, 2, false },
        { "EUR", "Euro", "€", 2, -1, false },
        { "EUR", "Euro", "€", 2, 5, false },
    };

    /// <summary>
    /// Columns are origin decimals, destination decimals and expected result. Both sides accept 0
    /// to 4, and each failing row pushes one side one step outside.
    /// </summary>
    public static TheoryData<int, int, bool> CanviCases => new()
    {
        { 0, 4, true }, { 4, 0, true }, { -1, 2, false }, { 5, 2, false }, { 2, -1, false }, { 2, 5, false },
    };

    [Theory, MemberData(nameof(MonedaCases))]
    public void MonedaModelValidator_limits(string codi, string nom, string signe, int decImport, int decPreu, bool valid) =>
        Assert.Equal(valid, IsValid(new MonedaModel { CodiMoneda = codi, NomMoneda = nom, Signe = signe, DecimalImport = decImport, DecimalPreu = decPreu }));

    [Theory, MemberData(nameof(MonedaCases))]
    public void AltaMonedaReqValidator_limits(string codi, string nom, string signe, int decImport, int decPreu, bool valid) =>
        Assert.Equal(valid, IsValid(new AltaMonedaReq { CodiMoneda = codi, NomMoneda = nom, Signe = signe, DecimalImport = decImport, DecimalPreu = decPreu }));

    [Theory, MemberData(nameof(MonedaCases))]
    public void ModificarMonedaReqValidator_limits(string codi, string nom, string signe, int decImport, int decPreu, bool valid) =>
        Assert.Equal(valid, IsValid(new ModificarMonedaReq { CodiMoneda = codi, NomMoneda = nom, Signe = signe, DecimalImport = decImport, DecimalPreu = decPreu }));

    /// <summary>
    /// "EURO" passes here although it fails in MonedaCases, so deletion only demands a non-blank
    /// code and applies no length check.
    /// </summary>
    [Theory, InlineData("EURO", true), InlineData("", false), InlineData("  ", false)]
    public void EliminarMonedaReqValidator_needs_a_code(string codi, bool valid) =>
        Assert.Equal(valid, IsValid(new EliminarMonedaReq { CodiMoneda = codi }));

    [Theory, MemberData(nameof(CanviCases))]
    public void MonedaCanviModelValidator_limits(int decOrigen, int decDesti, bool valid) =>
        Assert.Equal(valid, IsValid(new MonedaCanviModel { DecimalsMonedaOrigen = decOrigen, DecimalsMonedaDesti = decDesti }));

    [Theory, MemberData(nameof(CanviCases))]
    public void ModificarMonedaCanviReqValidator_limits(int decOrigen, int decDesti, bool valid) =>
        Assert.Equal(valid, IsValid(new ModificarMonedaCanviReq { DecimalsMonedaOrigen = decOrigen, DecimalsMonedaDesti = decDesti }));

    [Fact]
    public async Task Unknown_code_fails_on_modificar_and_eliminar()
    {
        var modificar = await Mediator.Send(new ModificarMonedaReq { CodiMoneda = "XXX", NomMoneda = "No" });
        var eliminar = await Mediator.Send(new EliminarMonedaReq { CodiMoneda = "XXX" });

        // ResultCode 0 marks a record that was not found, which is distinct from the -1 returned
        // for rejected input below.
        Assert.False(modificar.Succeeded);
        Assert.Equal(0, modificar.Data!.ResultCode);
        Assert.False(eliminar.Succeeded);
        Assert.Equal(0, eliminar.Data!.ResultCode);
        // Single also requires exactly one message, not merely that this one is present.
        Assert.Equal("No s'ha trobat el registre!", eliminar.Messages.Single());
    }

    [Fact]
    public async Task Invalid_requests_answer_minus_one_and_save_nothing()
    {
        // "ABCD" is one character over the 3-character code limit.
        var alta = await Mediator.Send(new AltaMonedaReq { CodiMoneda = "ABCD" });
        // DecimalsMonedaOrigen 5 is one past the maximum of 4, so the request is rejected even
        // though it carries a new rate of 9.
        var canvi = await Mediator.Send(new ModificarMonedaCanviReq
            { CodiMonedaOrigen = "EUR", CodiMonedaDesti = "USD", DecimalsMonedaOrigen = 5, Canvi = 9m, Factor = 1 });

        Assert.Equal(-1, alta.Data!.ResultCode);
        Assert.Equal(-1, canvi.Data!.ResultCode);
        using var db = Db();
        Assert.False(db.Monedes.Any(m => m.CodiMoneda == "ABCD"));
        // The EUR→USD rate is still 1.0850, which shows the rejected update wrote nothing.
        Assert.Equal(1.0850m, db.MonedaCanvis.Single(c => c.CodiMonedaOrigen == "EUR" && c.CodiMonedaDesti == "USD").Canvi);
    }

    [Fact]
    public async Task Tabular_query_is_ordered_and_usable_after_the_handler_returned()
    {
        var result = await Mediator.Send(new ObtenirMonedaCanvisTabularReq { CodiMoneda = "EUR" });
        // A write in between: the query's context must hold no lock.
        Assert.True((await Mediator.Send(new AltaMonedaReq { CodiMoneda = "CHF", NomMoneda = "Franc" })).Succeeded);

        // Destinations come back sorted by code. Reading Data after the intervening write also
        // shows the rows were fully loaded before the handler returned.
        Assert.Equal(["GBP", "JPY", "USD"], result.Data!.Select(c => c.CodiMonedaDesti).ToList());
    }
}

/*
 * Drives the EUR currency's rate grid and its edit popup through bUnit, then checks what was
 * stored by reading MonedaCanvi rows straight from the database. OpenEurGrid renders the grid for
 * a root model built from HostSetup.EurId and the code EUR. OpenEurRate clicks one row's edit link
 * and waits until the popup's rate input exists. Rate bypasses the markup, so each assertion sees
 * the saved row rather than what the form shows. The last test skips rendering and calls the form
 * controller resolved from the container, to check the state it keeps between two opens.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using MonedesHost;
using MyApp.Common.Enums;
using MyApp.Domain.Entities;
using MyApp.Monedes.StdFormPlugin.Components;
using MyApp.Monedes.StdFormPlugin.Controllers;
using MyApp.Monedes.StdFormPlugin.Data.Models;
using MyApp.Monedes.StdSharedPlugin.Data.Requests;

namespace MonedesTests;

/// <summary>
/// The Canvis tab of a currency and the popup that edits one exchange rate, with the popup's
/// unsaved-changes guard.
/// </summary>
public class MonedaCanvisTests : PluginTestBase
{
    private IRenderedComponent<MonedaCanviGrid> OpenEurGrid() =>
        Render<MonedaCanviGrid>(p => p.Add(g => g.RootModel, new MonedaRootModel { Id = HostSetup.EurId, CodiMoneda = "EUR" }));

    private IRenderedComponent<MonedaCanviGrid> OpenEurRate(string desti)
    {
        var grid = OpenEurGrid();
        // Rows carry a data-key of origin and target codes joined by a bar, so passing USD picks
        // the row "EUR|USD". The popup's input may not be rendered yet when Click returns, hence
        // the wait before the helper hands the component back.
        grid.Find($"tr[data-key='EUR|{desti}'] a[name=tt-edit-model]").Click();
        grid.WaitForElement(".AdsFormPopup input[name=canvi_spinedit]");
        return grid;
    }

    private MonedaCanvi Rate(string desti)
    {
        // Each call opens its own context and disposes it, so the value comes from the database as
        // it stands after the form's save, not from an entity tracked earlier.
        using var db = Db();
        return db.MonedaCanvis.Single(c => c.CodiMonedaOrigen == "EUR" && c.CodiMonedaDesti == desti);
    }

    [Fact]
    public void Grid_lists_only_the_currency_rates_by_target()
    {
        var grid = OpenEurGrid();

        // Exactly three rows, ordered by target code, all with origin EUR. The header row has an
        // unlabelled column at each end around the five data columns.
        Assert.Equal(["EUR|GBP", "EUR|JPY", "EUR|USD"], grid.FindAll("tbody tr").Select(r => r.GetAttribute("data-key")));
        Assert.Equal(["", "Codi", "Dec. moneda origen", "Dec. moneda destí", "Canvi", "Factor", ""],
            grid.FindAll("thead th").Select(h => h.TextContent));
        Assert.Contains("162.4", grid.Find("tr[data-key='EUR|JPY']").TextContent);
    }

    [Fact]
    public void Rate_edit_is_saved_and_the_grid_shows_it_after_closing()
    {
        var form = OpenEurRate("USD");
        Assert.True(form.Find(".AdsFormPopup input[name=codimonedadesti_textbox]").HasAttribute("readonly"));
        form.Find(".AdsFormPopup input[name=canvi_spinedit]").Change("1.1234");
        form.Find(".AdsFormPopup input[name=decimalmonedadesti_spinedit]").Change("3");
        form.Find(".AdsFormPopup button[name=Guardar]").Click();

        // Saving completes asynchronously, so the test retries until the stored rate is 1.1234.
        // Only then does it read the target decimals, which the same save wrote.
        form.WaitForAssertion(() => Assert.Equal(1.1234m, Rate("USD").Canvi));
        Assert.Equal(3, Rate("USD").DecimalsMonedaDesti);
        form.Find(".AdsFormPopup button[name=Tancar]").Click();

        form.WaitForAssertion(() => Assert.Empty(form.FindAll(".AdsFormPopup")));
        // The grid row is checked only after the popup is gone, so the new rate must come from the
        // grid reloading its data.
        Assert.Contains("1.1234", form.Find("tr[data-key='EUR|USD']").TextContent);
    }

    [Fact]
    public void Rate_with_decimals_out_of_range_is_refused()
    {
        var form = OpenEurRate("GBP");
        form.Find(".AdsFormPopup input[name=decimalmonedaorigen_spinedit]").Change("7");
        form.Find(".AdsFormPopup button[name=Guardar]").Click();

        // The toast is the most recent one raised. The 0 to 4 range message appears inside the
        // popup, and the stored value keeps its seeded 2, so nothing reached the database.
        Assert.Equal("Registre invàlid, revisa els camps!", Toasts[^1].Message);
        Assert.Contains("Decimals moneda origen ha de ser 0 a 4!", form.Find(".AdsFormPopup").TextContent);
        Assert.Equal(2, Rate("GBP").DecimalsMonedaOrigen);
    }

    [Fact]
    public void Closing_the_rate_popup_with_changes_asks_first()
    {
        var form = OpenEurRate("GBP");
        form.Find(".AdsFormPopup input[name=canvi_spinedit]").Change("0.9");
        form.Find(".AdsFormPopup button[name=popup-close]").Click();
        // The secondary button of the confirm keeps the edit open: the message popup closes and
        // the form popup stays.
        form.Find(".AdsMessagePopup button[name=popup-secondary]").Click();
        Assert.Empty(form.FindAll(".AdsMessagePopup"));
        Assert.NotEmpty(form.FindAll(".AdsFormPopup"));

        form.Find(".AdsFormPopup button[name=Tancar]").Click();
        // The primary button closes without saving, which the unchanged seeded rate of 0.8550
        // proves.
        form.Find(".AdsMessagePopup button[name=popup-primary]").Click();

        form.WaitForAssertion(() => Assert.Empty(form.FindAll(".AdsFormPopup")));
        Assert.Equal(0.8550m, Rate("GBP").Canvi);
    }

    [Fact]
    public async Task Rate_popup_opened_again_after_leaving_unsaved_starts_clean()
    {
        // Edits GBP, leaves with the change unsaved and accepts the close, then opens the same
        // keys again. Any edit state kept from the first open would make the form savable or leave
        // the close confirm pending, and both asserts would fail.
        var controller = Services.GetRequiredService<IMonedaCanviFormController>();
        var root = new MonedaRootModel { Id = HostSetup.EurId, CodiMoneda = "EUR" };
        var pkeys = new MonedaCanviPkeysReq { CodiMonedaOrigen = "EUR", CodiMonedaDesti = "GBP" };
        await controller.InitFormAsync(root, FormAction.Edit, pkeys, EventCallback.Empty);
        controller.EditModel.Canvi = 0.9m;
        await controller.TancarFormAsync();
        await controller.OnAcceptTancarAsync();

        await controller.InitFormAsync(root, FormAction.Edit, pkeys, EventCallback.Empty);

        Assert.False(controller.GetCanSave());
        Assert.False(controller.GetTancarPopupVisible());
    }
}

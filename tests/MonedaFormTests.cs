/*
 * Renders the currency form through bUnit for each FormAction and checks both the markup and the
 * stored Moneda rows, read with fresh contexts through IdOf and NomOf. Navigations lists every URI
 * the bUnit navigation manager recorded, so leaving the form shows up as a "/" entry and staying
 * shows none. Toasts[^1] is the last toast the shared toast service received. Besides the form
 * itself, the first test checks the host's menu link and the page route that leads to it.
 */
using System.Reflection;
using Bunit;
using Microsoft.AspNetCore.Components;
using MonedesHost;
using MonedesHost.Components;
using MyApp.Common.Enums;
using MyApp.Common.Services;
using MyApp.Monedes.StdFormPlugin.Components;

namespace MonedesTests;

/// <summary>
/// The currency form as the host page renders it, from the menu entry to new, edit, clone, delete,
/// the unsaved-changes guard and an unknown id.
/// </summary>
public class MonedaFormTests : PluginTestBase
{
    /// <summary>
    /// id stays Guid.Empty when not given, which is how the Add tests open the form.
    /// </summary>
    private IRenderedComponent<MonedaForm> Open(FormAction action, Guid id = default) =>
        Render<MonedaForm>(p => p.Add(f => f.FormAction, action).Add(f => f.Id, id));

    private Guid IdOf(string codi)
    {
        using var db = Db();
        return db.Monedes.Single(m => m.CodiMoneda == codi).Id;
    }

    private string? NomOf(string codi)
    {
        using var db = Db();
        // SingleOrDefault turns a missing code into null, so tests can assert that nothing was
        // saved or that a delete took effect.
        return db.Monedes.SingleOrDefault(m => m.CodiMoneda == codi)?.NomMoneda;
    }

    private IReadOnlyList<string> Navigations => Services.GetRequiredService<Bunit.TestDoubles.BunitNavigationManager>()
        .History.Select(h => h.Uri).ToList();

    [Fact]
    public void Menu_entry_opens_the_currency_form()
    {
        // MainLayout gets an empty body, so only its menu is inspected.
        var layout = Render<MainLayout>(p => p.Add(l => l.Body, (RenderFragment)(b => b.AddContent(0, ""))));

        var link = layout.Find("nav#menu a[href=monedes_form]");
        Assert.Equal("Monedes form", link.TextContent);
        Assert.Contains("TERCERS", layout.Find("nav#menu").TextContent);
        // The route template is read from the page's attribute by reflection rather than reached
        // by navigating. The next line's Find throws, failing the test, if the page renders no
        // code textbox.
        Assert.Equal("/monedes_form", typeof(MonedesFormPage).GetCustomAttribute<RouteAttribute>()!.Template);
        Render<MonedesFormPage>().Find("input[name=codi_textbox]");
    }

    [Fact]
    public void New_currency_is_saved_and_the_form_goes_on_as_edit()
    {
        var form = Open(FormAction.Add);
        // In Add the rates tab is absent. After saving it appears, and the code field turns
        // read-only, which is how the test sees the form go on in edit mode.
        Assert.Empty(form.FindAll("#canvis-tab"));
        Assert.False(form.Find("input[name=codi_textbox]").HasAttribute("readonly"));

        form.Find("input[name=codi_textbox]").Change("CHF");
        form.Find("input[name=nommoneda_textbox]").Change("Franc suís");
        form.Find("button[name=Guardar]").Click();

        form.WaitForAssertion(() => Assert.NotEmpty(form.FindAll("#canvis-tab")));
        Assert.Equal("Franc suís", NomOf("CHF"));
        Assert.True(form.Find("input[name=codi_textbox]").HasAttribute("readonly"));
        Assert.Equal(AdsToastLevel.Success, Toasts[^1].Level);
    }

    [Fact]
    public void Invalid_input_shows_the_errors_and_saves_nothing()
    {
        var form = Open(FormAction.Add);
        // EURO has four characters and 5 is above the 0 to 4 range, so both messages must appear
        // in the flyout opened by the Errors button, and no currency with that code is stored.
        form.Find("input[name=codi_textbox]").Change("EURO");
        form.Find("input[name=decimalimport_spinedit]").Change("5");
        form.Find("button[name=Guardar]").Click();

        Assert.Equal(new AdsToast("Registre invàlid, revisa els camps!", AdsToastLevel.Error), Toasts[^1]);
        form.Find("button[name=Errors]").Click();
        var flyout = form.Find(".validation-flyout").TextContent;
        Assert.Contains("Codi ha de tenir màxim 3 caràcters", flyout);
        Assert.Contains("Decimals import ha de ser 0 a 4!", flyout);
        Assert.Null(NomOf("EURO"));
    }

    [Fact]
    public void Duplicate_code_fails_with_a_toast_and_saves_nothing()
    {
        var form = Open(FormAction.Add);
        // EUR already exists in the seeded data, so the save fails with the database-error toast.
        // The seeded name Euro stays, and the rates tab never appears because the form stays in
        // Add.
        form.Find("input[name=codi_textbox]").Change("EUR");
        form.Find("input[name=nommoneda_textbox]").Change("Una altra");
        form.Find("button[name=Guardar]").Click();

        form.WaitForAssertion(() => Assert.Equal(new AdsToast("Error en l'operació de base de dades!", AdsToastLevel.Error), Toasts[^1]));
        Assert.Equal("Euro", NomOf("EUR"));
        Assert.Empty(form.FindAll("#canvis-tab"));
    }

    [Fact]
    public void Edit_saves_once_something_changed()
    {
        var form = Open(FormAction.Edit, HostSetup.EurId);
        Assert.True(form.Find("input[name=codi_textbox]").HasAttribute("readonly"));
        // Guardar starts disabled in edit and is enabled only by a change. After the save it is
        // disabled again, and the toolbar title shows the new name.
        Assert.True(form.Find("button[name=Guardar]").HasAttribute("disabled"));
        Assert.Contains("EUR - Euro", form.Find(".ads-toolbar").TextContent);

        form.Find("input[name=nommoneda_textbox]").Change("Euro europeu");
        Assert.False(form.Find("button[name=Guardar]").HasAttribute("disabled"));
        form.Find("button[name=Guardar]").Click();

        form.WaitForAssertion(() => Assert.Equal("Euro europeu", NomOf("EUR")));
        Assert.Contains("EUR - Euro europeu", form.Find(".ads-toolbar").TextContent);
        Assert.True(form.Find("button[name=Guardar]").HasAttribute("disabled"));
    }

    [Fact]
    public void Clone_is_saved_as_a_new_currency()
    {
        // Clone fills the fields from EUR but leaves the code editable. Saving under EUX must
        // create a row with a new id and leave EUR untouched.
        var form = Open(FormAction.Clone, HostSetup.EurId);
        var codi = form.Find("input[name=codi_textbox]");
        Assert.False(codi.HasAttribute("readonly"));
        Assert.Equal("Euro", form.Find("input[name=nommoneda_textbox]").GetAttribute("value"));

        codi.Change("EUX");
        form.Find("button[name=Guardar]").Click();

        form.WaitForAssertion(() => Assert.Equal("Euro", NomOf("EUX")));
        Assert.NotEqual(HostSetup.EurId, IdOf("EUX"));
        Assert.Equal("Euro", NomOf("EUR"));
    }

    [Fact]
    public void Delete_asks_then_removes_and_leaves()
    {
        // GBP's id is looked up from the database, since the form opens by id.
        var form = Open(FormAction.Edit, IdOf("GBP"));
        form.Find("button[name=Eliminar]").Click();
        Assert.Contains("Vol eliminar aquest registre?", form.Find(".AdsDeleteMessagePopup").TextContent);
        // The secondary button cancels: the popup closes and GBP is still stored. The primary
        // button deletes GBP and leaves the form with one navigation to "/".
        form.Find(".AdsDeleteMessagePopup button[name=popup-secondary]").Click();
        Assert.Empty(form.FindAll(".AdsDeleteMessagePopup"));
        Assert.NotNull(NomOf("GBP"));

        form.Find("button[name=Eliminar]").Click();
        form.Find(".AdsDeleteMessagePopup button[name=popup-primary]").Click();

        form.WaitForAssertion(() => Assert.Null(NomOf("GBP")));
        Assert.Equal(["/"], Navigations);
        Assert.Equal(AdsToastLevel.Success, Toasts[^1].Level);
    }

    [Fact]
    public void Tancar_with_changes_asks_and_without_leaves_at_once()
    {
        var form = Open(FormAction.Edit, HostSetup.EurId);
        form.Find("input[name=nommoneda_textbox]").Change("Canviat");
        form.Find("button[name=Tancar]").Click();
        Assert.Contains("Hi han canvis sense guardar", form.Find(".AdsMessagePopup").TextContent);
        form.Find(".AdsMessagePopup button[name=popup-secondary]").Click();
        Assert.Empty(form.FindAll(".AdsMessagePopup"));
        // Staying on the form records no navigation.
        Assert.Empty(Navigations);

        form.Find("button[name=Tancar]").Click();
        form.Find(".AdsMessagePopup button[name=popup-primary]").Click();
        Assert.Equal(["/"], Navigations);
        Assert.Equal("Euro", NomOf("EUR"));

        // A freshly opened form with no changes leaves at once, with no confirm, adding a second
        // "/".
        Open(FormAction.Edit, HostSetup.EurId).Find("button[name=Tancar]").Click();
        Assert.Equal(["/", "/"], Navigations);
    }

    [Fact]
    public void Unknown_id_is_reported()
    {
        // A random id matches no currency, so the form reports the error toast, navigates to "/"
        // and renders no inputs.
        var form = Open(FormAction.Edit, Guid.NewGuid());

        Assert.Equal(new AdsToast("El registre no existeix!", AdsToastLevel.Error), Toasts[^1]);
        Assert.Equal(["/"], Navigations);
        Assert.Empty(form.FindAll("input"));
    }
}

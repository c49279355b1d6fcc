// Stand-in for MyApp.Domain.Entities (not served here): the currency and exchange-rate entities.
namespace MyApp.Domain.Entities;

public class Moneda
{
    private Moneda() { }

    public Moneda(Guid id, string codiMoneda, string nomMoneda, string signe, int decimalImport, int decimalPreu)
    {
        Id = id;
        CodiMoneda = codiMoneda;
        ModificarMoneda(nomMoneda, signe, decimalImport, decimalPreu);
    }

    public Guid Id { get; private set; }
    public string CodiMoneda { get; private set; } = "";
    public string NomMoneda { get; private set; } = "";
    public string Signe { get; private set; } = "";
    public int DecimalImport { get; private set; }
    public int DecimalPreu { get; private set; }
    public List<MonedaCanvi> Canvis { get; private set; } = [];

    public void ModificarMoneda(string nomMoneda, string signe, int decimalImport, int decimalPreu)
    {
        NomMoneda = nomMoneda;
        Signe = signe;
        DecimalImport = decimalImport;
        DecimalPreu = decimalPreu;
    }

    public MonedaCanvi ModificarCanvi(string codiMonedaDesti, int decimalsMonedaOrigen, int decimalsMonedaDesti, decimal canvi, decimal factor)
    {
        var c = Canvis.FirstOrDefault(x => x.CodiMonedaDesti == codiMonedaDesti)
            ?? throw new InvalidOperationException($"No hi ha canvi de {CodiMoneda} a {codiMonedaDesti}");
        c.Modificar(decimalsMonedaOrigen, decimalsMonedaDesti, canvi, factor);
        return c;
    }
}

public class MonedaCanvi
{
    private MonedaCanvi() { }

    public MonedaCanvi(Guid id, string codiMonedaOrigen, string codiMonedaDesti, int decimalsMonedaOrigen, int decimalsMonedaDesti, decimal canvi, decimal factor)
    {
        Id = id;
        CodiMonedaOrigen = codiMonedaOrigen;
        CodiMonedaDesti = codiMonedaDesti;
        Modificar(decimalsMonedaOrigen, decimalsMonedaDesti, canvi, factor);
    }

    public Guid Id { get; private set; }
    public string CodiMonedaOrigen { get; private set; } = "";
    public string CodiMonedaDesti { get; private set; } = "";
    public int DecimalsMonedaOrigen { get; private set; }
    public int DecimalsMonedaDesti { get; private set; }
    public decimal Canvi { get; private set; }
    public decimal Factor { get; private set; }

    internal void Modificar(int decimalsMonedaOrigen, int decimalsMonedaDesti, decimal canvi, decimal factor)
    {
        DecimalsMonedaOrigen = decimalsMonedaOrigen;
        DecimalsMonedaDesti = decimalsMonedaDesti;
        Canvi = canvi;
        Factor = factor;
    }
}

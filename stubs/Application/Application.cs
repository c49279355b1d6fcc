// Stand-in for MyApp.Application (not served here): marker interfaces, rate specifications, result messages.
using System.Linq.Expressions;
using MyApp.Domain.Entities;

namespace MyApp.Application.Abstractions.Dtos
{
    public interface IDtoData { }
}

namespace MyApp.Application.Infrastructure.Interfaces.Commands
{
    public interface IFeatureReq { }
    public interface IModificarRes { }
}

namespace MyApp.Application.Features.MonedaCanviFeatures.Specifications
{
    public class GetMonedaCanviSpc(string codiMonedaOrigen, string codiMonedaDesti)
    {
        public Expression<Func<MonedaCanvi, bool>> ToExpression() =>
            c => c.CodiMonedaOrigen == codiMonedaOrigen && c.CodiMonedaDesti == codiMonedaDesti;
    }

    public class GetMonedaCanvisSpc(string codiMoneda)
    {
        public Expression<Func<MonedaCanvi, bool>> ToExpression() => c => c.CodiMonedaOrigen == codiMoneda;
    }
}

namespace MyApp.Application.Infrastructure.DbMessages
{
    public static class DbResultsMap
    {
        // Maps a SaveChanges count (or -1 for invalid input) to a message key.
        public static string GetDbMessageMap(int dbResult) => dbResult switch
        {
            > 0 => "Operació realitzada correctament!",
            0 => "No s'ha trobat el registre!",
            -1 => "Registre invàlid, revisa els camps!",
            _ => "Error en l'operació de base de dades!"
        };
    }
}

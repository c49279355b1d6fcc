/*
 * Mutable class implementing IDtoData that mirrors ModificarMonedaCanviReq's fields and adds a
 * Guid Id. Unlike the records, it compares by reference and its properties can change after
 * construction.
 */
using MyApp.Application.Abstractions.Dtos;

namespace MyApp.Monedes.StdFormPlugin.Data.Responses;

public class ObtenirMonedaCanviTabularRes :IDtoData
{
    public Guid Id { get; set; }
    public string CodiMonedaOrigen {get; set;} = string.Empty;
    public string CodiMonedaDesti {get; set;}=string.Empty;
    public int DecimalsMonedaOrigen {get; set;} 
    public int DecimalsMonedaDesti {get; set;}
    public decimal Canvi {get; set;}
    public decimal Factor {get; set;}
}

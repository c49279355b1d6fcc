/*
 * MediatR request tagged IFeatureReq and answered with Result<ModificarMonedaCanviRes>. It pairs
 * CodiMonedaOrigen and CodiMonedaDesti with their decimal counts, plus Canvi and Factor.
 */
using MediatR;
using MyApp.Application.Infrastructure.Interfaces.Commands;
using MyApp.Common.Wrapper;
using MyApp.Monedes.StdFormPlugin.Data.Responses;

namespace MyApp.Monedes.StdFormPlugin.Data.Requests;

public record ModificarMonedaCanviReq() : IRequest<Result<ModificarMonedaCanviRes>>, IFeatureReq
{
    public string CodiMonedaOrigen { get; init; }= string.Empty;
    public string CodiMonedaDesti { get; init; }= string.Empty;
    public int DecimalsMonedaOrigen {get; init; }
    public int DecimalsMonedaDesti {get; init; }
    /// <summary>
    /// Canvi and Factor use decimal, so base-10 values keep their exact digits.
    /// </summary>
    public decimal Canvi { get; init; }
    public decimal Factor { get; init; }
    
}

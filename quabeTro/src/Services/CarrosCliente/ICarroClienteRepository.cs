/*
 * Declares an asynchronous lookup of a client car by its PLACA and an insert of a
 * TAB_CARROS_CLIENTES record, both returning that record type.
 */
using quabeTro.Models;
using System.Threading.Tasks;

namespace quabeTro.Services.CarrosCliente
{
    public interface ICarroClienteRepository
    {
        Task<TAB_CARROS_CLIENTES> GetCarroCliente(string PLACA);
        Task<TAB_CARROS_CLIENTES> InsertCarroCliente(TAB_CARROS_CLIENTES cliente);
    }
}

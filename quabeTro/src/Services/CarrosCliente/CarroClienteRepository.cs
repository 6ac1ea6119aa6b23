/*
 * Reads a client car by plate and inserts new ones, passing each call straight to a DatabaseHelper
 * that the instance creates.
 */
using System;
using System.Threading.Tasks;
using quabeTro.Helpers;
using quabeTro.Models;

namespace quabeTro.Services.CarrosCliente
{
    public class CarroClienteRepository : ICarroClienteRepository
    {

        DatabaseHelper _databaseHelper;

        public CarroClienteRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }



        public async Task<TAB_CARROS_CLIENTES> GetCarroCliente(string PLACA)
        {
            return await _databaseHelper.GetCarroCliente(PLACA).ConfigureAwait(true);
        }
        /// <summary>
        /// Returns the helper's TAB_CARROS_CLIENTES rather than a bool, so the caller gets back
        /// whatever record the helper yields.
        /// </summary>
        public async Task<TAB_CARROS_CLIENTES> InsertCarroCliente(TAB_CARROS_CLIENTES cliente)
        {
            return await _databaseHelper.InsertCarroCliente(cliente).ConfigureAwait(true);
        }


    }
}

/*
 * Declares asynchronous storage of TAB_FABRICANTES records, where every write returns a Boolean
 * instead of the record.
 */
using quabeTro.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace quabeTro.Services.Fabricante
{
    public interface IFabricanteRepository
    {
        Task<Boolean> DeleteFabricante(TAB_FABRICANTES COD);
        Task<Boolean> DeleteAllFabricante();
        Task<List<TAB_FABRICANTES>> GetAllFabricante();
        /// <summary>
        /// Returns only a Boolean for the NOME given, not the matching record.
        /// </summary>
        Task<Boolean> GetFabricantePorNome(string NOME);
        Task<Boolean> InsertFabricante(TAB_FABRICANTES fabricante);
        Task<Boolean> UpdateFabricante(TAB_FABRICANTES fabricante);
        /// <summary>
        /// Takes no arguments and reports only a Boolean outcome.
        /// </summary>
        Task<Boolean> ApiGetFabricanteModelo();
    }
}

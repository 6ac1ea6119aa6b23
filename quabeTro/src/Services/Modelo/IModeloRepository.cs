/*
 * Declares asynchronous storage of TAB_MODELO records. Records can be listed all at once or by a
 * manufacturer string, looked up by name, and inserted, updated, deleted or cleared, with each
 * write returning a Boolean.
 */
using quabeTro.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace quabeTro.Services.Modelo
{
    public interface IModeloRepository
    {
        Task<Boolean> DeleteModelo(TAB_MODELO COD);
        Task<Boolean> DeleteAllModelo();
        Task<List<TAB_MODELO>> GetAllModelo();
        Task<List<TAB_MODELO>> GetAllModelosDoFabricante(string FABR);
        Task<Boolean> InsertModelo(TAB_MODELO modelo);
        Task<Boolean> UpdateModelo(TAB_MODELO modelo);
        /// <summary>
        /// Takes a whole TAB_MODELO rather than a name string.
        /// </summary>
        Task<TAB_MODELO> GetModeloPorNome(TAB_MODELO modelo);
    }
}

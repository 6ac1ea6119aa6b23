/*
 * Forwards operations on TAB_PARAMETROS records to a DatabaseHelper created by the repository,
 * including creating a default record through CriaPadrao.
 */
using quabeTro.Helpers;
using quabeTro.Models;
using System.Threading.Tasks;

/// <summary>
/// Parametros
/// </summary>

namespace quabeTro.Services.Parametros
{
    public class ParametroRepository : IParametroRepository
    {
        private DatabaseHelper _databaseHelper;
        public ParametroRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }

        /// <summary>
        /// Takes the whole record even though the parameter is named ID.
        /// </summary>
        public async Task<bool> DeleteParametro(TAB_PARAMETROS ID)
        {
            return await _databaseHelper.DeleteParametro(ID).ConfigureAwait(true);
        }

        /// <summary>
        /// Despite the All in its name, this returns a single TAB_PARAMETROS rather than a list.
        /// </summary>
        public async Task<TAB_PARAMETROS> GetAllParametro()
        {
            return await _databaseHelper.GetAllParametro().ConfigureAwait(true);
        }

        public async Task<TAB_PARAMETROS> InsertParametro(TAB_PARAMETROS parametro)
        {
            return await _databaseHelper.InsertParametro(parametro).ConfigureAwait(true);
        }

        public async Task<bool> UpdateParametro(TAB_PARAMETROS parametro)
        {
            return await _databaseHelper.UpdateParametro(parametro).ConfigureAwait(true);
        }

        /// <summary>
        /// The default parameter record is built in the helper; this method returns whatever record
        /// the helper gives back.
        /// </summary>
        public async Task<TAB_PARAMETROS> CriaPadrao()
        {
            return await _databaseHelper.CriaPadrao().ConfigureAwait(true);
        }
    }
}

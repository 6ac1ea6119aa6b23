/*
 * Forwards reads and writes of the TAB_MSG record to a DatabaseHelper created per instance.
 */
using System;
using System.Threading.Tasks;
using quabeTro.Helpers;
using quabeTro.Models;

namespace quabeTro.Services.Mensagens
{
    public class MensagemRepository : IMensagemRepository
    {
        DatabaseHelper _databaseHelper;

        public MensagemRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }


        public async Task<bool> DeleteMensagem(TAB_MSG ID)
        {
            return await _databaseHelper.DeleteMensagem(ID).ConfigureAwait(true);
        }


        /// <summary>
        /// Returns one TAB_MSG, not a list, despite the GetAll name.
        /// </summary>
        public async Task<TAB_MSG> GetAllMensagem()
        {
            return await _databaseHelper.GetAllMensagem().ConfigureAwait(true);
        }

        public async Task<TAB_MSG> InsertMensagem(TAB_MSG parametro)
        {
            return await _databaseHelper.InsertMensagem(parametro).ConfigureAwait(true);
        }

        /// <summary>
        /// The update reports a bool, while InsertMensagem returns a record.
        /// </summary>
        public async Task<bool> UpdateMensagem(TAB_MSG parametro)
        {
            return await _databaseHelper.UpdateMensagem(parametro).ConfigureAwait(true);
        }

        /// <summary>
        /// The default TAB_MSG comes from the helper; nothing here fills its fields.
        /// </summary>
        public async Task<TAB_MSG> CriaPadraoMSG()
        {
            return await _databaseHelper.CriaPadraoMSG().ConfigureAwait(true);
        }
    }
}

/*
 * Stores and reads TAB_SENHAS records through a DatabaseHelper, with CriaPadraoSenha creating a
 * default record in the helper.
 */
using quabeTro.Helpers;
using quabeTro.Models;
using System.Threading.Tasks;

/// <summary>
/// Senha
/// </summary>



namespace quabeTro.Services.Senhas
{
    public class SenhaRepository : ISenhaRepository
    {
        private DatabaseHelper _databaseHelper;
        public SenhaRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }

        /// <summary>
        /// The parameter named ID is a whole TAB_SENHAS record, passed as is.
        /// </summary>
        public async Task<bool> DeleteSenha(TAB_SENHAS ID)
        {
            return await _databaseHelper.DeleteSenha(ID).ConfigureAwait(true);
        }

        /// <summary>
        /// Returns one TAB_SENHAS rather than a list, despite the All in the name.
        /// </summary>
        public async Task<TAB_SENHAS> GetAllSenha()
        {
            return await _databaseHelper.GetAllSenha().ConfigureAwait(true);
        }

        public async Task<TAB_SENHAS> InsertSenha(TAB_SENHAS senha)
        {
            return await _databaseHelper.InsertSenha(senha).ConfigureAwait(true);
        }

        public async Task<bool> UpdateSenha(TAB_SENHAS senha)
        {
            return await _databaseHelper.UpdateSenha(senha).ConfigureAwait(true);
        }

       
        /// <summary>
        /// Callers get back the default record the helper creates, not a bool.
        /// </summary>
        public async Task<TAB_SENHAS> CriaPadraoSenha()
        {
            return await _databaseHelper.CriaPadraoSenha().ConfigureAwait(true);
        }
    }
}

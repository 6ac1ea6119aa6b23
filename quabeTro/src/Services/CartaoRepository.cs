/*
 * Exposes card records of type TAB_CARTOES to callers of ICartaoRepository by forwarding each call
 * to a DatabaseHelper created with the repository, adding no checks or mapping of its own.
 */
using quabeTro.Models;
using quabeTro.Helpers;
using System;
using System.Threading.Tasks;
using Plugin.DeviceInfo;
using System.Collections.Generic;

/// <summary>
/// Cartão
/// </summary>



namespace quabeTro.Services
{
    public class CartaoRepository : ICartaoRepository
    {
        /// <summary>
        /// Owned by this instance: each repository object constructs its own helper in the
        /// constructor and never reassigns it.
        /// </summary>
        private DatabaseHelper _databaseHelper;
        public CartaoRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }

        public async Task DeleteCartao(TAB_CARTOES cartao)
        {

            // The helper's task is awaited, so callers see completion or any exception, but the
            // method itself hands back no result.
            await _databaseHelper.DeleteCartao(cartao).ConfigureAwait(true);

            return;
        }

        public async Task<List<TAB_CARTOES>> GetAllCartao()
        {
            return await _databaseHelper.GetAllCartao().ConfigureAwait(true);
        }

        public async Task<TAB_CARTOES> GetCartao(int cartao_ID)
        {
            return await _databaseHelper.GetCartao(cartao_ID).ConfigureAwait(true);
        }

        public async Task<TAB_CARTOES> InsertCartao(TAB_CARTOES cartao)
        {
            return await _databaseHelper.InsertCartao(cartao).ConfigureAwait(true);
        }

        public async Task UpdateCartao(TAB_CARTOES cartao)
        {
            await _databaseHelper.UpdateCartao(cartao).ConfigureAwait(true);

            return;
        }
    }
}

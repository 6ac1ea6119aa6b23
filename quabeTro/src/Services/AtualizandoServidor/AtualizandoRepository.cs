/*
 * Exposes the update-check data (the update record, per-application prices, versions and the local
 * time) as asynchronous calls. Each call is passed to a private DatabaseHelper that the
 * constructor creates for each repository instance.
 */
using System;
using System.Threading.Tasks;

using quabeTro.Helpers;
using quabeTro.Models;
using quabeTro.ModelsRelatorios;

namespace quabeTro.Services.AtualizandoServidor
{
    public class AtualizandoRepository : IAtualizandoRepository
    {
        private DatabaseHelper _databaseHelper;

        public AtualizandoRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }

        public async Task<TAB_ATUALIZAR> Get_Atualizando()
        {
            // Get_Atualizando on the helper is synchronous. The short delay makes the caller get
            // back an unfinished task before that query runs.
            await Task.Delay(2);
            return _databaseHelper.Get_Atualizando();
        }

        public async Task<TAB_PRECOS> GetPrecos(string APLICATIVO)
        {
            return await _databaseHelper.GetPrecos(APLICATIVO);
        }

        public async Task<TAB_VERSOES> GetVersoes()
        {
            return await _databaseHelper.GetVersoes();
        }

        public async Task<DateTime> PegaHoraLocal()
        {
            return await _databaseHelper.PegaHoraLocal();
        }
    }
}

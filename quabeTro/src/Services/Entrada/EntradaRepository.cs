/*
 * Forwards TAB_ENTRADA reads, inserts, deletes and counts to a DatabaseHelper created by the
 * constructor. Each result is returned as the helper gives it, with no caching or checks here.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using quabeTro.Helpers;
using quabeTro.Models;

namespace quabeTro.Services.Entrada
{
    public class EntradaRepository : IEntradaRepository
    {
        DatabaseHelper _databaseHelper;

        public EntradaRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }

        public async Task<bool> DeleteEntrada(TAB_ENTRADA SEQUENCIAL)
        {
            return await _databaseHelper.DeleteEntrada(SEQUENCIAL).ConfigureAwait(true);
        }

        /// <summary>
        /// Takes the ID as a string, while GetEntradaPlacaSequencial identifies an entry by plate
        /// plus an integer sequence.
        /// </summary>
        public async Task<TAB_ENTRADA> GetEntrada(string ID)
        {
            return await _databaseHelper.GetEntrada(ID).ConfigureAwait(true);

        }

        public async Task<int> GetCountAllEntrada()
        {
            return await _databaseHelper.GetCountAllEntrada().ConfigureAwait(true);
        }

        public async Task<TAB_ENTRADA> GetEntradaPlacaSequencial(string PLACA, int SEQ)
        {
            return await _databaseHelper.GetEntradaPlacaSequencial(PLACA, SEQ).ConfigureAwait(true);

        }


        /// <summary>
        /// OFFSET and FETCH go to the helper unchanged; this layer checks neither negative values
        /// nor page bounds.
        /// </summary>
        public async Task<List<TAB_ENTRADA>> GetAllEntradaPaginada(int OFFSET, int FETCH)
        {
            return await _databaseHelper.GetAllEntradaPaginada(OFFSET, FETCH).ConfigureAwait(true);
        }

        /// <summary>
        /// The flag is passed through as is; the helper decides what true or false selects.
        /// </summary>
        public async Task<List<TAB_ENTRADA>> GetAllEntrada(bool Com_Sem_Foto)
        {
            return await _databaseHelper.GetAllEntrada(Com_Sem_Foto).ConfigureAwait(true);
        }

        public async Task<TAB_ENTRADA> InsertEntrada(TAB_ENTRADA entrada)
        {
            return await _databaseHelper.InsertEntrada(entrada).ConfigureAwait(true);
        }

        public async Task<bool> VerificaEstacionado(string PLACA)
        {
            return await _databaseHelper.VerificaEstacionado(PLACA).ConfigureAwait(true);
        }

        /// <summary>
        /// Counts by a cpf string, while PegaQteCarrosNaSala below counts by an integer COD_SALA.
        /// </summary>
        public async Task<int> Pega_Qtos_Carros_Mensalista_Estacionados(string cpf)
        {
            return await _databaseHelper.Pega_Qtos_Carros_Mensalista_Estacionados(cpf).ConfigureAwait(true);
        }
        public async Task<int> PegaQteCarrosNaSala(int COD_SALA)
        {
            return await _databaseHelper.PegaQteCarrosNaSala(COD_SALA).ConfigureAwait(true);
        }
    }
}

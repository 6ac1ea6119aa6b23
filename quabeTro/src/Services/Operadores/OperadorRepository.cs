/*
 * Wraps a DatabaseHelper for TAB_OPERADORES records behind IOperadorRepository; every method
 * awaits the matching helper call and returns its result as is, with no caching or validation in
 * this layer.
 */
using quabeTro.Models;
using quabeTro.Helpers;
using System;
using System.Threading.Tasks;
using Plugin.DeviceInfo;
using System.Collections.Generic;

/// <summary>
/// Tabela de Operadores
/// </summary>



namespace quabeTro.Services.Operadores
{
    public class OperadorRepository : IOperadorRepository
    {
        private DatabaseHelper _databaseHelper;
        public OperadorRepository()
        {
            _databaseHelper = new DatabaseHelper();
        }

        /// <summary>
        /// Despite the parameter name CODIGO_OPERADOR, a whole operator record is passed here,
        /// while GetOperador takes the int code.
        /// </summary>
        public async Task<bool> DeleteOperador(TAB_OPERADORES CODIGO_OPERADOR)
        {
            return await _databaseHelper.DeleteOperador(CODIGO_OPERADOR).ConfigureAwait(true);
        }

        public async Task<List<TAB_OPERADORES>> GetAllOperador()
        {
            return await _databaseHelper.GetAllOperador().ConfigureAwait(true);
        }

        public async Task<TAB_OPERADORES> GetOperador(int CODIGO_OPERADOR)
        {
            return await _databaseHelper.GetOperador(CODIGO_OPERADOR).ConfigureAwait(true);
        }

        /// <summary>
        /// Looks up an operator by the senha string alone; an empty or null value is passed to the
        /// helper unchecked.
        /// </summary>
        public async Task<TAB_OPERADORES> GetOperadorPelaSenha(string senha)
        {
            return await _databaseHelper.GetOperadorPelaSenha(senha).ConfigureAwait(true);
        }

        /// <summary>
        /// Insert returns the record the helper produces, while update reports the helper's bool.
        /// </summary>
        public async Task<TAB_OPERADORES> InsertOperador(TAB_OPERADORES operador)
        {
            return await _databaseHelper.InsertOperador(operador).ConfigureAwait(true);
        }

        public async Task<bool> UpdateOperador(TAB_OPERADORES operador)
        {
            return await _databaseHelper.UpdateOperador(operador).ConfigureAwait(true);
        }
    }
}

/*
 * Declares asynchronous storage of TAB_OPERADORES. Records can be listed, fetched by integer code
 * or by a password string, and inserted. Update and delete each return a Boolean.
 */
using quabeTro.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace quabeTro.Services.Operadores
{
    public interface IOperadorRepository
    {
        Task<Boolean> DeleteOperador(TAB_OPERADORES CODIGO_OPERADOR);
        Task<List<TAB_OPERADORES>> GetAllOperador();
        Task<TAB_OPERADORES> GetOperador(int CODIGO_OPERADOR);
        Task<TAB_OPERADORES> GetOperadorPelaSenha(string senha);
        Task<TAB_OPERADORES> InsertOperador(TAB_OPERADORES operador);
        Task<Boolean> UpdateOperador(TAB_OPERADORES operador);
    }
}

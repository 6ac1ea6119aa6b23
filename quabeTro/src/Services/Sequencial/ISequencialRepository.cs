/*
 * Declares asynchronous storage of one TAB_SEQUENCIAL record: read, insert, a Boolean update, and
 * CriaPadraoSequencial for a default. No delete is declared.
 */
using quabeTro.Models;
using System;
using System.Threading.Tasks;

namespace quabeTro.Services.Sequencial
{
    public interface ISequencialRepository
    {
        Task<TAB_SEQUENCIAL> GetAllSequencial();
        Task<TAB_SEQUENCIAL> InsertSequencial(TAB_SEQUENCIAL SQ);
        Task<Boolean> UpdateSequencial(TAB_SEQUENCIAL SQ);
        Task<TAB_SEQUENCIAL> CriaPadraoSequencial();
    }
}

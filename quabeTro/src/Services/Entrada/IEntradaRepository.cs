/*
 * Declares asynchronous access to TAB_ENTRADA records. A record is fetched by ID string or by
 * PLACA plus an integer sequence. Records can be listed all at once with a Boolean photo flag or
 * in pages given by OFFSET and FETCH, counted, inserted and deleted. The interface also answers
 * whether a plate is parked and returns integer counts keyed by a CPF and by a room code.
 */
using quabeTro.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace quabeTro.Services.Entrada
{
    public interface IEntradaRepository
    {
        Task<Boolean> DeleteEntrada(TAB_ENTRADA SEQUENCIAL);
        Task<TAB_ENTRADA> GetEntrada(string ID);
        Task<int> GetCountAllEntrada();
        Task<TAB_ENTRADA> GetEntradaPlacaSequencial(string PLACA, int SEQ);
        Task<List<TAB_ENTRADA>> GetAllEntrada(Boolean Com_Sem_Foto);
        Task<List<TAB_ENTRADA>> GetAllEntradaPaginada(int OFFSET, int FETCH);
        Task<TAB_ENTRADA> InsertEntrada(TAB_ENTRADA entrada);
        Task<Boolean> VerificaEstacionado(string PLACA);
        Task<int> Pega_Qtos_Carros_Mensalista_Estacionados(string cpf);
        Task<int> PegaQteCarrosNaSala(int COD_SALA);
    }
}

/*
 * Declares the asynchronous calls around TAB_MENSALISTAS records, most of them keyed by a CPF or
 * CPF/CNPJ string. They cover the client record, the cars registered to a client
 * (TAB_CARROS_MENSALISTAS), debits and paid monthly fees. They also return catalog lists of
 * manufacturers and of the models for a manufacturer name.
 */
using quabeTro.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace quabeTro.Services.Mensalista
{
    public interface IMensalistaRepository
    {
        /// <summary>
        /// Takes no arguments and returns an integer count.
        /// </summary>
        Task<int> VeExisteCarroMensalistaCadastrado();
        Task<Boolean> DeleteMensalista(TAB_MENSALISTAS ID);
        Task<List<TAB_MENSALISTAS>> GetAllMensalista();
        Task<Boolean> DeleteAllCarroMensalista(string cpf);
        Task<TAB_MENSALISTAS> GetMensalista(string cpf);
        Task<int> GetCountCarroMensalista(string CPF_CNPJ_MENSALISTA);
        Task<List<TAB_CARROS_MENSALISTAS>> GetAllCarroMensalista(string CPF_CNPJ_MENSALISTA);
        Task<TAB_MENSALISTAS> InsertMensalista(TAB_MENSALISTAS Mensalista);
        /// <summary>
        /// Returns the record rather than a Boolean, unlike most update calls in these interfaces.
        /// </summary>
        Task<TAB_MENSALISTAS> UpdateMensalista(TAB_MENSALISTAS Mensalista);
        Task<List<TAB_FABRICANTES>> GetAllFabricante();
        Task<TAB_CARROS_MENSALISTAS> InsertCarroMensalista(TAB_CARROS_MENSALISTAS mensalista);
        Task<TAB_CARROS_MENSALISTAS> GetCarroMensalistaPlacaExiste(string PLACA);
        Task<List<TAB_MODELO>> GetAllModelosDoFabricante(string NOME_FABR);
        Task<Boolean> DeleteCarroMensalista(TAB_CARROS_MENSALISTAS CARRO);
        /// <summary>
        /// Takes the current date as separate year, month and day integers, together with
        /// ANO_ANTECIPADO, MES_VENCIMENTO_ANTECIPADO and DIA_VENCIMENTO_CADASTRADO. It returns a
        /// list of TAB_MENSALIDADE_PAGA rows.
        /// </summary>
        Task<List<TAB_MENSALIDADE_PAGA>> Pega_Mensalidade_Paga(int ANO_ATUAL, int MES_ATUAL, int DIA_ATUAL, int ANO_ANTECIPADO, int MES_VENCIMENTO_ANTECIPADO, int DIA_VENCIMENTO_CADASTRADO);
        Task<List<TAB_MENSALISTAS_DEBITOS>> GetAllMensalistaDebito(string CPF_CNPJ_MENSALISTA);
        Task<TAB_MENSALISTAS_DEBITOS> InsertMensalistaDebito(TAB_MENSALISTAS_DEBITOS mensdebito);
        /// <summary>
        /// Deletes debits by CPF_MENSALISTA and reports a Boolean, while the other debit calls use
        /// CPF_CNPJ_MENSALISTA.
        /// </summary>
        Task<Boolean> DeleteMensalistaDebito(string CPF_MENSALISTA);
        Task<TAB_MENSALIDADE_PAGA> InsertMensalidadePaga(TAB_MENSALIDADE_PAGA menspaga);
    }
}

/*
 * Declares asynchronous storage of TAB_ENTRADA_SERVICOS rows. A list is read by the entry's ID
 * string, and a single row can be inserted or deleted. A bulk delete is also provided, and both
 * deletes return a Boolean.
 */
using quabeTro.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace quabeTro.Services.EntradaServicos
{
    public interface IEntradaServicoRepository
    {


        Task<List<TAB_ENTRADA_SERVICOS>> GetEntradaServico(string ID_ENTRADA);
        Task<TAB_ENTRADA_SERVICOS> InsertEntradaServico(TAB_ENTRADA_SERVICOS entrada_servico);        
        Task<Boolean> DeleteEntradaServico(TAB_ENTRADA_SERVICOS entradaservico);
        Task<Boolean> DeleteAllServicoVendido();
    }
}

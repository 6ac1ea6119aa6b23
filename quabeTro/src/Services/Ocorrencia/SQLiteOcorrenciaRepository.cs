using quabeTro.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace quabeTro.Services.Ocorrencia
{
    /// <summary>
    /// Cópia local (no aparelho) das ocorrências diárias trazidas do servidor, lida pelo
    /// relatório de ocorrências. Uma linha por loja e dia.
    /// </summary>
    public class SQLiteOcorrenciaRepository
    {
        private static readonly string ARQUIVO = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ocorrencias.json");

        private static List<TAB_OCORRENCIAS> Le_Todas()
        {
            if (!File.Exists(ARQUIVO))
                return new List<TAB_OCORRENCIAS>();
            return JsonConvert.DeserializeObject<List<TAB_OCORRENCIAS>>(File.ReadAllText(ARQUIVO)) ?? new List<TAB_OCORRENCIAS>();
        }

        /// <summary>
        /// Grava (ou substitui) a linha do dia de cada ocorrência recebida.
        /// </summary>
        public async Task SalvaOcorrenciasAsync(List<TAB_OCORRENCIAS> ocorrencias)
        {
            await Task.Run(() =>
            {
                List<TAB_OCORRENCIAS> TODAS = Le_Todas();
                foreach (var oc in ocorrencias)
                {
                    TODAS.RemoveAll(x => x.IDENTIFICADOR == oc.IDENTIFICADOR && x.NUMERO_LOJA == oc.NUMERO_LOJA
                                         && x.DATA_OCORRENCIA.Date == oc.DATA_OCORRENCIA.Date);
                    TODAS.Add(oc);
                }
                Directory.CreateDirectory(Path.GetDirectoryName(ARQUIVO));
                File.WriteAllText(ARQUIVO, JsonConvert.SerializeObject(TODAS, Formatting.Indented));
            }).ConfigureAwait(true);
        }

        /// <summary>
        /// Ocorrências da loja entre as duas datas (dias inteiros), em ordem de data. OPERADOR 99
        /// traz as de todos os operadores.
        /// </summary>
        public async Task<List<TAB_OCORRENCIAS>> GetEventosPorDatasAsync(DateTime DATA_INICIAL, DateTime DATA_FINAL, int OPERADOR)
        {
            return await Task.Run(() => Le_Todas()
                .Where(x => x.IDENTIFICADOR == App.AUTORIZADO.CPF_CNPJ && x.NUMERO_LOJA == App.AUTORIZADO.NUMERO_LOJA)
                .Where(x => x.DATA_OCORRENCIA.Date >= DATA_INICIAL.Date && x.DATA_OCORRENCIA.Date <= DATA_FINAL.Date)
                .Where(x => OPERADOR == 99 || x.OPERADOR == OPERADOR)
                .OrderBy(x => x.DATA_OCORRENCIA)
                .ToList()).ConfigureAwait(true);
        }
    }
}

/*
 * Saves the fiscal document for a payment as a TAB_RPS. When the NFSe option is on, the note is
 * sent through TecnoSpeedHelper, its processing details are fetched right after, and the record is
 * saved. Otherwise a series and number are taken from the sequence, the RPS is saved, and it is
 * printed when a printer is set up. Every failure shows an alert and returns false, and success
 * ends with a summary alert, so callers only need the boolean.
 */
using quabeTro.Helpers;
using quabeTro.Models;
using quabeTro.ModelTecnoSpeed;
using quabeTro.Services.RPS;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace quabeTro.Utils
{
    /// <summary>
    /// Emite o documento fiscal de um recebimento. Com GERA_NFSE a nota é emitida na hora pelo
    /// PlugNotas (TecnoSpeed) e guardada com o id, o número e os links do PDF/XML; com GERA_RPS
    /// só o RPS (série e número do TAB_SEQUENCIAL) é guardado, para virar nota depois.
    /// </summary>
    public class Emite_RPS_NFSE
    {
        public async Task<bool> Emite_Nota(string CPF_CNPJ, decimal VALOR, string PLACA)
        {
            IRPSRepository _rpsRepository = new RPSRepository();

            // Fields shared by both paths: the value is stored without surcharge or discount, and
            // RZ starts at 0.
            TAB_RPS RPS = new TAB_RPS();
            RPS.IDENTIFICADOR = App.AUTORIZADO.CPF_CNPJ;
            RPS.NUMERO_LOJA = App.AUTORIZADO.NUMERO_LOJA;
            RPS.DATA_RPS = DateTime.Now;
            RPS.CPF_CNPJ = CPF_CNPJ;
            RPS.VALOR = VALOR;
            RPS.ACRESCIMO = 0;
            RPS.DESCONTO = 0;
            RPS.RZ = 0;

            // Only the value 1 selects the NFSe path; any other value makes an RPS.
            if (App.PARAMETROS.GERA_NFSE == 1)
            {
                TecnoSpeedHelper TECNO = new TecnoSpeedHelper();
                TECNO_RETORNO_CONSULTA_RPS ENVIO = await TECNO.EnviarRPS(CPF_CNPJ, VALOR).ConfigureAwait(true);

                // A null answer is reported as an incomplete customer registration, and nothing is
                // saved.
                if (ENVIO == null)
                {
                    await Application.Current.MainPage.DisplayAlert("NFSe", "Cadastro do Cliente RPS incompleto (Programação -> Cliente RPS).", "OK").ConfigureAwait(true);
                    return false;
                }
                // An error text, or an answer with no documents, also stops before saving; the
                // alert shows the error text and the message run together.
                if (!string.IsNullOrEmpty(ENVIO.erro_webservice) || ENVIO.documents == null || ENVIO.documents.Count == 0)
                {
                    await Application.Current.MainPage.DisplayAlert("NFSe", "Nota não emitida." + Environment.NewLine + ENVIO.erro_webservice + ENVIO.message, "OK").ConfigureAwait(true);
                    return false;
                }

                // Only the first document's id is used, and it is the key for the query below.
                string ID = ENVIO.documents[0].id;
                RPS.ID_PLUGNOTAS = ID;
                RPS.RPS_NFSE = "NFSE";
                // GERADO 1 marks the record as already issued; the RPS path saves 0.
                RPS.GERADO = 1;

                // If the query returns nothing, the record is saved without series, number and
                // links, and the alert shows an empty situation.
                List<TECNO_PROCESSADO> PROCESSADO = await TECNO.ConsultarRPS(ID).ConfigureAwait(true);
                string SITUACAO = "";
                if (PROCESSADO != null && PROCESSADO.Count > 0)
                {
                    RPS.SERIE = PROCESSADO[0].serie;
                    RPS.NUMERO = PROCESSADO[0].numeroNfse;
                    RPS.LOTE = PROCESSADO[0].lote;
                    RPS.AUTORIZACAO = PROCESSADO[0].autorizacao;
                    RPS.LINK_PDF = PROCESSADO[0].pdf;
                    RPS.LINK_XML = PROCESSADO[0].xml;
                    SITUACAO = PROCESSADO[0].situacao;
                }

                await _rpsRepository.InsertRPS(RPS).ConfigureAwait(true);

                await Application.Current.MainPage.DisplayAlert("NFSe", "Nota enviada. Situação: " + SITUACAO + Environment.NewLine + "Protocolo: " + ENVIO.protocol, "OK").ConfigureAwait(true);
                return true;
            }

            // The series and number are fetched before saving, so they are on the record handed to
            // the repository.
            RPS.SERIE = await Pega_Sequencial.Pega_SERIE_RPS(false).ConfigureAwait(true);
            RPS.NUMERO = await Pega_Sequencial.Pega_SEQUENCIAL_RPS(true).ConfigureAwait(true);
            RPS.RPS_NFSE = "RPS";
            RPS.GERADO = 0;

            TAB_RPS GRAVADO = await _rpsRepository.InsertRPS(RPS).ConfigureAwait(true);
            // The save counts as done only when a record with a non-empty Id comes back; otherwise
            // the alert says it was not saved and nothing is printed.
            if (GRAVADO == null || string.IsNullOrEmpty(GRAVADO.Id))
            {
                await Application.Current.MainPage.DisplayAlert("RPS", "RPS não foi gravado na Nuvem.", "OK").ConfigureAwait(true);
                return false;
            }
            // USA_IMPRESSORA is the flag set by Carrega_Impressora; the print result is not
            // checked, so a failed print still ends in true.
            if (App.USA_IMPRESSORA)
                await new ImprimeRecibo().Imprime_RPS(RPS, PLACA).ConfigureAwait(true);

            await Application.Current.MainPage.DisplayAlert("RPS", "RPS emitido: Série " + RPS.SERIE + " Nº " + RPS.NUMERO.ToString() + (string.IsNullOrEmpty(PLACA) ? "" : Environment.NewLine + "Placa: " + PLACA), "OK").ConfigureAwait(true);
            return true;
        }
    }
}

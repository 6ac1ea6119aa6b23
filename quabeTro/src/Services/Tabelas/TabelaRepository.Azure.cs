/*
 * Performs the price-table operations against the TAB_PRECOS_ESTADIA table of the shared mobile
 * service client held in MainPage.MobileService. Each method wraps its single service call in a
 * try block. On failure it shows the exception message in an alert on the current main page and
 * does not rethrow. Callers therefore never see exceptions from here: lookups come back as null,
 * MaxTabelaId as 0, and Update or Delete simply complete.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using quabeTro.Models;
using quabeTro.Services.Autenticacao;
using quabeTro.Utils;
using quabeTro.Validator.Usuarios;
using Microsoft.WindowsAzure.MobileServices;
using Microsoft.WindowsAzure.MobileServices.Sync;
using Xamarin.Forms;

namespace quabeTro.Services.Tabelas
{
    public class TabelaRepository : ITabelaRepository
    {
        public async Task<TAB_PRECOS_ESTADIA> InsertTabela(TAB_PRECOS_ESTADIA TABELA)
        {
            try
            {
                // Returns the record as the service hands it back after insertion; a null return
                // means the insert failed and the alert has already been shown.
                var ret = await MainPage.MobileService.GetTable<TAB_PRECOS_ESTADIA>().InsertAsync(TABELA);

                return ret;
            }
            catch (Exception e)
            {
                await Application.Current.MainPage.DisplayAlert("Erro", e.Message.ToString(), "OK");
                return null;
            }
        }

        public async Task UpdateTabela(TAB_PRECOS_ESTADIA TABELA)
        {
            try
            {
                await MainPage.MobileService.GetTable<TAB_PRECOS_ESTADIA>().UpdateAsync(TABELA);

            }
            catch (Exception e)
            {
                await Application.Current.MainPage.DisplayAlert("Erro", e.Message.ToString(), "OK");
            }
        }

        public async Task DeleteTabela(TAB_PRECOS_ESTADIA TABELA)
        {
            try
            {
                await MainPage.MobileService.GetTable<TAB_PRECOS_ESTADIA>().DeleteAsync(TABELA);
            }
            catch (Exception e)
            {
                await Application.Current.MainPage.DisplayAlert("Erro", e.Message.ToString(), "OK");
            }
        }

        public async Task<TAB_PRECOS_ESTADIA> GetTabela(int NUMERO)
        {
            var TABELA = new TAB_PRECOS_ESTADIA();

            try
            {
                // Pulls every row whose TABELA equals NUMERO and keeps the first, so if several
                // rows share a number, whichever comes first in the result wins.
                TABELA = (await MainPage.MobileService.GetTable<TAB_PRECOS_ESTADIA>()
                          .Where(a =>
                          a.TABELA == NUMERO
                          ).ToListAsync()).FirstOrDefault();

                // No match yields a new blank record rather than null, so null from this method
                // means only that the query threw.
                if (TABELA == null)
                {
                    TABELA = new TAB_PRECOS_ESTADIA();
                }
            }
            catch (Exception e)
            {
                await Application.Current.MainPage.DisplayAlert("Erro", e.Message.ToString(), "OK");
                return null;
            }

            return TABELA;
        }

        public async Task<List<TAB_PRECOS_ESTADIA>> GetTabelaAll()
        {
            List<TAB_PRECOS_ESTADIA> ListaTabela = new List<TAB_PRECOS_ESTADIA>();

            try
            {
                // Rows whose NOME_TABELA is exactly "SEM USO" are left out; every other row comes
                // back.
                ListaTabela = await MainPage.MobileService.GetTable<TAB_PRECOS_ESTADIA>()
                    .Where(a=> a.NOME_TABELA != "SEM USO")
                    .ToListAsync();

                return ListaTabela;
            }
            catch (MobileServicePushFailedException p)
            {
                await Application.Current.MainPage.DisplayAlert("Erro", p.Message.ToString(), "OK");
                return null;
            }
            catch (Exception e)
            {
                await Application.Current.MainPage.DisplayAlert("Erro", e.Message.ToString(), "OK");
                return null;
            }

        }

        public async Task<int> MaxTabelaId()
        {
            int cod_max = 0;

            try
            {
                // Sorts by TABELA descending and takes the first row's number plus one; with
                // tables 1, 4 and 7 stored this yields 8, and an empty table yields 1.
                var max = await MainPage.MobileService.GetTable<TAB_PRECOS_ESTADIA>()
                    .OrderByDescending(a => a.TABELA)
                    .ToCollectionAsync();

                return max.Count == 0 ? cod_max = 1 : cod_max = (max[0].TABELA + 1);
            }
            catch (Exception e)
            {
                await Application.Current.MainPage.DisplayAlert("Erro", e.Message.ToString(), "OK");
                // Zero signals failure, since a successful call always yields at least 1.
                return 0;
            }
        }
    }
}

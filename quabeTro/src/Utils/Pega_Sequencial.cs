/*
 * Hands out numbers from one stored row of counters and one text series, and lets callers restart
 * them. Every public method takes the same path: it creates a SequencialRepository, reads the row
 * through GetAllSequencial, and falls back to CriaPadraoSequencial when that row has no
 * IDENTIFICADOR. It then changes one or more fields and, when something changed, writes the whole
 * row back through UpdateSequencial. Most counters hand back the value held before the increment
 * and restart at 1 past their limit; Pega_SEQUENCIAL_RPS also calls Pega_SERIE_RPS to move to the
 * next series. The class holds no fields, so state lives in the stored row and, for RZ, in
 * App.SEQUENCIAL_RZ.
 */
using quabeTro.Models;
using quabeTro.Services.Sequencial;
using System;
using System.Threading.Tasks;

namespace quabeTro.Utils
{
    /// <summary>
    /// Reads and advances the numbers kept in the single stored sequence row. Every method creates
    /// the default row first if none exists.
    /// </summary>
    public class Pega_Sequencial
    {
        /// <summary>
        /// Returns the current sequence row without changing any value.
        /// </summary>
        public static async Task<TAB_SEQUENCIAL> Pega_TODOS_SEQUENCIAIS()
        {
            // A new repository is created on each call rather than shared, so every method here
            // reads the row fresh and nothing is cached in this class between calls.
            ISequencialRepository _sequencialRepository = new SequencialRepository();
            TAB_SEQUENCIAL CRIA_SEQUENCIAL = await _sequencialRepository.GetAllSequencial();
            TAB_SEQUENCIAL SEQUENCIAL = new TAB_SEQUENCIAL();

            // The row counts as missing when IDENTIFICADOR is null, so GetAllSequencial has to
            // return an object even when nothing is stored; a null return would throw
            // NullReferenceException on this check.
            if (CRIA_SEQUENCIAL.IDENTIFICADOR == null)
            {
                // The row from CriaPadraoSequencial is returned with whatever starting values it
                // holds; this method neither changes it nor calls UpdateSequencial.
                SEQUENCIAL = await _sequencialRepository.CriaPadraoSequencial();
            }
            else
            {
                SEQUENCIAL = CRIA_SEQUENCIAL;
            }

            return SEQUENCIAL;
        }

        /// <summary>
        /// Returns the value before the increment, so the first caller receives the stored number
        /// and the next value is saved. Example: 9999 returns 9999 and stores 1.
        /// </summary>
        public static async Task<int> Pega_SEQUENCIAL(bool INCREMENTAR)
        {
            ISequencialRepository _sequencialRepository = new SequencialRepository();
            TAB_SEQUENCIAL CRIA_SEQUENCIAL = await _sequencialRepository.GetAllSequencial();
            TAB_SEQUENCIAL SEQUENCIAL = new TAB_SEQUENCIAL();

            // Every method below repeats this same missing-row check on its own, so a change to
            // how a missing row is detected has to be made in each one.
            if (CRIA_SEQUENCIAL.IDENTIFICADOR == null) SEQUENCIAL = await _sequencialRepository.CriaPadraoSequencial();
            else SEQUENCIAL = CRIA_SEQUENCIAL;

            // An int is copied by value, so the increment below does not change RETORNO; with
            // INCREMENTAR false the method is a plain read of the stored number.
            int RETORNO = SEQUENCIAL.SEQUENCIAL;
            if (INCREMENTAR)
            {
                SEQUENCIAL.SEQUENCIAL++;
                // The limit is tested after the increment: 9999 becomes 10000, fails the test and
                // is set to 1, so a counter that starts between 1 and 9999 stays in that range.
                if (SEQUENCIAL.SEQUENCIAL > 9999)
                {
                    SEQUENCIAL.SEQUENCIAL = 1;
                }
                // UpdateSequencial is called only inside this branch, so a false argument never
                // writes the row back.
                await _sequencialRepository.UpdateSequencial(SEQUENCIAL);
            }


            return RETORNO;
        }

        /// <summary>
        /// Stores 1 and returns 1, so the next Pega_SEQUENCIAL(true) call hands out 1.
        /// </summary>
        public static async Task<int> Zera_SEQUENCIAL_ENTRADA()
        {
            ISequencialRepository _sequencialRepository = new SequencialRepository();
            TAB_SEQUENCIAL CRIA_SEQUENCIAL = await _sequencialRepository.GetAllSequencial();
            TAB_SEQUENCIAL SEQUENCIAL = new TAB_SEQUENCIAL();

            if (CRIA_SEQUENCIAL.IDENTIFICADOR == null) SEQUENCIAL = await _sequencialRepository.CriaPadraoSequencial();
            else SEQUENCIAL = CRIA_SEQUENCIAL;

            // The counter is set to 1 without looking at its old value, and every other field goes
            // back to storage with the value just read.
            SEQUENCIAL.SEQUENCIAL = 1;
            int RETORNO = SEQUENCIAL.SEQUENCIAL;
            await _sequencialRepository.UpdateSequencial(SEQUENCIAL);
            return RETORNO;
        }

        /// <summary>
        /// Returns the series before the increment, like the other counters, and saves the
        /// appended one.
        /// </summary>
        public static async Task<string> Pega_SERIE_RPS(bool INCREMENTAR)
        {
            ISequencialRepository _sequencialRepository = new SequencialRepository();
            TAB_SEQUENCIAL CRIA_SEQUENCIAL = await _sequencialRepository.GetAllSequencial();
            TAB_SEQUENCIAL SEQUENCIAL = new TAB_SEQUENCIAL();

            if (CRIA_SEQUENCIAL.IDENTIFICADOR == null) SEQUENCIAL = await _sequencialRepository.CriaPadraoSequencial();
            else SEQUENCIAL = CRIA_SEQUENCIAL;

            // Strings are immutable, so RETORNO keeps the old series even after the concatenation
            // below replaces SERIE_RPS on the row.
            string RETORNO = SEQUENCIAL.SERIE_RPS;
            if (INCREMENTAR)
            {
                // Example: a series of "1" becomes "11"; the series grows by text concatenation.
                SEQUENCIAL.SERIE_RPS = SEQUENCIAL.SERIE_RPS + "1";
                // Only the series changes here, but the whole row read above is written back, so
                // every other field is saved with the value this method read.
                await _sequencialRepository.UpdateSequencial(SEQUENCIAL);
            }


            return RETORNO;
        }

        /// <summary>
        /// Returns the old value like the other counters. Past the five-digit limit the next number
        /// is 1 in the next series. Example: 99999 in series "E" returns 99999 and stores 1 in "E1".
        /// </summary>
        public static async Task<int> Pega_SEQUENCIAL_RPS(bool INCREMENTAR)
        {
            ISequencialRepository _sequencialRepository = new SequencialRepository();
            TAB_SEQUENCIAL CRIA_SEQUENCIAL = await _sequencialRepository.GetAllSequencial();
            TAB_SEQUENCIAL _sequencial = new TAB_SEQUENCIAL();

            if (CRIA_SEQUENCIAL.IDENTIFICADOR == null) _sequencial = await _sequencialRepository.CriaPadraoSequencial();
            else _sequencial = CRIA_SEQUENCIAL;

            // Captured before any change, so the caller gets the old number even on the call where
            // the wrap below also moves the series on.
            int RETORNO = _sequencial.SEQUENCIAL_RPS;
            if (INCREMENTAR)
            {
                _sequencial.SEQUENCIAL_RPS++;
                // Example: 99999 becomes 100000, which is over the five-digit limit, so the number
                // restarts at 1 and the series is advanced inside this branch.
                if (_sequencial.SEQUENCIAL_RPS > 99999)
                {
                    _sequencial.SEQUENCIAL_RPS = 1;
                    // This call re-reads and saves the row on its own, so the next series is also
                    // set on _sequencial before the update below.
                    string NOVA_SERIE = await Pega_SERIE_RPS(true);
                    // NOVA_SERIE holds the series as it was before Pega_SERIE_RPS appended to it,
                    // so adding "1" again rebuilds the saved value: "E" gives "E1". The result is
                    // the same text whether or not _sequencial already shows the change made
                    // inside that call.
                    _sequencial.SERIE_RPS = NOVA_SERIE + "1";
                }
                // This single update stores the new number and, after a wrap, the new series set
                // just above.
                await _sequencialRepository.UpdateSequencial(_sequencial);
            }

            return RETORNO;
        }

        /// <summary>
        /// Returns the value after the increment, unlike most counters here, and also copies it
        /// into App.SEQUENCIAL_RZ. Example: 9999 becomes 1, and 1 is returned.
        /// </summary>
        public static async Task<int> Pega_SEQUENCIAL_RZ(bool INCREMENTAR)
        {
            ISequencialRepository _sequencialRepository = new SequencialRepository();
            TAB_SEQUENCIAL CRIA_SEQUENCIAL = await _sequencialRepository.GetAllSequencial();
            TAB_SEQUENCIAL SEQUENCIAL = new TAB_SEQUENCIAL();

            if (CRIA_SEQUENCIAL.IDENTIFICADOR == null) SEQUENCIAL = await _sequencialRepository.CriaPadraoSequencial();
            else SEQUENCIAL = CRIA_SEQUENCIAL;

            // The old value is read first, but with INCREMENTAR true it is replaced below, so only
            // a false argument returns the stored number unchanged.
            int RETORNO = SEQUENCIAL.SEQUENCIAL_RZ;
            if (INCREMENTAR)
            {
                SEQUENCIAL.SEQUENCIAL_RZ++;
                if (SEQUENCIAL.SEQUENCIAL_RZ > 9999)
                {
                    SEQUENCIAL.SEQUENCIAL_RZ = 1;
                }
                // RETORNO is taken again after the wrap check, so it equals the value now stored,
                // between 1 and 9999 when the counter started in that range.
                RETORNO = SEQUENCIAL.SEQUENCIAL_RZ;
                await _sequencialRepository.UpdateSequencial(SEQUENCIAL);
            }
            // This runs even when not incrementing, so App.SEQUENCIAL_RZ always reflects the
            // latest read.
            App.SEQUENCIAL_RZ = RETORNO;
            return RETORNO;
        }

        // PEGA O PROXIMO SEQUENCIAL DE RELATORIOS
        public static async Task<int> Pega_SEQUENCIAL_RELATORIOS(bool INCREMENTAR)
        {
            // Returns the value held before the increment, restarts at 1 after 9999, and with
            // INCREMENTAR false only reads; the same shape as Pega_SEQUENCIAL, applied to
            // SEQUENCIAL_RELATORIOS.
            ISequencialRepository _sequencialRepository = new SequencialRepository();
            TAB_SEQUENCIAL CRIA_SEQUENCIAL = await _sequencialRepository.GetAllSequencial();
            TAB_SEQUENCIAL SEQUENCIAL = new TAB_SEQUENCIAL();

            if (CRIA_SEQUENCIAL.IDENTIFICADOR == null) SEQUENCIAL = await _sequencialRepository.CriaPadraoSequencial();
            else SEQUENCIAL = CRIA_SEQUENCIAL;

            int RETORNO = SEQUENCIAL.SEQUENCIAL_RELATORIOS;
            if (INCREMENTAR)
            {
                SEQUENCIAL.SEQUENCIAL_RELATORIOS++;
                if (SEQUENCIAL.SEQUENCIAL_RELATORIOS > 9999)
                {
                    SEQUENCIAL.SEQUENCIAL_RELATORIOS = 1;
                }
                await _sequencialRepository.UpdateSequencial(SEQUENCIAL);
            }


            return RETORNO;
        }

        /// <summary>
        /// Same pattern as the other four-digit counters: returns the old value and wraps after
        /// 9999 to 1.
        /// </summary>
        public static async Task<int> Pega_SEQUENCIAL_SANGRIA(bool INCREMENTAR)
        {
            ISequencialRepository _sequencialRepository = new SequencialRepository();
            TAB_SEQUENCIAL CRIA_SEQUENCIAL = await _sequencialRepository.GetAllSequencial();
            TAB_SEQUENCIAL SEQUENCIAL = new TAB_SEQUENCIAL();

            if (CRIA_SEQUENCIAL.IDENTIFICADOR == null) SEQUENCIAL = await _sequencialRepository.CriaPadraoSequencial();
            else SEQUENCIAL = CRIA_SEQUENCIAL;

            int RETORNO = SEQUENCIAL.SEQUENCIAL_SANGRIA;
            if (INCREMENTAR)
            {
                SEQUENCIAL.SEQUENCIAL_SANGRIA++;
                if (SEQUENCIAL.SEQUENCIAL_SANGRIA > 9999)
                {
                    SEQUENCIAL.SEQUENCIAL_SANGRIA = 1;
                }
                await _sequencialRepository.UpdateSequencial(SEQUENCIAL);
            }


            return RETORNO;
        }

        /// <summary>
        /// Same shape as Pega_SEQUENCIAL_SANGRIA but for SEQUENCIAL_FUNDO: the old value comes
        /// back, 9999 is followed by 1, and a false argument writes nothing.
        /// </summary>
        public static async Task<int> Pega_SEQUENCIAL_FUNDO(bool INCREMENTAR)
        {
            ISequencialRepository _sequencialRepository = new SequencialRepository();
            TAB_SEQUENCIAL CRIA_SEQUENCIAL = await _sequencialRepository.GetAllSequencial();
            TAB_SEQUENCIAL SEQUENCIAL = new TAB_SEQUENCIAL();

            if (CRIA_SEQUENCIAL.IDENTIFICADOR == null) SEQUENCIAL = await _sequencialRepository.CriaPadraoSequencial();
            else SEQUENCIAL = CRIA_SEQUENCIAL;

            int RETORNO = SEQUENCIAL.SEQUENCIAL_FUNDO;
            if (INCREMENTAR)
            {
                SEQUENCIAL.SEQUENCIAL_FUNDO++;
                if (SEQUENCIAL.SEQUENCIAL_FUNDO > 9999)
                {
                    SEQUENCIAL.SEQUENCIAL_FUNDO = 1;
                }
                await _sequencialRepository.UpdateSequencial(SEQUENCIAL);
            }


            return RETORNO;
        }

        /// <summary>
        /// Same four-digit pattern for SEQUENCIAL_ABERTURA: returns the number before the
        /// increment, stores 1 after 9999, and writes only when INCREMENTAR is true.
        /// </summary>
        public static async Task<int> Pega_SEQUENCIAL_ABERTURA(bool INCREMENTAR)
        {
            ISequencialRepository _sequencialRepository = new SequencialRepository();
            TAB_SEQUENCIAL CRIA_SEQUENCIAL = await _sequencialRepository.GetAllSequencial();
            TAB_SEQUENCIAL SEQUENCIAL = new TAB_SEQUENCIAL();

            if (CRIA_SEQUENCIAL.IDENTIFICADOR == null) SEQUENCIAL = await _sequencialRepository.CriaPadraoSequencial();
            else SEQUENCIAL = CRIA_SEQUENCIAL;

            int RETORNO = SEQUENCIAL.SEQUENCIAL_ABERTURA;
            if (INCREMENTAR)
            {
                SEQUENCIAL.SEQUENCIAL_ABERTURA++;
                if (SEQUENCIAL.SEQUENCIAL_ABERTURA > 9999)
                {
                    SEQUENCIAL.SEQUENCIAL_ABERTURA = 1;
                }
                await _sequencialRepository.UpdateSequencial(SEQUENCIAL);
            }


            return RETORNO;
        }

        /// <summary>
        /// The EXTRA counters wrap after 999999, not 9999.
        /// </summary>
        public static async Task<int> Pega_SEQUENCIAL_EXTRA_1(bool INCREMENTAR)
        {
            ISequencialRepository _sequencialRepository = new SequencialRepository();
            TAB_SEQUENCIAL CRIA_SEQUENCIAL = await _sequencialRepository.GetAllSequencial();
            TAB_SEQUENCIAL SEQUENCIAL = new TAB_SEQUENCIAL();

            if (CRIA_SEQUENCIAL.IDENTIFICADOR == null) SEQUENCIAL = await _sequencialRepository.CriaPadraoSequencial();
            else SEQUENCIAL = CRIA_SEQUENCIAL;

            int RETORNO = SEQUENCIAL.SEQUENCIAL_EXTRA_1;
            if (INCREMENTAR)
            {
                SEQUENCIAL.SEQUENCIAL_EXTRA_1++;
                // Example: 999999 becomes 1000000, which is over the limit, so 1 is stored while
                // 999999 is returned to the caller.
                if (SEQUENCIAL.SEQUENCIAL_EXTRA_1 > 999999)
                {
                    SEQUENCIAL.SEQUENCIAL_EXTRA_1 = 1;
                }
                await _sequencialRepository.UpdateSequencial(SEQUENCIAL);
            }


            return RETORNO;
        }

        /// <summary>
        /// Same six-digit rule as Pega_SEQUENCIAL_EXTRA_1, applied to SEQUENCIAL_EXTRA_2: the old
        /// value is returned and 999999 is followed by 1.
        /// </summary>
        public static async Task<int> Pega_SEQUENCIAL_EXTRA_2(bool INCREMENTAR)
        {
            ISequencialRepository _sequencialRepository = new SequencialRepository();
            TAB_SEQUENCIAL CRIA_SEQUENCIAL = await _sequencialRepository.GetAllSequencial();
            TAB_SEQUENCIAL SEQUENCIAL = new TAB_SEQUENCIAL();

            if (CRIA_SEQUENCIAL.IDENTIFICADOR == null) SEQUENCIAL = await _sequencialRepository.CriaPadraoSequencial();
            else SEQUENCIAL = CRIA_SEQUENCIAL;

            int RETORNO = SEQUENCIAL.SEQUENCIAL_EXTRA_2;
            if (INCREMENTAR)
            {
                SEQUENCIAL.SEQUENCIAL_EXTRA_2++;
                if (SEQUENCIAL.SEQUENCIAL_EXTRA_2 > 999999)
                {
                    SEQUENCIAL.SEQUENCIAL_EXTRA_2 = 1;
                }
                await _sequencialRepository.UpdateSequencial(SEQUENCIAL);
            }


            return RETORNO;
        }

        /// <summary>
        /// Same six-digit rule again, applied to SEQUENCIAL_EXTRA_3, with its own field and no link
        /// to the other two EXTRA counters.
        /// </summary>
        public static async Task<int> Pega_SEQUENCIAL_EXTRA_3(bool INCREMENTAR)
        {
            ISequencialRepository _sequencialRepository = new SequencialRepository();
            TAB_SEQUENCIAL CRIA_SEQUENCIAL = await _sequencialRepository.GetAllSequencial();
            TAB_SEQUENCIAL SEQUENCIAL = new TAB_SEQUENCIAL();

            if (CRIA_SEQUENCIAL.IDENTIFICADOR == null) SEQUENCIAL = await _sequencialRepository.CriaPadraoSequencial();
            else SEQUENCIAL = CRIA_SEQUENCIAL;

            int RETORNO = SEQUENCIAL.SEQUENCIAL_EXTRA_3;
            if (INCREMENTAR)
            {
                SEQUENCIAL.SEQUENCIAL_EXTRA_3++;
                if (SEQUENCIAL.SEQUENCIAL_EXTRA_3 > 999999)
                {
                    SEQUENCIAL.SEQUENCIAL_EXTRA_3 = 1;
                }
                await _sequencialRepository.UpdateSequencial(SEQUENCIAL);
            }


            return RETORNO;
        }

        /// <summary>
        /// Counts full resets. ZERA_SEQUENCIAIS does not change it, and only
        /// ZERA_CONTADOR_ZERAMENTO sets it back to 0.
        /// </summary>
        public static async Task<int> Pega_SEQUENCIAL_ZERAMENTO_TOTAL(bool INCREMENTAR)
        {
            ISequencialRepository _sequencialRepository = new SequencialRepository();
            TAB_SEQUENCIAL CRIA_SEQUENCIAL = await _sequencialRepository.GetAllSequencial();
            TAB_SEQUENCIAL SEQUENCIAL = new TAB_SEQUENCIAL();

            if (CRIA_SEQUENCIAL.IDENTIFICADOR == null) SEQUENCIAL = await _sequencialRepository.CriaPadraoSequencial();
            else SEQUENCIAL = CRIA_SEQUENCIAL;

            int RETORNO = SEQUENCIAL.SEQUENCIAL_ZERA_TOTAL;
            if (INCREMENTAR)
            {
                SEQUENCIAL.SEQUENCIAL_ZERA_TOTAL++;
                // Example: 9999 becomes 10000 and is stored as 1, so this wrap never brings the
                // count back to 0.
                if (SEQUENCIAL.SEQUENCIAL_ZERA_TOTAL > 9999)
                {
                    SEQUENCIAL.SEQUENCIAL_ZERA_TOTAL = 1;
                }
                await _sequencialRepository.UpdateSequencial(SEQUENCIAL);
            }


            return RETORNO;
        }

        /// <summary>
        /// Restarts every counter at 1, but leaves SERIE_RPS and SEQUENCIAL_ZERA_TOTAL untouched.
        /// Returns the reset count unchanged.
        /// </summary>
        public static async Task<int> ZERA_SEQUENCIAIS()
        {
            ISequencialRepository _sequencialRepository = new SequencialRepository();
            TAB_SEQUENCIAL CRIA_SEQUENCIAL = await _sequencialRepository.GetAllSequencial();
            TAB_SEQUENCIAL SEQUENCIAL = new TAB_SEQUENCIAL();

            if (CRIA_SEQUENCIAL.IDENTIFICADOR == null) SEQUENCIAL = await _sequencialRepository.CriaPadraoSequencial();
            else SEQUENCIAL = CRIA_SEQUENCIAL;

            // Ten counters are set here one by one, so a counter added to TAB_SEQUENCIAL is not
            // reset unless a line is added here. App.SEQUENCIAL_RZ is not touched and keeps its
            // last value until Pega_SEQUENCIAL_RZ runs again.
            SEQUENCIAL.SEQUENCIAL = 1;
            SEQUENCIAL.SEQUENCIAL_ABERTURA = 1;
            SEQUENCIAL.SEQUENCIAL_EXTRA_1 = 1;
            SEQUENCIAL.SEQUENCIAL_EXTRA_2 = 1;
            SEQUENCIAL.SEQUENCIAL_EXTRA_3 = 1;
            SEQUENCIAL.SEQUENCIAL_FUNDO = 1;
            SEQUENCIAL.SEQUENCIAL_RELATORIOS = 1;
            SEQUENCIAL.SEQUENCIAL_RPS = 1;
            SEQUENCIAL.SEQUENCIAL_RZ = 1;
            SEQUENCIAL.SEQUENCIAL_SANGRIA = 1;
            // The reset count is only read here, never incremented, so the caller gets the same
            // number it would get from Pega_SEQUENCIAL_ZERAMENTO_TOTAL(false).
            int RETORNO = SEQUENCIAL.SEQUENCIAL_ZERA_TOTAL;
            // One update writes all ten reset counters together with the untouched series and
            // reset count.
            await _sequencialRepository.UpdateSequencial(SEQUENCIAL);
            return RETORNO;
        }

        /// <summary>
        /// Changes only SEQUENCIAL_ZERA_TOTAL and leaves every other counter and the series as
        /// read; the value returned is always 0.
        /// </summary>
        public static async Task<int> ZERA_CONTADOR_ZERAMENTO()
        {
            ISequencialRepository _sequencialRepository = new SequencialRepository();
            TAB_SEQUENCIAL CRIA_SEQUENCIAL = await _sequencialRepository.GetAllSequencial();
            TAB_SEQUENCIAL SEQUENCIAL = new TAB_SEQUENCIAL();

            if (CRIA_SEQUENCIAL.IDENTIFICADOR == null) SEQUENCIAL = await _sequencialRepository.CriaPadraoSequencial();
            else SEQUENCIAL = CRIA_SEQUENCIAL;

            // Unlike the other counters, this one is reset to 0, so the first increment after it
            // returns 0.
            SEQUENCIAL.SEQUENCIAL_ZERA_TOTAL = 0;
            int RETORNO = SEQUENCIAL.SEQUENCIAL_ZERA_TOTAL; ;
            await _sequencialRepository.UpdateSequencial(SEQUENCIAL);
            return RETORNO;
        }
    }
}

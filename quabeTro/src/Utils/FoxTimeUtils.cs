using System;
using System.Diagnostics;
using quabeTro.Helpers;

namespace quabeTro.Utils
{
    /// <summary>
    /// Times the cloud steps and reads the server clock.
    /// </summary>
    public class FoxTimeUtils
    {
        /// <summary>
        /// Longest a step may take, in milliseconds.
        /// </summary>
        public const int TEMPO_MAXIMO = 60000;

        /// <summary>
        /// Logs how long the step took since TempoInicial (Environment.TickCount) and gives the
        /// milliseconds beyond TEMPO_MAXIMO, or 0 when it was in time.
        /// </summary>
        public int GetEnterprise(string etapa, int TempoInicial)
        {
            int decorrido = Environment.TickCount - TempoInicial;
            Debug.WriteLine($"{etapa}: {decorrido} ms");
            return decorrido > TEMPO_MAXIMO ? decorrido - TEMPO_MAXIMO : 0;
        }

        /// <summary>
        /// The server clock (PegaHoraLocal).
        /// </summary>
        public DateTime PegaHoraBanco()
        {
            return new DatabaseHelper().PegaHoraLocal().Result;
        }
    }
}

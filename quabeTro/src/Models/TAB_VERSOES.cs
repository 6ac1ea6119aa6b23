/*
 * Holds one version string per product key plus an erro message, with no logic. Every version is
 * text, so nothing here compares versions numerically.
 */
namespace quabeTro.Models
{
  public class TAB_VERSOES
  {
        public string VERSAO_ISATMOB { get; set; }
        public string VERSAO_IRESTMOB { get; set; }
        public string VERSAO_IPARK { get; set; }
        public string VERSAO_INFSE { get; set; }
        public string VERSAO_INFE { get; set; }
        public string VERSAO_IRESERVA { get; set; }
        public string VERSAO_APP1 { get; set; }
        public string VERSAO_APP2 { get; set; }
        public string VERSAO_APP3 { get; set; }
        public string VERSAO_APP4 { get; set; }
        public string VERSAO_APP5 { get; set; }        
        /// <summary>
        /// erro sits beside the versions, so one object can carry either the version results or a
        /// failure message.
        /// </summary>
        public string erro { get; set; }

    }

}

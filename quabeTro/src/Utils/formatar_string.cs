/*
 * Converts strings for display and storage: it fits digits into a mask, strips separator
 * characters, and replaces accented letters with plain ones, for both strings and byte arrays. The
 * methods share no state and do not call each other, so each can be used on its own.
 */
using System;
using System.Text;

namespace quabeTro.Utils
{
    public static class formatar_string
    {
        /// <summary>
        /// Accepts only the ASCII characters '0' to '9', so an empty string returns true and a null
        /// string throws when the loop runs.
        /// </summary>
        public static bool IsDigitsOnly(string str)
        {
            foreach (char c in str)
            {
                if (c < '0' || c > '9')
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Digits are fitted to the mask from its right end. For example, "12345" with mask "(##)
        /// ###" gives "12) 345". The leading "(" is dropped because no digit remains for the '#'
        /// slots before it. If there are more digits than '#' slots, the leftmost extra digits are
        /// discarded.
        /// </summary>
        public static string Formatar(this string valor, string mascara)
        {
            StringBuilder dado = new StringBuilder();

            // remove caracteres nao numericos
            foreach (char c in valor)
            {
                // Char.IsNumber also accepts Unicode digits and numeric symbols beyond 0-9, and
                // these are kept as digits.
                if (Char.IsNumber(c))
                    dado.Append(c);
            }

            int indMascara = mascara.Length;
            int indCampo = dado.Length;
            // Walks the mask backwards, using up one digit per '#'. It stops at the mask position
            // where the first kept digit will go, or at position 0 if the digits outnumber the
            // slots.
            for (; indCampo > 0 && indMascara > 0; )
                if (mascara[--indMascara] == '#')
                    indCampo--;

            StringBuilder saida = new StringBuilder();
            // Output starts at that mask position. Each '#' takes the next digit in order, and any
            // other mask character is copied as is.
            for (; indMascara < mascara.Length; indMascara++)
            {
                saida.Append(((mascara[indMascara] == '#') ? dado[indCampo++] : mascara[indMascara]));
            }
            return saida.ToString();
        }

        /// <summary>
        /// Removes only these seven separator characters. Every other character, letters included,
        /// passes through unchanged, and a null argument throws.
        /// </summary>
        public static string retira_so_numericos(string TEXTO)
        {
            return TEXTO.Replace(".", "").Replace("-", "").Replace("/", "").Replace(" ", "").Replace("(", "").Replace(")", "").Replace(",", "");
        }

        public static string RemoverAcentuacao(this string palavra)
        {

            string PalavraSemAcento = null;
            // The two strings are matched by position and both hold 46 characters. Editing one
            // without the other shifts the mapping.
            string ComAcentos = "áàãâäéèêëíìîïóòõôöúùûüçÁÀÃÂÄÉÈÊËÍÌÎÏÓÒÕÖÔÚÙÛÜÇ";
            string SemAcentos = "aaaaaeeeeiiiiooooouuuucAAAAAEEEEIIIIOOOOOUUUUC";
            // Implementação do código de remoção de acentuação

            if (!string.IsNullOrEmpty(palavra))
            {
                // For example, "ação" becomes "acao": 'ç' is at index 22 and maps to 'c', and 'ã'
                // is at index 2 and maps to 'a'.
                for (int i = 0; i < palavra.Length; i++)
                {
                    if (ComAcentos.IndexOf(Convert.ToChar(palavra.Substring(i, 1))) >= 0)
                    {
                        int x = ComAcentos.IndexOf(Convert.ToChar(palavra.Substring(i, 1)));
                        // The result starts as null. C# string concatenation treats null as empty,
                        // so the first append works.
                        PalavraSemAcento += SemAcentos.Substring(x, 1);
                    }
                    else
                    {
                        PalavraSemAcento += palavra.Substring(i, 1);
                    }
                }
            }
            else
            {
                // Null or empty input is returned as it came in.
                PalavraSemAcento = palavra;
            }

            return PalavraSemAcento;
        }

        /// <summary>
        /// Returns a new array of the same length, one output byte per input byte. A null array
        /// throws before the try block. Values not listed in the case labels are copied unchanged.
        /// </summary>
        public static byte[] RemoverAcentuacao(byte[] palavra)
        {
            byte[] PalavraSemAcento = new byte[palavra.Length];

            try
            {
                for (int i = 0; i < palavra.Length; i++)
                {
                    switch (palavra[i])
                    {
                        //á,à,ã,â,ä
                        case 224:
                        // The lowercase groups map to ASCII lowercase letters. The uppercase
                        // groups further down map to ASCII uppercase letters.
                        case 225:
                        case 226:
                        case 227:
                        case 228:
                            PalavraSemAcento[i] = (byte)'a';
                            break;

                        //é,è,ê,ë
                        case 232:
                        case 233:
                        case 234:
                        case 235:
                            PalavraSemAcento[i] = (byte)'e';
                            break;

                        //í,ì,î,ï
                        case 236:
                        case 237:
                        case 238:
                        case 239:
                            PalavraSemAcento[i] = (byte)'i';
                            break;

                        //ó,ò,õ,ô,ö
                        case 242:
                        case 243:
                        case 244:
                        case 245:
                        case 246:
                            PalavraSemAcento[i] = (byte)'o';
                            break;

                        //ú,ù,û,ü
                        case 249:
                        case 250:
                        case 251:
                        case 252:
                            PalavraSemAcento[i] = (byte)'u';
                            break;

                        //ç
                        case 231:
                            PalavraSemAcento[i] = (byte)'c';
                            break;

                        //Á,À,Ã,Â,Ä
                        case 193:
                        case 192:
                        case 195:
                        case 194:
                        case 196:
                            PalavraSemAcento[i] = (byte)'A';
                            break;

                        //É,È,Ê,Ë
                        case 201:
                        case 200:
                        case 202:
                        case 203:
                            PalavraSemAcento[i] = (byte)'E';
                            break;

                        //Í,Ì,Î,Ï
                        case 205:
                        case 204:
                        case 206:
                        case 207:
                            PalavraSemAcento[i] = (byte)'I';
                            break;

                        //Ó,Ò,Õ,Ô,Ö
                        case 211:
                        case 210:
                        case 213:
                        case 212:
                        case 214:
                            PalavraSemAcento[i] = (byte)'O';
                            break;

                        //Ú,Ù,Û,Ü
                        case 218:
                        case 217:
                        case 219:
                        case 220:
                            PalavraSemAcento[i] = (byte)'U';
                            break;

                        //Ç
                        case 199:
                            PalavraSemAcento[i] = (byte)'C';
                            break;


                        default:
                            PalavraSemAcento[i] = palavra[i];
                            break;
                    }
                }
            }
            catch { }

            return PalavraSemAcento;
        }
    }
}

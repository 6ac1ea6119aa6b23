/*
 * Checks CPF/CNPJ numbers, vehicle plates and card numbers, each as a stateless test on one
 * string. For CPF/CNPJ, separators are stripped, stray characters and single-digit repeats are
 * rejected, and the digits go to Digitos_Conferem with two weight tables. Digitos_Conferem asks
 * Digito for each check digit. ValidaCPF and ValidaCNPJ only add a length test on top.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace quabeTro.Utils
{
    /// <summary>
    /// Document and plate checks: a CPF (11 digits) or CNPJ (14 digits) is valid when both check
    /// digits match. Dots, dashes and slashes are ignored.
    /// </summary>
    public static class Valida
    {
        public static bool valida_CPF_CNPJ(string cpf_cnpj)
        {
            if (cpf_cnpj == null)
                return false;
            string numeros = new string(cpf_cnpj.Where(char.IsDigit).ToArray());
            // Every character other than dot, dash, slash or space must be a digit, so "123a.456"
            // fails because 'a' is counted but is not a digit.
            if (numeros.Length != cpf_cnpj.Count(c => !".-/ ".Contains(c)))
                return false;
            // Strings such as 11111111111 would pass the check-digit arithmetic, so they are
            // rejected here.
            if (numeros.Distinct().Count() == 1)
                return false;
            // CPF weights the first 9 digits for the first check digit and the first 10 for the
            // second; CNPJ does the same with 12 and 13.
            if (numeros.Length == 11)
                return Digitos_Conferem(numeros, new[] { 10, 9, 8, 7, 6, 5, 4, 3, 2 }, new[] { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 });
            if (numeros.Length == 14)
                return Digitos_Conferem(numeros, new[] { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 }, new[] { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 });
            return false;
        }

        public static bool ValidaCPF(string cpf)
        {
            return valida_CPF_CNPJ(cpf) && new string(cpf.Where(char.IsDigit).ToArray()).Length == 11;
        }

        public static bool ValidaCNPJ(string cnpj)
        {
            return valida_CPF_CNPJ(cnpj) && new string(cnpj.Where(char.IsDigit).ToArray()).Length == 14;
        }

        /// <summary>
        /// A plate is three letters and four characters: the old form (ABC1234) or Mercosul
        /// (ABC1D23).
        /// </summary>
        public static bool ValidaPlaca(string placa)
        {
            return placa != null && Regex.IsMatch(placa.ToUpperInvariant(), "^[A-Z]{3}[0-9][A-Z0-9][0-9]{2}$");
        }

        /// <summary>
        /// Card number check (Luhn): 13 to 19 digits, spaces ignored, whose check digit matches.
        /// </summary>
        public static bool ValidaNUmeroCartaoCredito(string numero)
        {
            if (numero == null)
                return false;
            string digitos = numero.Replace(" ", "");
            if (digitos.Length < 13 || digitos.Length > 19 || !digitos.All(char.IsDigit))
                return false;
            int soma = 0;
            for (int i = 0; i < digitos.Length; i++)
            {
                // Digits are read from the right, and every second one is doubled; for example, 7
                // becomes 14, and subtracting 9 gives 5, its digit sum.
                int d = digitos[digitos.Length - 1 - i] - '0';
                if (i % 2 == 1)
                {
                    d *= 2;
                    if (d > 9)
                        d -= 9;
                }
                soma += d;
            }
            return soma % 10 == 0;
        }

        private static bool Digitos_Conferem(string numeros, int[] pesos1, int[] pesos2)
        {
            // Each weight table's length is also the index of the check digit it verifies.
            return numeros[pesos1.Length] - '0' == Digito(numeros, pesos1)
                && numeros[pesos2.Length] - '0' == Digito(numeros, pesos2);
        }

        private static int Digito(string numeros, int[] pesos)
        {
            int soma = 0;
            for (int i = 0; i < pesos.Length; i++)
                soma += (numeros[i] - '0') * pesos[i];
            int resto = soma % 11;
            // A sum of 100 leaves remainder 1, giving 0; a sum of 102 leaves 3, giving 8.
            return resto < 2 ? 0 : 11 - resto;
        }
    }
}

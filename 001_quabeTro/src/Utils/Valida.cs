using System.Linq;

namespace quabeTro.Utils
{
    /// <summary>
    /// Document checks: a CPF (11 digits) or CNPJ (14 digits) is valid when both check digits
    /// match. Dots, dashes and slashes are ignored.
    /// </summary>
    public static class Valida
    {
        public static bool valida_CPF_CNPJ(string cpf_cnpj)
        {
            if (cpf_cnpj == null)
                return false;
            string numeros = new string(cpf_cnpj.Where(char.IsDigit).ToArray());
            if (numeros.Length != cpf_cnpj.Count(c => !".-/ ".Contains(c)))
                return false;
            if (numeros.Distinct().Count() == 1)
                return false;
            if (numeros.Length == 11)
                return Digitos_Conferem(numeros, new[] { 10, 9, 8, 7, 6, 5, 4, 3, 2 }, new[] { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 });
            if (numeros.Length == 14)
                return Digitos_Conferem(numeros, new[] { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 }, new[] { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 });
            return false;
        }

        private static bool Digitos_Conferem(string numeros, int[] pesos1, int[] pesos2)
        {
            return numeros[pesos1.Length] - '0' == Digito(numeros, pesos1)
                && numeros[pesos2.Length] - '0' == Digito(numeros, pesos2);
        }

        private static int Digito(string numeros, int[] pesos)
        {
            int soma = 0;
            for (int i = 0; i < pesos.Length; i++)
                soma += (numeros[i] - '0') * pesos[i];
            int resto = soma % 11;
            return resto < 2 ? 0 : 11 - resto;
        }
    }
}

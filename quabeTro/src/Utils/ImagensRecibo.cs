namespace quabeTro.Utils
{
    /// <summary>
    /// Images read at till opening (ImprimeRecibo.Le_Imagem) and printed on the receipts; null when
    /// the store has no such file.
    /// </summary>
    public static class AGUA_SERVICOS
    {
        public static byte[] Files_Array;
    }

    public static class LOGOTIPO_CARRO
    {
        public static byte[] Files_Array;
    }

    public static class LOGO_PIX_NFC
    {
        public static byte[] Files_Array;
    }
}

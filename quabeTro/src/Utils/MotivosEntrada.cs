namespace quabeTro.Utils
{
    /// <summary>
    /// Como o carro entrou / tipo da operação no caixa (ENTROU_COMO, TIPO_OPERACAO): os mesmos
    /// códigos que os relatórios mostram (1 avulso ... 6 cortesia, 7 isento, 8 convênio).
    /// </summary>
    public enum MotivosEntrada
    {
        ROTATIVO_AVULSO = 1,
        CORTESIA = 6,
        CONVENIO = 8
    }

    /// <summary>
    /// Códigos de ocorrência gravados por GravaOcorrencia.Grava_Ocorrencia (20 conta com serviço,
    /// 21 conta com troca de tabela, 22 desconto promoção, 23 desconto, 24 acréscimo).
    /// </summary>
    public enum Ocorrencias
    {
        SERVICO = 20,
        RECEBE_COM_VALIDACAO = 21,
        RECEBE_COM_DESCONTO_PROMO = 22,
        RECEBE_COM_DESCONTO = 23,
        RECEBE_COM_ACRESCIMO = 24
    }
}

namespace SIVPP_Mensagens.ResourcesFile
{
    /// <summary>
    /// Mensagens de erro do SIVPP.
    /// </summary>
    public static class MensagemErro
    {
        public const string Geral_FalhaNaoEsperada = "Falha não esperada em {0}: {1}";
    }

    /// <summary>
    /// Mensagens de informação do SIVPP.
    /// </summary>
    public static class MensagemInformacao
    {
        public const string ErroAoAlterarFoto = "Não foi possível enviar a foto alterada à empresa; a alteração foi desfeita.";
        public const string FalhaAoEnviarFotoParaOtimiza = "A foto foi salva, mas não pôde ser enviada à empresa.";
        public const string FotoEnviadaSucesso = "Foto enviada com sucesso.";
    }
}

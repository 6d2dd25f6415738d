/*
 * Holds the fixed Portuguese texts shown to the user, grouped by kind: titles, errors, alerts,
 * confirmations and information. Texts with {0} are format strings that take one argument; the
 * rest are shown as they stand. MensagemErro and MensagemInformacao share their names with classes
 * in SIVPP_Mensagens.ResourcesFile, so which one a caller gets depends on its using directives.
 */
namespace SIVApp.Mensagens
{
    /// <summary>
    /// Títulos das mensagens.
    /// </summary>
    public static class MensagemTitulo
    {
        public const string Geral_Atencao = "Atenção";
        public const string Geral_Confirmacao = "Confirmação";
        public const string Geral_ExcluirInformacao = "Excluir informação";
        public const string Geral_FalhaAoAdicionarFoto = "Falha ao adicionar foto";
        public const string Geral_FalhaAoConsultar = "Falha ao consultar";
        public const string Geral_FalhaAoCriar = "Falha ao criar";
        public const string Geral_FalhaAoExcluir = "Falha ao excluir";
        public const string Geral_FalhaAoSalvar = "Falha ao salvar";
        public const string Geral_SalvarRegistro = "Salvar registro";
    }

    /// <summary>
    /// Mensagens de erro.
    /// </summary>
    public static class MensagemErro
    {
        /// <summary>
        /// {0} needs an argument, because string.Format throws FormatException when this text is
        /// given none.
        /// </summary>
        public const string Geral_FalhaAoConectarBancoDados = "Falha ao conectar ao banco de dados: {0}";
        public const string Geral_FalhaAoCriar = "Falha ao criar o registro: {0}";
        public const string Geral_FalhaAoRecuperar = "Falha ao recuperar os dados: {0}";
        public const string Geral_FalhaAoRecuperarIdFoto = "Falha ao recuperar a identificação da foto.";
    }

    /// <summary>
    /// Mensagens de alerta.
    /// </summary>
    public static class MensagemAlerta
    {
        public const string FotoJaIncluidaNoSistema = "Esta foto já foi incluída no sistema.";
        public const string FotoJaIncluidaParaLocalizacao = "Já existe uma foto incluída para esta localização.";
        public const string FotoNaoInformada = "A foto não foi informada.";
        /// <summary>
        /// {0} takes the size limit in KB, as the text reads. For example, 500 gives "A foto excede
        /// o tamanho máximo de 500 KB."
        /// </summary>
        public const string Foto_TamanhoMaximoExcedido = "A foto excede o tamanho máximo de {0} KB.";
        public const string Geral_RegistroExcluido = "Registro excluído com sucesso.";
        public const string Geral_RegistroNaoEncontrado = "Registro não encontrado.";
        /// <summary>
        /// The search tests look for this exact text after visualizarButton is clicked with no row
        /// chosen.
        /// </summary>
        public const string Geral_RegistroNaoSelecionado = "Nenhum registro selecionado.";
        public const string OrdemServico_NaoEncontrada = "Ordem de serviço {0} não encontrada.";
        /// <summary>
        /// The search tests match the ending "tipo de serviço não informado", so that wording has
        /// to stay.
        /// </summary>
        public const string OrdemServico_ParametrosNaoInformados = "Inspeção, número da OS ou tipo de serviço não informado.";
    }

    /// <summary>
    /// Mensagens de confirmação.
    /// </summary>
    public static class MensagemConfirmacao
    {
        public const string Foto_AlteracaoFotoEnviadaSivppEmpresa = "A foto será enviada novamente à empresa. Deseja salvar a alteração e enviá-la?";
        public const string Foto_AlteracaoFotoIncluidaSivppEmpresa = "A OS está concluída: a foto incluída será enviada à empresa. Deseja salvá-la e enviá-la?";
        /// <summary>
        /// {0} takes a verb, as the sentence reads. The same holds for the two RI texts below.
        /// </summary>
        public const string Foto_ConfirmacaoFotoChassi = "Deseja {0} esta foto como foto do chassi?";
        public const string Foto_ConfirmacaoFotoRIDianteira = "Deseja {0} esta foto como foto RI dianteira?";
        public const string Foto_ConfirmacaoFotoRITraseira = "Deseja {0} esta foto como foto RI traseira?";
        public const string Geral_ExclusaoRegistro = "Deseja excluir o registro selecionado?";
    }

    /// <summary>
    /// Mensagens de informação.
    /// </summary>
    public static class MensagemInformacao
    {
        public const string Geral_LaudoSemFotosManuais = "O laudo não possui fotos manuais a incluir.";
        public const string Geral_RegistroSalvoSucesso = "Registro salvo com sucesso.";
    }
}

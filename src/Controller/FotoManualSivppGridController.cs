using System;
using System.Data;
using OtimizaCoreSF;
using OtimizaCoreWebController;
using SIVApp.Core;
using SIVApp.Mensagens;
using SIVPP.Library.OrdensServico;

namespace SIVApp.Controller
{
    /// <summary>
    /// Controller da listagem de fotos de uma inspeção do SIVPP.
    /// </summary>
    public class FotoManualSivppGridController : WebControllerBase<FotoManualSivppGridController>
    {
        #region ".:Propriedades:."

        public Guid InspecaoId { get; set; }

        public int ServicoNumero { get; set; }

        public string TipoServico { get; set; }

        public Guid EmpresaId { get; private set; }

        public StatusOrdemServicoEnum OsSituacao { get; private set; }

        public bool InspecaoEmitidaWS { get; private set; }

        #endregion

        #region ".:Metodos:."

        /// <summary>
        /// Confere a inspeção, o número e o tipo de serviço informados e carrega a ordem de serviço.
        /// </summary>
        public Mensagem ValidarParametros()
        {
            DataTable ordemServico = null;
            if (InspecaoId == Guid.Empty || ServicoNumero <= 0 || string.IsNullOrEmpty(TipoServico))
                Mensagem = new Mensagem(MensagemTipoEnum.ERRO_VALIDACAO, MensagemAlerta.OrdemServico_ParametrosNaoInformados);
            else
                Mensagem = BancoDados.Tentar(() => ordemServico = BancoDados.Consultar(
                    "SELECT EmpresaId, Situacao, InspecaoEmitidaWS FROM OrdemServico WHERE Numero = @p0", ServicoNumero));

            if (Mensagem.Sucesso && ordemServico.Rows.Count == 0)
                Mensagem = new Mensagem(MensagemTipoEnum.ERRO_VALIDACAO, string.Format(MensagemAlerta.OrdemServico_NaoEncontrada, ServicoNumero));

            if (Mensagem.Sucesso)
            {
                DataRow linha = ordemServico.Rows[0];
                EmpresaId = new Guid(Convert.ToString(linha["EmpresaId"]));
                OsSituacao = (StatusOrdemServicoEnum)Convert.ToInt32(linha["Situacao"]);
                InspecaoEmitidaWS = Convert.ToBoolean(linha["InspecaoEmitidaWS"]);
            }

            Initialized = Mensagem.Sucesso;
            return Mensagem;
        }

        #endregion
    }
}

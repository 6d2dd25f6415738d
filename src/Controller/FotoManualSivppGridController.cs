using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using OtimizaCoreSF;
using OtimizaCoreWebController;
using SIVApp.Core;
using SIVApp.Mensagens;
using SIVPP.Library.Fotos;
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

        public Guid GridViewSelectedKey { get; set; }

        /// <summary>
        /// Códigos das localizações que já têm foto; para o tipo de serviço "OUTROS", os nomes.
        /// </summary>
        public List<string> LocalizacaoComFotoCadastrada { get; private set; }

        #endregion

        public FotoManualSivppGridController()
        {
            LocalizacaoComFotoCadastrada = new List<string>();
            // Não inicializado até ValidarParametros conferir a inspeção escolhida na consulta.
            Mensagem = new Mensagem(MensagemTipoEnum.ERRO_VALIDACAO, MensagemAlerta.OrdemServico_ParametrosNaoInformados);
        }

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

        public Mensagem ObterFotoViewListInfo(out FotoViewListInfo fotoViewListInfo)
        {
            return FotoViewListInfo.TryGetFotoViewListInfo(InspecaoId, out fotoViewListInfo);
        }

        public Mensagem DeleteBusinessObject()
        {
            return Foto.TryDeleteFoto(GridViewSelectedKey);
        }

        /// <summary>
        /// Localizações do tipo de serviço; guarda as que já têm foto. As fotos de "OUTROS" se
        /// chamam "EXTRA - '&lt;nome&gt;'", e o nome fica entre as aspas.
        /// </summary>
        public Mensagem ObterFotosLocalizacao(out FotosLocalizacoesViewListInfo fotosLocalizacoesViewListInfo)
        {
            Mensagem mensagem = FotosLocalizacoesViewListInfo.TryGetFotosLocalizacoesViewListInfo(TipoServico, out fotosLocalizacoesViewListInfo);
            if (!mensagem.Sucesso) return mensagem;

            FotoViewListInfo fotos;
            mensagem = ObterFotoViewListInfo(out fotos);

            LocalizacaoComFotoCadastrada = TipoServico == "OUTROS"
                ? fotos.Select(f => f.ImagemNome.Split('\'')).Where(p => p.Length > 2).Select(p => p[1]).ToList()
                : fotos.Select(f => f.LocalizacaoCodigo.ToUpper()).ToList();
            return mensagem;
        }

        /// <summary>
        /// Falso quando a localização já tem todas as fotos que seu limite permite; informa se ela é
        /// genérica.
        /// </summary>
        public bool VerificaLimiteFotoLocalizacao(string localizacaoCodigo, ref bool fotoGenerica)
        {
            FotosLocalizacoesViewListInfo localizacoes;
            FotoViewListInfo fotos;
            FotosLocalizacoesViewListInfo.TryGetFotosLocalizacoesViewListInfo(TipoServico, out localizacoes);
            FotosLocalizacoesViewListInfo.FotoLocalizacaoInfo localizacao = localizacoes.FirstOrDefault(l => l.Codigo == localizacaoCodigo);
            if (localizacao == null) return true;

            fotoGenerica = localizacao.Generica;
            ObterFotoViewListInfo(out fotos);
            return localizacao.Limite == 0 || fotos.Count(f => f.LocalizacaoCodigo == localizacaoCodigo) < localizacao.Limite;
        }

        #endregion
    }
}

using System.Collections.Generic;
using System.Linq;
using OtimizaCoreSF;
using OtimizaCoreWebController;
using SIV.Library.Fotos.Laudo;
using SIV.Library.Servicos;
using SIV.Library.SisLit.ProjetosImagens;
using SIV.Library.Tabelas;

namespace SIVApp.Controller
{
    /// <summary>
    /// Controller da listagem de fotos manuais de uma inspeção do SIVWIN.
    /// </summary>
    public class FotoManualSivwinGridController : WebControllerBase<FotoManualSivwinGridController>
    {
        #region ".:Propriedades:."

        public int InspecaoId { get; set; }

        public int ServicoNumero { get; set; }

        public int GridViewSelectedKey { get; set; }

        /// <summary>
        /// Descrições das fotos já cadastradas na inspeção.
        /// </summary>
        public List<string> LocalizacaoComFotoCadastrada { get; private set; }

        /// <summary>
        /// Imagens do projeto SISLIT que já têm foto na inspeção.
        /// </summary>
        public List<int> LocalizacaoComFotoCadastradaSisLit { get; private set; }

        /// <summary>
        /// Tipos de foto de acessibilidade que já têm foto na inspeção.
        /// </summary>
        public List<int> LocalizacaoComFotoCadastradaAcessibilidade { get; private set; }

        #endregion

        public FotoManualSivwinGridController()
        {
            LocalizacaoComFotoCadastrada = new List<string>();
            LocalizacaoComFotoCadastradaSisLit = new List<int>();
            LocalizacaoComFotoCadastradaAcessibilidade = new List<int>();
        }

        #region ".:Metodos:."

        public Mensagem ObterFotosManualList(out FotosManualList fotosManualList)
        {
            return FotosManualList.TryGetFotosManualList(InspecaoId, out fotosManualList);
        }

        public Mensagem DeleteBusinessObject()
        {
            return FotoManual.TryDeleteFotoManual(GridViewSelectedKey);
        }

        public Mensagem ObterFotosCadastradaSivWin()
        {
            FotosManualList fotos;
            Mensagem mensagem = ObterFotosManualList(out fotos);
            LocalizacaoComFotoCadastrada = fotos.Select(f => f.Descricao).ToList();
            return mensagem;
        }

        /// <summary>
        /// Imagens do projeto SISLIT do serviço; guarda as que já têm foto.
        /// </summary>
        public Mensagem ObterPorProjeto(out ProjetoImagemViewListInfo projetoImagemViewListInfo)
        {
            projetoImagemViewListInfo = null;
            Servico servico;
            Mensagem mensagem = Servico.TryGetServicoByNumero(ServicoNumero, out servico);
            if (mensagem.Sucesso) mensagem = ProjetoImagemViewListInfo.TryGetProjetoImagemViewListInfo(servico.ProjetoId, out projetoImagemViewListInfo);
            if (mensagem.Sucesso) LocalizacaoComFotoCadastradaSisLit = FotoTiposCadastrados(ref mensagem);
            return mensagem;
        }

        /// <summary>
        /// Tipos de foto de acessibilidade; guarda os que já têm foto.
        /// </summary>
        public Mensagem ObterFotosAcessibilidadeManualList(out TabelaAcessibilidadeFotosTipos.TabelaFotosTiposListInfo tabelaFotosTiposListInfo)
        {
            Mensagem mensagem = TabelaAcessibilidadeFotosTipos.TabelaFotosTiposListInfo.TryGetTabelaFotosTiposListInfo(out tabelaFotosTiposListInfo);
            if (mensagem.Sucesso) LocalizacaoComFotoCadastradaAcessibilidade = FotoTiposCadastrados(ref mensagem);
            return mensagem;
        }

        private List<int> FotoTiposCadastrados(ref Mensagem mensagem)
        {
            FotosManualList fotos;
            mensagem = ObterFotosManualList(out fotos);
            return fotos.Where(f => f.FotoTipoId.HasValue).Select(f => f.FotoTipoId.Value).ToList();
        }

        #endregion
    }
}

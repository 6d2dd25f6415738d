using System.Collections.Generic;
using System.Linq;
using OtimizaCoreSF;
using OtimizaCoreWebController;
using SIV.Library.Fotos.Laudo;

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

        #endregion

        public FotoManualSivwinGridController()
        {
            LocalizacaoComFotoCadastrada = new List<string>();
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

        #endregion
    }
}

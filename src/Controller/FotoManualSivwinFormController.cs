using OtimizaCoreSF;
using OtimizaCoreWebController;
using SIV.Library.Fotos.Laudo;

namespace SIVApp.Controller
{
    /// <summary>
    /// Base dos controllers de cadastro de uma foto manual do SIVWIN.
    /// </summary>
    public abstract class FotoManualSivwinFormControllerBase<T> : WebControllerBase<T> where T : FotoManualSivwinFormControllerBase<T>, new()
    {
        #region ".:Propriedades:."

        public FotoManual FotoManual { get; private set; }

        public string ServicoNumeroString { get; set; }

        #endregion

        #region ".:Metodos:."

        public Mensagem NewBusinessObject(int inspecaoId, string descricao)
        {
            FotoManual = FotoManual.NewFotoManual(inspecaoId, descricao);
            return new Mensagem();
        }

        public Mensagem GetBusinessObject(int id)
        {
            FotoManual fotoManual;
            Mensagem mensagem = FotoManual.TryGetFotoManual(id, out fotoManual);
            if (mensagem.Sucesso) FotoManual = fotoManual;
            return mensagem;
        }

        public Mensagem SaveBusinessObject()
        {
            return FotoManual.Salvar();
        }

        #endregion
    }

    /// <summary>
    /// Controller do cadastro de uma foto manual do SIVWIN.
    /// </summary>
    public class FotoManualSivwinFormController : FotoManualSivwinFormControllerBase<FotoManualSivwinFormController>
    {
    }

    /// <summary>
    /// Controller do cadastro de uma foto de acessibilidade ou SISLIT do SIVWIN.
    /// </summary>
    public class FotoManualSivwinFormAcessibilidadeController : FotoManualSivwinFormControllerBase<FotoManualSivwinFormAcessibilidadeController>
    {
        public string FotoTipoDescricao { get; set; }
    }
}

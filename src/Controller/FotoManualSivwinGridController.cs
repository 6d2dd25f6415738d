using OtimizaCoreWebController;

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

        #endregion
    }
}

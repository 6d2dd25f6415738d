using System;
using OtimizaCoreWebController;

namespace SIVApp.Controller
{
    /// <summary>
    /// Controller da página principal: repassa as respostas dos modais de Default.aspx à página que
    /// assinou os eventos.
    /// </summary>
    public class MainController : WebControllerBase<MainController>
    {
        #region ".:Tipos:."

        /// <summary>
        /// Resposta do modal de confirmação.
        /// </summary>
        public enum DialogResultEnum
        {
            Sim,
            Nao
        }

        /// <summary>
        /// Argumentos do fechamento do modal de confirmação.
        /// </summary>
        public class ConfirmacaoEventArgs : EventArgs
        {
            public ConfirmacaoEventArgs(DialogResultEnum dialogResult)
            {
                DialogResult = dialogResult;
            }

            public DialogResultEnum DialogResult { get; private set; }
        }

        public delegate void ConfirmacaoEventHandler(object sender, ConfirmacaoEventArgs e);

        #endregion

        #region ".:Eventos:."

        /// <summary>
        /// Ao fechar o modal de confirmação.
        /// </summary>
        public event ConfirmacaoEventHandler MensagemConfirmacaoAfterClose;

        /// <summary>
        /// Ao abrir o modal de carregamento.
        /// </summary>
        public event EventHandler MensagemCarregandoAfterOpen;

        public void MensagemConfirmacaoOnAfterClose(object sender, ConfirmacaoEventArgs e)
        {
            if (MensagemConfirmacaoAfterClose != null) MensagemConfirmacaoAfterClose(sender, e);
        }

        public void MensagemCarregandoOnAfterOpen(object sender, EventArgs e)
        {
            if (MensagemCarregandoAfterOpen != null) MensagemCarregandoAfterOpen(sender, e);
        }

        #endregion
    }
}

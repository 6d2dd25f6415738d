/*
 * Lists the manual SIVWIN photos of a service order in a DevExpress grid and runs actions on the
 * focused row. Page_Load checks the session, gets the grid controller that holds the service
 * number and hides buttons by service type, while the CSLA data source loads the list from that
 * controller, sorted by Descricao. Each row action rebinds the grid, checks that a row is focused,
 * stores its key in the grid controller and loads the record into FotoManualSivwinFormController,
 * then redirects, opens a window or asks for confirmation. A confirmation takes two steps: the
 * click shows the modal and subscribes a handler to _mainController.MensagemConfirmacaoAfterClose,
 * and that handler unsubscribes itself, acts only on a Sim answer and refreshes the list through
 * the search button inside IFRAME1.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using SIVApp.Core;
using SIVApp.Mensagens;

using SIV.Library.Fotos.Laudo;

using SIVApp.Controller;
using OtimizaCoreWebController;
using SIV.Library.Servicos;

namespace SIVApp
{
    /// <summary>
    /// Página de Listagem de Fotos Manuais SIVWIN.
    /// </summary>
    public partial class FotoManualSivwinGrid : PageBase
    {
        #region "Controles"

        /// <summary>
        /// Controller da página.
        /// </summary>
        private FotoManualSivwinGridController _controller;

        #endregion

        #region "Eventos"

        /// <summary>
        /// Ao carregar página.
        /// </summary>
        /// <param name="sender">Sender do controle.</param>
        /// <param name="e">E do controle.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Verifica se a página perdeu a sessão.
            if (HttpContext.Current.Session != null)
            {
                // A new session alone does not redirect; only a new session that arrives with a
                // non-empty session cookie is taken as expired, while a first visit without the
                // cookie goes on loading.
                if (Session.IsNewSession)
                {
                    // Sessão nova com cookie de sessão existente indica sessão expirada.
                    HttpCookie cookie = HttpContext.Current.Request.Cookies["ASP.NET_SessionId"];
                    // Response.Redirect(string) ends the response, so when it runs none of the
                    // code after it in this request executes.
                    if (cookie != null && cookie.Value != string.Empty)
                    {
                        //Usuário não possui uma sessão ainda, replica para página de consulta.
                        Response.Redirect("ConsultarForm.aspx");
                    }
                }
            }
            else
            {
                //Usuário não possui uma sessão ainda, replica para página de consulta.
                HttpContext.Current.Response.Redirect("ConsultarForm.aspx");
            }

            // The service number and the grid's selected key both live on this controller, so
            // every handler on the page reads them from here rather than from page fields.
            this._controller = WebControllerBase<FotoManualSivwinGridController>.Get();

            // A number of zero or less skips the title update; for example, 1234 writes "SIVApp
            // OS: 1234" into the parent frame's title element.
            if (this._controller.ServicoNumero > 0)
            {
                //Atualizar título em default.aspx
                ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "TituloDefault",
                    string.Format("parent.tituloDefault.innerHTML = 'SIVApp OS: {0}';", this._controller.ServicoNumero), true);
            }

            // Runs on every load, postbacks included, so the button visibility is set again before
            // each render.
            AjustarControles();
        }

        /// <summary>
        /// Ajusta os controles da página.
        /// </summary>
        private void AjustarControles()
        {
            //Consulta o serviço para controlar aonde o processo se encaixa
            Servico servico;
            // The service is queried again here rather than cached, so a lookup failure shows an
            // error modal and leaves every button visible.
            var mensagem = SIV.Library.Servicos.Servico.TryGetServicoByNumero(this._controller.ServicoNumero, out servico);
            if (!mensagem.Sucesso)
            {
                MessageBox.MostrarErro(this, MensagemTitulo.Geral_FalhaAoConsultar,
                    string.Empty, string.Format(MensagemErro.Geral_FalhaAoRecuperar, mensagem.Descricao));

                return;
            }

            // SISLIT services hide riButton and chassiButton but keep riDianteiraButton.
            if (servico.TipoServico == TipoServicoEnum.SISLIT)
            {
                this.riButton.Visible = false;
                this.chassiButton.Visible = false;
            }
        }

        /// <summary>
        /// Armazena na lista de seleção da grid.
        /// </summary>
        private void ArmazenarSelecaoGrid()
        {
            // With no visible rows there is no focused row to read, and GridViewSelectedKey keeps
            // its earlier value.
            if (this.gridView.VisibleRowCount == 0) return;

            if (this.gridView.GetRowValues(this.gridView.FocusedRowIndex, this.gridView.KeyFieldName) != null)
            {
                // The cast assumes the grid's key field holds int values; a null key is skipped by
                // the check above and the stored key stays unchanged.
                this._controller.GridViewSelectedKey = (int)this.gridView.GetRowValues(this.gridView.FocusedRowIndex, this.gridView.KeyFieldName);
            }
        }

        /// <summary>
        /// Adicionar evento.
        /// </summary>
        protected void adicionarButton_Click(object sender, EventArgs e)
        {
            // Rebinds the grid before the service lookup, so the list is current even when the
            // lookup fails.
            this.gridView.DataBind();

            //Consulta o serviço para controlar aonde o processo se encaixa
            Servico servico;
            var mensagem = SIV.Library.Servicos.Servico.TryGetServicoByNumero(this._controller.ServicoNumero, out servico);
            if (!mensagem.Sucesso)
            {
                MessageBox.MostrarErro(this, MensagemTitulo.Geral_FalhaAoConsultar,
                    string.Empty, string.Format(MensagemErro.Geral_FalhaAoRecuperar, mensagem.Descricao));

                return;
            }

            // Each Response.Redirect ends the request, so the first matching branch wins: a
            // PortariaId of 8 or 9 takes precedence over SISLIT, and the general form is reached
            // only when neither applies.
            if (servico.PortariaId==8 || servico.PortariaId == 9)
                Response.Redirect("AdicionarFotoManualSivwinAcessibilidadeForm.aspx");

            if (servico.TipoServico == TipoServicoEnum.SISLIT)
                Response.Redirect("AdicionarFotoManualSIVWINSISLIT.aspx");

            Response.Redirect("AdicionarFotoManualSivwinForm.aspx");
        }

        protected void gridCslaDataSource_SelectObject(object sender, Csla.Web.SelectObjectArgs e)
        {
            FotosManualList fotosManualList;
            // On failure the method returns without setting e.BusinessObject, so the grid gets no
            // rows and the error modal explains why.
            var mensagem = this._controller.ObterFotosManualList(out fotosManualList);

            if (!mensagem.Sucesso)
            {
                MessageBox.MostrarErro(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, string.Format(MensagemErro.Geral_FalhaAoRecuperar, mensagem.Descricao));

                return;
            }

            //Organizar a consulta por descrição
            e.BusinessObject = fotosManualList.OrderBy(a => a.Descricao);
        }

        /// <summary>
        /// Rebinding the grid re-reads the list from the data source; the refresh script in the
        /// confirmation handlers clicks this button inside IFRAME1.
        /// </summary>
        protected void pesquisarButton_Click(object sender, EventArgs e)
        {
            this.gridView.DataBind();
        }

        protected void visualizarButton_Click(object sender, EventArgs e)
        {
            this.gridView.DataBind();

            // A FocusedRowIndex of -1 means no row is focused even when rows are visible, so both
            // cases show the same warning.
            if (this.gridView.VisibleRowCount == 0 || this.gridView.FocusedRowIndex == -1)
            {
                MessageBox.MostrarAlerta(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, MensagemAlerta.Geral_RegistroNaoSelecionado);
                return;
            }

            ArmazenarSelecaoGrid();

            // The form controller is loaded with the selected key before the new window is opened,
            // so a load failure shows an error instead of opening the window.
            FotoManualSivwinFormController formController = WebControllerBase<FotoManualSivwinFormController>.Get();

            var mensagem = formController.GetBusinessObject(this._controller.GridViewSelectedKey);
            if (!mensagem.Sucesso)
            {
                MessageBox.MostrarErro(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, mensagem.Descricao);

                this.gridView.DataBind();

                return;
            }

            // Opens the view page in a new browser tab through a startup script, while this page
            // stays on the grid.
            ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "New", "window.open('VisualizarFotoManualSivwinForm.aspx', '_blank');", true);
        }

        protected void editarButton_Click(object sender, EventArgs e)
        {
            this.gridView.DataBind();

            if (this.gridView.VisibleRowCount == 0 || this.gridView.FocusedRowIndex == -1)
            {
                MessageBox.MostrarAlerta(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, MensagemAlerta.Geral_RegistroNaoSelecionado);
                this.gridView.DataBind();

                return;
            }

            ArmazenarSelecaoGrid();

            FotoManualSivwinFormController formController = WebControllerBase<FotoManualSivwinFormController>.Get();
            // The service number is passed to the form controller as a string before the record is
            // loaded and the edit form is opened.
            formController.ServicoNumeroString = this._controller.ServicoNumero.ToString();

            var mensagem = formController.GetBusinessObject(this._controller.GridViewSelectedKey);
            if (!mensagem.Sucesso)
            {
                MessageBox.MostrarErro(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, mensagem.Descricao);
                this.gridView.DataBind();

                return;
            }

            // Reached only after a successful load, so the edit form never opens with a record
            // that failed to load.
            Response.Redirect("FotoManualSivwinForm.aspx");
        }

        protected void excluirButton_Click(object sender, EventArgs e)
        {
            this.gridView.DataBind();
            if (this.gridView.VisibleRowCount == 0 || this.gridView.FocusedRowIndex == -1)
            {
                MessageBox.MostrarAlerta(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, MensagemAlerta.Geral_RegistroNaoSelecionado);
                return;
            }

            ArmazenarSelecaoGrid();

            // The modal only asks the question; the deletion itself runs later in the handler
            // subscribed below, once MainController raises MensagemConfirmacaoAfterClose.
            MessageBox.MostrarConfirmacao(this, MensagemTitulo.Geral_ExcluirInformacao, string.Empty, MensagemConfirmacao.Geral_ExclusaoRegistro);
            _mainController.MensagemConfirmacaoAfterClose += new MainController.ConfirmacaoEventHandler(_mainController_MensagemConfirmacaoExclusaoAfterClose);
        }

        private void _mainController_MensagemConfirmacaoExclusaoAfterClose(object sender, MainController.ConfirmacaoEventArgs e)
        {
            // The handler removes itself before doing anything else, so one subscription from a
            // click is handled once and a later confirmation on the page doesn't delete again.
            _mainController.MensagemConfirmacaoAfterClose -= _mainController_MensagemConfirmacaoExclusaoAfterClose;

            // Scripts are registered on the page that raised the event rather than on this
            // instance.
            var page = (Page)sender;
            if (e.DialogResult == MainController.DialogResultEnum.Sim)
            {
                // The click already stored the focused row's key in GridViewSelectedKey before
                // asking; this deletes the controller's current business object.
                var mensagem = this._controller.DeleteBusinessObject();

                if (!mensagem.Sucesso)
                {
                    // The whole message object is passed, so Mostrar picks the icon from its
                    // MensagemTipo and shows its ToString() text.
                    MessageBox.Mostrar(page, MensagemTitulo.Geral_FalhaAoExcluir, string.Empty, mensagem);
                    this.gridView.DataBind();

                    return;
                }

                // Clicks pesquisarButton inside IFRAME1's form1 so the grid rebinds and the
                // deleted row disappears; this script and the success modal use different keys, so
                // both are registered.
                ScriptManager.RegisterStartupScript(page, page.Page.GetType(), "ModalMessageConfirmation", "javascript:document.getElementById('IFRAME1').contentDocument.form1.pesquisarButton.click()", true);
                MessageBox.MostrarSucesso(page, MensagemTitulo.Geral_ExcluirInformacao, string.Empty, MensagemAlerta.Geral_RegistroExcluido);
            }
        }

        protected void riTraseiraButton_Click(object sender, EventArgs e)
        {
            this.gridView.DataBind();

            if (this.gridView.VisibleRowCount == 0 || this.gridView.FocusedRowIndex == -1)
            {
                MessageBox.MostrarAlerta(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, MensagemAlerta.Geral_RegistroNaoSelecionado);
                return;
            }

            // Keeps the key the form controller loads below, whose FotoCITraseira value chooses
            // the wording of the confirmation.
            ArmazenarSelecaoGrid();

            FotoManualSivwinFormController formController = WebControllerBase<FotoManualSivwinFormController>.Get();

            var mensagem = formController.GetBusinessObject(this._controller.GridViewSelectedKey);
            if (!mensagem.Sucesso)
            {
                MessageBox.MostrarErro(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, mensagem.Descricao);

                this.gridView.DataBind();

                return;
            }

            // The prompt follows the current flag: true asks to "desmarcar" and false asks to
            // "marcar", matching the inversion the handler makes on Sim.
            if (formController.FotoManual.FotoCITraseira)
                MessageBox.MostrarConfirmacao(this, MensagemTitulo.Geral_Confirmacao, string.Empty,
                    string.Format(MensagemConfirmacao.Foto_ConfirmacaoFotoRITraseira, "desmarcar"));
            else
                MessageBox.MostrarConfirmacao(this, MensagemTitulo.Geral_Confirmacao, string.Empty,
                    string.Format(MensagemConfirmacao.Foto_ConfirmacaoFotoRITraseira, "marcar"));

            // Saving happens in the subscribed handler only after the dialog closes with Sim; any
            // other answer leaves the flag unchanged.
            _mainController.MensagemConfirmacaoAfterClose += new MainController.ConfirmacaoEventHandler(_mainController_MensagemConfirmacaoFotoRITraseiraAfterClose);
        }

        protected void riDianteiraButton_Click(object sender, EventArgs e)
        {
            this.gridView.DataBind();

            if (this.gridView.VisibleRowCount == 0 || this.gridView.FocusedRowIndex == -1)
            {
                MessageBox.MostrarAlerta(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, MensagemAlerta.Geral_RegistroNaoSelecionado);
                return;
            }

            // Same flow as the rear button, but for FotoCIDianteira, which stays available for
            // SISLIT services.
            ArmazenarSelecaoGrid();

            FotoManualSivwinFormController formController = WebControllerBase<FotoManualSivwinFormController>.Get();

            var mensagem = formController.GetBusinessObject(this._controller.GridViewSelectedKey);
            if (!mensagem.Sucesso)
            {
                MessageBox.MostrarErro(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, mensagem.Descricao);

                this.gridView.DataBind();

                return;
            }

            // For example, a record with FotoCIDianteira false asks to "marcar", and a Sim answer
            // sets it to true and saves it.
            if (formController.FotoManual.FotoCIDianteira)
                MessageBox.MostrarConfirmacao(this, MensagemTitulo.Geral_Confirmacao, string.Empty,
                    string.Format(MensagemConfirmacao.Foto_ConfirmacaoFotoRIDianteira, "desmarcar"));
            else
                MessageBox.MostrarConfirmacao(this, MensagemTitulo.Geral_Confirmacao, string.Empty,
                    string.Format(MensagemConfirmacao.Foto_ConfirmacaoFotoRIDianteira, "marcar"));

            _mainController.MensagemConfirmacaoAfterClose += new MainController.ConfirmacaoEventHandler(_mainController_MensagemConfirmacaoFotoRIDianteiraAfterClose);
        }

        void _mainController_MensagemConfirmacaoFotoRITraseiraAfterClose(object sender, MainController.ConfirmacaoEventArgs e)
        {
            // Unsubscribes first so this toggle runs once for each click that subscribed it.
            _mainController.MensagemConfirmacaoAfterClose -= _mainController_MensagemConfirmacaoFotoRITraseiraAfterClose;

            Page page = (Page)sender;
            if (e.DialogResult == MainController.DialogResultEnum.Sim)
            {
                // Gets the form controller again instead of keeping a reference, and reads
                // FotoManual as it was loaded during the click.
                FotoManualSivwinFormController formController = WebControllerBase<FotoManualSivwinFormController>.Get();

                // This inverts the value held by the form controller, so a Sim answer always
                // toggles the flag relative to what the dialog showed.
                formController.FotoManual.FotoCITraseira = !formController.FotoManual.FotoCITraseira;
                // Saves the whole record held by the form controller, with the flipped flag
                // included.
                var mensagem = formController.SaveBusinessObject();
                if (!mensagem.Sucesso)
                {
                    // On a failed save the flag stays inverted in memory; the grid is rebound, and
                    // the modal shows the failure with the icon chosen by its type.
                    MessageBox.Mostrar(page, MensagemTitulo.Geral_FalhaAoSalvar, string.Empty, mensagem);
                    this.gridView.DataBind();

                    return;
                }

                // Refreshes the list through the iframe's search button before showing the success
                // modal.
                ScriptManager.RegisterStartupScript(page, page.Page.GetType(), "ModalMessageConfirmation", "javascript:document.getElementById('IFRAME1').contentDocument.form1.pesquisarButton.click()", true);
                MessageBox.MostrarSucesso(page, MensagemTitulo.Geral_SalvarRegistro, string.Empty, MensagemInformacao.Geral_RegistroSalvoSucesso);
            }
        }

        void _mainController_MensagemConfirmacaoFotoRIDianteiraAfterClose(object sender, MainController.ConfirmacaoEventArgs e)
        {
            // Unsubscribes first, like the other handlers, so one Sim answer toggles
            // FotoCIDianteira once.
            _mainController.MensagemConfirmacaoAfterClose -= _mainController_MensagemConfirmacaoFotoRIDianteiraAfterClose;

            Page page = (Page)sender;
            if (e.DialogResult == MainController.DialogResultEnum.Sim)
            {
                FotoManualSivwinFormController formController = WebControllerBase<FotoManualSivwinFormController>.Get();

                // Flips whatever value the form controller holds now; for example, true becomes
                // false and is then saved.
                formController.FotoManual.FotoCIDianteira = !formController.FotoManual.FotoCIDianteira;
                var mensagem = formController.SaveBusinessObject();
                if (!mensagem.Sucesso)
                {
                    MessageBox.Mostrar(page, MensagemTitulo.Geral_FalhaAoSalvar, string.Empty, mensagem);
                    this.gridView.DataBind();

                    return;
                }

                ScriptManager.RegisterStartupScript(page, page.Page.GetType(), "ModalMessageConfirmation", "javascript:document.getElementById('IFRAME1').contentDocument.form1.pesquisarButton.click()", true);
                MessageBox.MostrarSucesso(page, MensagemTitulo.Geral_SalvarRegistro, string.Empty, MensagemInformacao.Geral_RegistroSalvoSucesso);
            }
        }

        /// <summary>
        /// Hidden for SISLIT services by AjustarControles, since this button and riButton are the
        /// ones turned off there.
        /// </summary>
        protected void chassiButton_Click(object sender, EventArgs e)
        {
            this.gridView.DataBind();

            if (this.gridView.VisibleRowCount == 0 || this.gridView.FocusedRowIndex == -1)
            {
                MessageBox.MostrarAlerta(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, MensagemAlerta.Geral_RegistroNaoSelecionado);
                return;
            }

            ArmazenarSelecaoGrid();

            FotoManualSivwinFormController formController = WebControllerBase<FotoManualSivwinFormController>.Get();

            var mensagem = formController.GetBusinessObject(this._controller.GridViewSelectedKey);
            if (!mensagem.Sucesso)
            {
                MessageBox.MostrarErro(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, mensagem.Descricao);

                this.gridView.DataBind();

                return;
            }

            // A true FotoChassi asks to "desmarcar" and a false one asks to "marcar", so the text
            // describes the change that Sim will make.
            if (formController.FotoManual.FotoChassi)
                MessageBox.MostrarConfirmacao(this, MensagemTitulo.Geral_Confirmacao, string.Empty,
                    string.Format(MensagemConfirmacao.Foto_ConfirmacaoFotoChassi, "desmarcar"));
            else
                MessageBox.MostrarConfirmacao(this, MensagemTitulo.Geral_Confirmacao, string.Empty,
                    string.Format(MensagemConfirmacao.Foto_ConfirmacaoFotoChassi, "marcar"));

            // Attaches the chassis handler; it is the only one of the page's handlers that flips
            // FotoChassi.
            _mainController.MensagemConfirmacaoAfterClose += new MainController.ConfirmacaoEventHandler(_mainController_MensagemConfirmacaoFotoChassiAfterClose);
        }

        void _mainController_MensagemConfirmacaoFotoChassiAfterClose(object sender, MainController.ConfirmacaoEventArgs e)
        {
            // Detaches before acting, which keeps one confirmation from toggling the chassis flag
            // more than once.
            _mainController.MensagemConfirmacaoAfterClose -= _mainController_MensagemConfirmacaoFotoChassiAfterClose;

            Page page = (Page)sender;
            if (e.DialogResult == MainController.DialogResultEnum.Sim)
            {
                FotoManualSivwinFormController formController = WebControllerBase<FotoManualSivwinFormController>.Get();

                // Inverts FotoChassi on the loaded record and saves right away; for example, false
                // becomes true.
                formController.FotoManual.FotoChassi = !formController.FotoManual.FotoChassi;
                var mensagem = formController.SaveBusinessObject();
                if (!mensagem.Sucesso)
                {
                    MessageBox.Mostrar(page, MensagemTitulo.Geral_FalhaAoSalvar, string.Empty, mensagem);
                    this.gridView.DataBind();

                    return;
                }

                // As after the other saves, this script clicks the search button inside IFRAME1 so
                // the grid shows the new flag.
                ScriptManager.RegisterStartupScript(page, page.Page.GetType(), "ModalMessageConfirmation", "javascript:document.getElementById('IFRAME1').contentDocument.form1.pesquisarButton.click()", true);
                MessageBox.MostrarSucesso(page, MensagemTitulo.Geral_SalvarRegistro, string.Empty, MensagemInformacao.Geral_RegistroSalvoSucesso);
            }
        }

        #endregion
    }
}

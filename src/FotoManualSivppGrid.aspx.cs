/*
 * Lists the manual photos of a service in a grid and drives their view, edit and delete actions.
 * Page_Load takes the grid controller that every handler then uses, and the CSLA data source asks
 * it for the list, sorted by image name. View and edit first rebind the grid, check that a row is
 * focused, store its Guid key on the controller and load that record into the form controller
 * before leaving. Delete stores the key, shows a confirmation and subscribes a one-shot handler
 * that deletes through the grid controller and refreshes the grid.
 */
using System;
using System.Linq;
using OtimizaCoreSF;
using SIVApp.Controller;
using SIVApp.Core;
using SIVApp.Mensagens;
using Csla.Data;
using System.Web;
using System.Web.UI;
using OtimizaCoreWebController;
using SIVPP.Library.Fotos;

namespace SIVApp
{
    public partial class FotoManualSivppGrid : PageBase
    {
        /// <summary>
        /// Set in Page_Load, which runs before the click and data source events, so every handler
        /// here reads the selected key and service context from it.
        /// </summary>
        FotoManualSivppGridController _controller;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Ha casos que o Session entra nulo, devido alguma falha de conexão dos webpart as paginas asp.net
            if (HttpContext.Current.Session != null)
            {
                // Impede que direcionar alguém não logado para página de logon
                if (Session.IsNewSession)
                {
                    var cookie = HttpContext.Current.Request.Cookies.Get("ASP.NET_SessionId");
                    if (cookie != null && cookie.Value != string.Empty)
                        Response.Redirect("ConsultarForm.aspx");
                }
            }
            else
                HttpContext.Current.Response.Redirect("ConsultarForm.aspx");
            // Reached only when no redirect above ended the request, since Response.Redirect stops
            // the response by default.
            _controller = WebControllerBase<FotoManualSivppGridController>.Get();

            // Runs before the Initialized check, so the photo settings use the controller's
            // service type and company even when the controller failed to initialize.
            Foto.AtribuirInformacoesFoto(_controller.TipoServico, _controller.EmpresaId);

            // When the controller did not initialize, its message is shown and the title script
            // below is skipped.
            if (!_controller.Initialized)
            {
                MessageBox.Mostrar(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, _controller.Mensagem);
                return;
            }

            // Only a positive service number changes the title; e.g. ServicoNumero 1234 makes the
            // parent window's tituloDefault show 'SIVApp OS: 1234'.
            if (_controller.ServicoNumero > 0)
                ScriptManager.RegisterStartupScript(Page, typeof(Page), "TituloDefault", string.Format("parent.tituloDefault.innerHTML = 'SIVApp OS: {0}';", _controller.ServicoNumero), true);
        }


        #region Controle de Seleção da Grid

        /// <summary>
        /// Copies the focused row's key into the controller; with no visible rows or a null key the
        /// previously stored key is left as it was. The key field value must be a Guid or the cast
        /// throws.
        /// </summary>
        private void ArmazenarSelecaoGrid()
        {
            if (gridView.VisibleRowCount == 0) return;
            if (gridView.GetRowValues(gridView.FocusedRowIndex, gridView.KeyFieldName) != null)
            {
                _controller.GridViewSelectedKey = (Guid)gridView.GetRowValues(gridView.FocusedRowIndex, gridView.KeyFieldName);
            }
        }

        #endregion


        #region Botões

        protected void adicionarButton_Click(object sender, EventArgs e)
        {
            Response.Redirect("AdicionarFotoManualSivppForm.aspx");
        }

        /// <summary>
        /// Fetches the list through the controller; on failure an error is shown and BusinessObject
        /// stays unset, otherwise the rows are bound ordered by ImagemNome.
        /// </summary>
        protected void gridCslaDataSource_SelectObject(object sender, Csla.Web.SelectObjectArgs e)
        {
            FotoViewListInfo listaInfo;
            Mensagem mensagem = _controller.ObterFotoViewListInfo(out listaInfo);
            if (!mensagem.Sucesso)
            {
                MessageBox.MostrarErro(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, string.Format(MensagemErro.Geral_FalhaAoRecuperar, mensagem.Descricao));
                return;
            }

            e.BusinessObject = listaInfo.OrderBy(a => a.ImagemNome);
        }

        protected void pesquisarButton_Click(object sender, EventArgs e)
        {
            // Rebinding runs gridCslaDataSource_SelectObject again, so the list is fetched anew;
            // the delete handler clicks this button through script to refresh the grid.
            gridView.DataBind();
        }

        protected void visualizarButton_Click(object sender, EventArgs e)
        {
            // Rebinds first so VisibleRowCount and FocusedRowIndex reflect the current data before
            // the selection is checked; FocusedRowIndex -1 means no row is focused.
            gridView.DataBind();
            #region Validação

            if ((gridView.VisibleRowCount == 0) || (gridView.FocusedRowIndex == -1))
            {
                MessageBox.MostrarAlerta(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty,
                                         MensagemAlerta.Geral_RegistroNaoSelecionado);
                return;
            }

            #endregion
            ArmazenarSelecaoGrid();
            FotoManualSivppFormController formController = WebControllerBase<FotoManualSivppFormController>.Get();
            // Loads the selected record by its Guid key into the form controller before the view
            // page is opened in a new window; on failure the grid is rebound and nothing opens.
            Mensagem msgVisualizar = formController.GetBusinessObject(_controller.GridViewSelectedKey);
            #region Validação

            if (!msgVisualizar.Sucesso)
            {
                MessageBox.MostrarErro(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty,
                                       msgVisualizar.Descricao);
                gridView.DataBind();
                return;
            }

            #endregion
            // Opens the view page through a startup script, so it appears in a new browser window
            // while this grid stays in place.
            ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "New", "window.open('VisualizarFotoManualSivppForm.aspx', '_blank');", true);
        }

        protected void editarButton_Click(object sender, EventArgs e)
        {
            gridView.DataBind();
            #region Validação

            if ((gridView.VisibleRowCount == 0) || (gridView.FocusedRowIndex == -1))
            {
                MessageBox.MostrarAlerta(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty,
                                         MensagemAlerta.Geral_RegistroNaoSelecionado);
                gridView.DataBind();
                return;
            }

            #endregion
            ArmazenarSelecaoGrid();
            FotoManualSivppFormController formController = WebControllerBase<FotoManualSivppFormController>.Get();
            Mensagem msgEditar = formController.GetBusinessObject(_controller.GridViewSelectedKey);
            #region Validação

            if (!msgEditar.Sucesso)
            {
                MessageBox.MostrarErro(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, msgEditar.Descricao);
                gridView.DataBind();
                return;
            }

            #endregion

            // Copies company, order situation, web-service flag and the service number as text, so
            // the form controller carries this grid's context into the edit page.
            formController.EmpresaId = _controller.EmpresaId;
            formController.OsSituacao = _controller.OsSituacao;
            formController.InspecaoEmitidaWS = _controller.InspecaoEmitidaWS;
            formController.ServicoNumero = _controller.ServicoNumero.ToString();
            
            Response.Redirect("FotoManualSivppForm.aspx");
        }

        protected void excluirButton_Click(object sender, EventArgs e)
        {
            gridView.DataBind();
            #region Validação

            if ((gridView.VisibleRowCount == 0) || (gridView.FocusedRowIndex == -1))
            {
                MessageBox.MostrarAlerta(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, MensagemAlerta.Geral_RegistroNaoSelecionado);
                return;
            }

            #endregion

            // The key must be stored before the confirmation, because the delete handler runs in a
            // later postback and calls DeleteBusinessObject with no key argument.
            ArmazenarSelecaoGrid();
            MessageBox.MostrarConfirmacao(this, MensagemTitulo.Geral_ExcluirInformacao, string.Empty, MensagemConfirmacao.Geral_ExclusaoRegistro);
            // Subscribes after the dialog is shown; the Default page's Sim and Nao buttons call
            // the main controller's confirmation close with their result.
            _mainController.MensagemConfirmacaoAfterClose += _mainController_MensagemConfirmacaoExclusaoAfterClose;
        }

        private void _mainController_MensagemConfirmacaoExclusaoAfterClose(object sender, MainController.ConfirmacaoEventArgs e)
        {
            
            // Unsubscribes first, so one confirmation runs this handler once and a later
            // confirmation for another action does not delete again.
            _mainController.MensagemConfirmacaoAfterClose -= _mainController_MensagemConfirmacaoExclusaoAfterClose;
            // The sender is the page whose button closed the dialog, so the messages and scripts
            // below are written to it rather than to this grid page.
            Page senderPage = (Page)sender;

            // A Nao answer does nothing beyond the unsubscribe above.
            if (e.DialogResult == MainController.DialogResultEnum.Sim)
            {
                Mensagem mensagem = _controller.DeleteBusinessObject();
                #region Validação

                if (!mensagem.Sucesso)
                {
                    MessageBox.Mostrar(senderPage, MensagemTitulo.Geral_FalhaAoExcluir, string.Empty, mensagem);
                    gridView.DataBind();
                    return;
                }

                #endregion

                // Clicks pesquisarButton inside the IFRAME1 frame so the grid there rebinds and no
                // longer lists the deleted photo.
                ScriptManager.RegisterStartupScript(senderPage, senderPage.Page.GetType(), "ModalMessageConfirmation", "javascript:document.getElementById('IFRAME1').contentDocument.form1.pesquisarButton.click()", true);
                MessageBox.MostrarSucesso(senderPage, MensagemTitulo.Geral_ExcluirInformacao, string.Empty, MensagemAlerta.Geral_RegistroExcluido);
                
            }

            
        }

        #endregion
    }
}

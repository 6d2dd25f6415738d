/*
 * Search page that queries inspections by the text typed in ordemServicoPlacaText, binds them to a
 * DevExpress grid and opens the selected one in the SIVWIN or SIVPP photo grid. A row's "Sistema"
 * column picks the path: SIVWIN uses an int id, SIVPP a Guid plus a service type. Opening a
 * service calls End on the matching grid controller, takes it again through WebControllerBase,
 * fills in the inspection and service number and redirects. A search that returns exactly one
 * inspection opens it at once, without a click.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SIVApp.Controller;
using SIVApp.Core;
using SIVApp.Mensagens;
using OtimizaCoreWebController;
using Otimiza;

namespace SIVApp
{
    public partial class ConsultarForm : System.Web.UI.Page
    {
        /// <summary>
        /// The instance created here is replaced in Page_Load by the one from WebControllerBase,
        /// and that one is what the click and data source handlers use.
        /// </summary>
        private ConsultarController _controller = new ConsultarController();

        protected void Page_Load(object sender, EventArgs e)
        {
            #region Verifica se session esta vazia
            //Verifica se session esta vazia
            if (System.Web.HttpContext.Current.Session != null)
            {  //slidingTImeout - Timeout de session

                // A new session that still carries an ASP.NET_SessionId cookie means an earlier
                // session has ended, so the page is requested again.
                if (Session.IsNewSession)
                {  //cookie é verificado, entao se existir, o valor nao sera nullo
                    System.Web.HttpCookie cookie = System.Web.HttpContext.Current.Request.Cookies["ASP.NET_SessionId"];
                    if (cookie != null && cookie.Value != string.Empty)
                    {
                        Response.Redirect("ConsultarForm.aspx"); //se entrar aqui deu timeout na aplicação
                    }
                }
            }
            else
            {
                System.Web.HttpContext.Current.Response.Redirect("ConsultarForm.aspx"); //deu timeout na aplicação
            }
            #endregion

            _controller = WebControllerBase<ConsultarController>.Get();

            // An uninitialized controller shows its stored Mensagem; the page still loads, and the
            // data source then binds ListaInspecoes without querying.
            if (!_controller.Initialized)
            {
                MessageBox.Mostrar(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, _controller.Mensagem);
            }
            // The application date and time is refreshed only when the controller is initialized
            // and InternalDateTime.IsRemote is false.
            if (_controller.Initialized && !InternalDateTime.IsRemote)
            {
                _controller.AtualizarDataHoraAplicacao();
            }
        }

        private void ArmazenarSelecaoGrid()
        {
            // With no visible rows nothing is stored, and keys from an earlier selection stay as
            // they were.
            if (gridView.VisibleRowCount == 0)
            {
                return;
            }

            // Each key is stored only when the focused row holds a non-null value for it; a null
            // leaves the earlier key in place.
            if (gridView.GetRowValues(gridView.FocusedRowIndex, gridView.KeyFieldName) != null)
            {
                _controller.GridViewSelectedIntKey = (int)gridView.GetRowValues(gridView.FocusedRowIndex, gridView.KeyFieldName);
            }

            if (gridView.GetRowValues(gridView.FocusedRowIndex, "IdGuid") != null)
            {
                _controller.GridViewSelectedGuidKey = (Guid)gridView.GetRowValues(gridView.FocusedRowIndex, "IdGuid");
            }
        }

        private void AbrirServicoSivwin(int inspecaoId, int servicoNumero)
        {
            //Deleta o End da FotoManualSivwinGridController
            WebControllerBase<FotoManualSivwinGridController>.Get().End();

            // The inspection and service number go on the controller returned by this second Get,
            // after End, and the redirect comes only once they are set.
            FotoManualSivwinGridController fotoSivwinGridController = WebControllerBase<FotoManualSivwinGridController>.Get();
            fotoSivwinGridController.InspecaoId = inspecaoId;
            fotoSivwinGridController.ServicoNumero = servicoNumero;

            Response.Redirect("FotoManualSivwinGrid.aspx");
        }

        private void AbrirServicoSivpp(Guid inspecaoId, int servicoNumero, string tipoServicoInmetro)
        {
            //Deleta o End da FotoManualSivppGridController
            WebControllerBase<FotoManualSivppGridController>.Get().End();

            FotoManualSivppGridController fotoSivppGridController = WebControllerBase<FotoManualSivppGridController>.Get();
            fotoSivppGridController.InspecaoId = inspecaoId;
            fotoSivppGridController.ServicoNumero = servicoNumero;
            // Unlike the SIVWIN path, SIVPP also stores the service type and validates the
            // parameters before redirecting.
            fotoSivppGridController.TipoServico = tipoServicoInmetro;

            var mensagem = fotoSivppGridController.ValidarParametros();
            // Failed validation shows the message and no redirect happens.
            if (!mensagem.Sucesso)
            {
                MessageBox.Mostrar(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, mensagem);
                return;
            }

            Response.Redirect("FotoManualSivppGrid.aspx");
        }

        protected void pesquisarButton_Click(object sender, EventArgs e)
        {
            // Rebinding raises gridCslaDataSource_SelectObject, which runs the search.
            gridView.DataBind();
        }

        protected void visualizarButton_Click(object sender, EventArgs e)
        {
            // FocusedRowIndex -1 means no row is focused; the grid is rebound and nothing opens.
            if (gridView.VisibleRowCount == 0 || gridView.FocusedRowIndex == -1)
            {
                MessageBox.MostrarAlerta(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, MensagemAlerta.Geral_RegistroNaoSelecionado);
                gridView.DataBind();
                return;
            }

            ArmazenarSelecaoGrid();

            var sistema = (string)gridView.GetRowValues(gridView.FocusedRowIndex, "Sistema");

            // A Sistema value other than "SIVWIN" or "SIVPP" opens nothing.
            if (sistema.Equals("SIVWIN"))
            {
                AbrirServicoSivwin(_controller.GridViewSelectedIntKey, (int)gridView.GetRowValues(gridView.FocusedRowIndex, "ServicoNumero"));
            }
            else if (sistema.Equals("SIVPP"))
            {
                AbrirServicoSivpp(_controller.GridViewSelectedGuidKey, (int)gridView.GetRowValues(gridView.FocusedRowIndex, "ServicoNumero"), (string)gridView.GetRowValues(gridView.FocusedRowIndex, "TipoServico"));
            }
        }

        protected void gridCslaDataSource_SelectObject(object sender, Csla.Web.SelectObjectArgs e)
        {
            if (!_controller.Initialized)
            {
                e.BusinessObject = _controller.ListaInspecoes;
                return;
            }

            // On failure the error is shown and BusinessObject is not set, so the grid gets no
            // data from this call.
            var mensagem =  _controller.ConsultarInspecoes(ordemServicoPlacaText.Value);
            if (!mensagem.Sucesso)
            {
                MessageBox.MostrarErro(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, string.Format(MensagemErro.Geral_FalhaAoRecuperar, mensagem.Descricao));
                return;
            }

            e.BusinessObject = _controller.ListaInspecoes;
            if (_controller.ListaInspecoes.Count == 0)
            {
                // With no results, a startup script sets the parent page's tituloDefault element
                // to 'SIVApp'.
                ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "TituloDefault", "parent.tituloDefault.innerHTML = 'SIVApp';", true);
                return;
            }  
            else if (_controller.ListaInspecoes.Count == 1) //Abre o serviço diretamente, quando tiver 1 inspeção encontrada
            {
                // With exactly one result the service opens from inside data binding, using IdInt
                // for SIVWIN and IdGuid with TipoServico for SIVPP.
                string sistema = _controller.ListaInspecoes[0].Sistema;

                if (sistema.Equals("SIVWIN"))
                {
                    AbrirServicoSivwin(_controller.ListaInspecoes[0].IdInt, _controller.ListaInspecoes[0].ServicoNumero);
                }
                else if (sistema.Equals("SIVPP"))
                {
                    AbrirServicoSivpp(_controller.ListaInspecoes[0].IdGuid, _controller.ListaInspecoes[0].ServicoNumero, _controller.ListaInspecoes[0].TipoServico);
                }
            }
        }
    }
}

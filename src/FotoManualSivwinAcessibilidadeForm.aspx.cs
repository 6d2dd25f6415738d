/*
 * Edits the manual accessibility photo started on the location list page. On load the page fetches
 * the controller holding FotoManual, and the controller's FotoTipoDescricao fills the title. An
 * upload assigns the file to FotoManual with its current Nome and the file extension. Saving maps
 * the form values onto FotoManual and saves it, then either returns to the grid or rebinds the
 * form.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DevExpress.Web.ASPxUploadControl;
using System.Web;
using Otimiza;
using OtimizaCoreWebController;
using SIV.Library.Fotos.Laudo;
using SIV.Library.Tabelas;
using SIVApp.Controller;
using SIVApp.Core;
using SIVApp.Mensagens;
using System.IO;
using System.Linq;

namespace SIVApp
{
    public partial class FotoManualSivwinAcessibilidadeForm : Page
    {
        /// <summary>
        /// Controller shared with the location list page, which sets FotoManual and
        /// FotoTipoDescricao before redirecting here.
        /// </summary>
        private FotoManualSivwinFormAcessibilidadeController _controller;
        
        #region Eventos

        protected void Page_Load(object sender, EventArgs e)
        {
            // A new session with a leftover non-empty session cookie, or no session at all, sends
            // the user to ConsultarForm.aspx.
            if (HttpContext.Current.Session != null)
            {
                if (Session.IsNewSession)
                {
                    HttpCookie cookie = HttpContext.Current.Request.Cookies["ASP.NET_SessionId"];
                    if (cookie != null && cookie.Value != string.Empty)
                    {
                        Response.Redirect("ConsultarForm.aspx");
                    }
                }
            }
            else
            {
                HttpContext.Current.Response.Redirect("ConsultarForm.aspx");
            }

            _controller = FotoManualSivwinFormAcessibilidadeController.Get();
            // Shows the description chosen on the location list page.
            tituloFotoLabel.Text = _controller.FotoTipoDescricao;
        }

        protected void formCslaDataSource_SelectObject(object sender, Csla.Web.SelectObjectArgs e)
        {
            e.BusinessObject = _controller.FotoManual;
        }

        protected void formCslaDataSource_UpdateObject(object sender, Csla.Web.UpdateObjectArgs e)
        {
            // Called by UpdateItem in Salvar; copies the posted values onto FotoManual by name.
            Csla.Data.DataMapper.Map(e.Values, _controller.FotoManual);
        }

        protected void formView_DataBound(object sender, EventArgs e)
        {
            Page.Validate("formView");
        }

        protected void fotoManualASPxUploadControl_FileUploadComplete(object sender, FileUploadCompleteEventArgs e)
        {
            try
            {
                _controller = FotoManualSivwinFormAcessibilidadeController.Get();

                var instanceControl = sender as ASPxUploadControl;

                // Only the first file is used, and it is assigned without a separate validation
                // step. An upload without a file changes nothing.
                if (instanceControl.UploadedFiles.Count() > 0)
                {
                    // The file extension, for example ".jpg", is passed on with its mask removed.
                    string extensao = Path.GetExtension(instanceControl.UploadedFiles[0].FileName);
                    _controller.FotoManual.AtribuirImagem(instanceControl.UploadedFiles[0].FileBytes, _controller.FotoManual.Nome, MaskedString.RemoveMask(extensao));
                }
            }
            catch (Exception)
            {
                // Any exception ends the controller and returns to the grid.
                _controller.End();
                HttpContext.Current.Response.Redirect("FotoManualSivwinGrid.aspx");
            }
        }

        protected void salvarHiddenButton_Click(object sender, EventArgs e)
        {
            Salvar(false);
        }

        protected void salvarButton_Click(object sender, EventArgs e)
        {
            Salvar(true);
        }

        /// <summary>
        /// Salvar a foto.
        /// </summary>
        /// <param name="voltarTelaAnterior">Se true retorna para tela anterior. Se false recarrega o Objeto de Negócios.</param>
        private void Salvar(bool voltarTelaAnterior)
        {
            // Maps the form values onto FotoManual so that SaveBusinessObject saves the edits.
            formView.UpdateItem(true);
            OtimizaCoreSF.Mensagem mensagem = _controller.SaveBusinessObject();
            if (!mensagem.Sucesso)
            {
                MessageBox.Mostrar(this, MensagemTitulo.Geral_FalhaAoSalvar, string.Empty, mensagem);
                return;
            }

            // true ends the controller and goes to the grid; false keeps it and rebinds, so the
            // form shows the saved FotoManual.
            if (voltarTelaAnterior)
            {
                _controller.End();
                Response.Redirect("FotoManualSivwinGrid.aspx");
                return;
            }
            
            formCslaDataSource.DataBind();
        }
        #endregion        
    }
}

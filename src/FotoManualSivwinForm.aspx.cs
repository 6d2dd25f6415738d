/*
 * Edits a manual photo held by the form controller through a FormView bound to a CSLA data source.
 * Select binds the controller's FotoManual, and update maps the posted values back onto it. The
 * upload control attaches the first uploaded file as the image. Saving first pushes the form into
 * the object, then saves through the controller, and either ends the controller and returns to the
 * grid or rebinds and stays.
 */
using System;
using System.Linq;
using DevExpress.Web.ASPxUploadControl;
using Csla.Data;
using Otimiza;
using OtimizaCoreSF;
using OtimizaCoreWebController;
using SIVApp.Controller;
using SIVApp.Core;
using SIVApp.Mensagens;
using System.Web;


namespace SIVApp
{
    public partial class FotoManualSivwinForm : PageBase
    {
        #region Propriedades

        /// <summary>
        /// Taken in Page_Load; the upload handler takes it again before using it.
        /// </summary>
        FotoManualSivwinFormController _controller;

        #endregion

        #region Eventos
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

            _controller = WebControllerBase<FotoManualSivwinFormController>.Get();

        }

        protected void formCslaDataSource_SelectObject(object sender, Csla.Web.SelectObjectArgs e)
        {
            e.BusinessObject = _controller.FotoManual;
        }

        protected void formCslaDataSource_UpdateObject(object sender, Csla.Web.UpdateObjectArgs e)
        {
            // Runs from formView.UpdateItem in Salvar and copies the posted field values onto the
            // same FotoManual instance that is then saved.
            DataMapper.Map(e.Values, _controller.FotoManual);
        }

        protected void formView_DataBound(object sender, EventArgs e)
        {
            // Validates the group named by the FormView's ID each time it binds, so validation
            // messages appear on first display.
            Page.Validate(formView.ID);
        }

        protected void fotoManualASPxUploadControl_FileUploadComplete(object sender, FileUploadCompleteEventArgs e)
        {
            try
            {
                _controller = WebControllerBase<FotoManualSivwinFormController>.Get();
                var instanceControl = (ASPxUploadControl)sender;
                // Only the first uploaded file is used; e.g. photo.JPG gives '.JPG' from
                // GetExtension, which then goes through RemoveMask.
                if (instanceControl.UploadedFiles.Count() > 0)
                {
                    string extensao = System.IO.Path.GetExtension(instanceControl.UploadedFiles[0].FileName);
                    extensao = Otimiza.MaskedString.RemoveMask(extensao);

                    // Cada imagem e uma tabela no SIV WIN, nao pode haver nomes iguais
                    _controller.FotoManual.AtribuirImagem(instanceControl.UploadedFiles[0].FileBytes, _controller.FotoManual.Nome, extensao);
                }
            }
            catch (System.Exception)
            {
                // Any failure while attaching the image ends the controller and redirects to the
                // grid.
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

        private void Salvar(bool voltarTelaAnterior)
        {
            // Must come before the save: UpdateItem raises formCslaDataSource_UpdateObject, which
            // maps the form values onto FotoManual.
            formView.UpdateItem(true);

            Mensagem mensagem = _controller.SaveBusinessObject();
            if (!mensagem.Sucesso)
            {
                MessageBox.Mostrar(this, MensagemTitulo.Geral_FalhaAoSalvar, string.Empty, mensagem);
                return;
            }
            // The visible save button passes true and the hidden one false; false rebinds the data
            // source so the saved object is shown again on this page.
            if (voltarTelaAnterior)
            {
                _controller.End();
                Response.Redirect("FotoManualSivwinGrid.aspx");
            }
            else
            {
                formCslaDataSource.DataBind();
            }
        }

        #endregion
    }
}

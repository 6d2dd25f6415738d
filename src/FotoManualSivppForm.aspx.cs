/*
 * Edits a manual photo of a service order and, when needed, saves and sends it through a
 * confirmation dialog. An upload validates the bytes and stores a failed result in the
 * controller's Mensagem, so the next save shows it instead of saving. Saving maps the form values
 * onto Foto and saves. On a concluded, emitted order, or when the earlier photo was already sent,
 * a confirmation comes first, then a loading dialog whose opened event runs the save and send.
 * Outcomes end by clicking atualizarFotoHiddenButton inside IFRAME1.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Otimiza;
using System.Linq;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Web;
using DevExpress.Web.ASPxUploadControl;
using SIVApp.Core;
using SIVApp.Mensagens;
using SIVApp.Controller;
using SIVPP.Library.OrdensServico;
using OtimizaCoreWebController;
using SIV.Library.Fotos.Laudo;
using System.IO;

namespace SIVApp
{
    public partial class FotoManualSivppForm : PageBase
    {
        /// <summary>
        /// Form controller fetched on each load and again in the upload callback. It holds the
        /// photo being edited, the earlier photo (FotoAntiga), the order status and the last upload
        /// result, which these handlers share between requests.
        /// </summary>
        private FotoManualSivppFormController _controller;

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

            _controller = FotoManualSivppFormController.Get();
        }

        protected void formCslaDataSource_SelectObject(object sender, Csla.Web.SelectObjectArgs e)
        {
            // Binds the form to the controller's current Foto; Salvar runs this again through
            // DataBind to reload the form.
            e.BusinessObject = _controller.Foto;
        }

        protected void formCslaDataSource_UpdateObject(object sender, Csla.Web.UpdateObjectArgs e)
        {
            // Runs when formView.UpdateItem is called and copies the posted form values onto Foto
            // by name. Each save path calls UpdateItem first so that edits reach Foto.
            Csla.Data.DataMapper.Map(e.Values, _controller.Foto);
        }

        protected void formView_DataBound(object sender, EventArgs e)
        {
            // Validating the formView group right after binding makes the validator messages
            // appear as soon as the form is shown.
            Page.Validate("formView");
        }

        protected void fotoManualASPxUploadControl_FileUploadComplete(object sender, FileUploadCompleteEventArgs e)
        {
            try
            {
                _controller = FotoManualSivppFormController.Get();

                var instanceControl = sender as ASPxUploadControl;
                
                // An upload with no file leaves the controller unchanged.
                if (instanceControl.UploadedFiles.Count() == 0)
                {
                    return;
                }
                // Only the first uploaded file is used.
                OtimizaCoreSF.Mensagem msg = _controller.ValidarFoto(instanceControl.UploadedFiles[0].FileBytes);

                if (!msg.Sucesso)
                {
                    // Storing the failed result makes salvarHiddenButton_Click show this message
                    // and skip the save.
                    _controller.Mensagem = msg;

                    MessageBox.Mostrar(this, MensagemTitulo.Geral_FalhaAoAdicionarFoto, string.Empty, msg);
                    return;
                }

                string extensao = Path.GetExtension(instanceControl.UploadedFiles[0].FileName);
                // The extension, with its mask removed, goes along with the bytes. If
                // AtribuirImagem returns false the handler stops and ImagemOriginal keeps its
                // previous value.
                if (!_controller.AtribuirImagem(instanceControl.UploadedFiles[0].FileBytes, MaskedString.RemoveMask(extensao)))
                {
                    return;
                }

                // ImagemOriginal is set only after validation and assignment have both succeeded.
                _controller.ImagemOriginal = instanceControl.UploadedFiles[0].FileBytes;
            }
            catch (Exception)
            {
                // Any exception ends the controller and returns to the grid, dropping the edit.
                _controller.End();
                HttpContext.Current.Response.Redirect("FotoManualSivppGrid.aspx");
            }
        }

        protected void salvarHiddenButton_Click(object sender, EventArgs e)
        {
            // A failed upload validation is reported here. The form values are still mapped onto
            // Foto, but nothing is saved.
            if (!_controller.Mensagem.Sucesso)
            {
                formView.UpdateItem(true);

                MessageBox.Mostrar(this, MensagemTitulo.Geral_FalhaAoAdicionarFoto, string.Empty, _controller.Mensagem);
                return;
            }
            //Somente se for uma inclusão e a OS estiver concluida a foto deve ser enviada.
            if (_controller.FotoAntiga == null && _controller.OsSituacao == StatusOrdemServicoEnum.Concluida && _controller.InspecaoEmitidaWS)
            {
                //COLOCADO AQUI TBM O SALVAR DO ITEM, ESTAVA SOMENTE O PERGUNTAR
                formView.UpdateItem(true);

                // The handler is attached after the dialog is requested, and it detaches itself
                // when it runs.
                MessageBox.MostrarConfirmacao(this, MensagemTitulo.Geral_Confirmacao, string.Empty, MensagemConfirmacao.Foto_AlteracaoFotoIncluidaSivppEmpresa);
                _mainController.MensagemConfirmacaoAfterClose += _mainController_MensagemConfirmacaoInclusaoAfterClose;
                return;
            }
            //Somente se a OS estiver concluida a foto deve ser enviada.
            if ((_controller.FotoAntiga != null && _controller.FotoAntiga.Enviada) || (_controller.OsSituacao == StatusOrdemServicoEnum.Concluida && _controller.InspecaoEmitidaWS))
            {
                //COLOCADO AQUI TBM O SALVAR DO ITEM, ESTAVA SOMENTE O PERGUNTAR
                formView.UpdateItem(true);

                // Reached only with a FotoAntiga present, because a null FotoAntiga on a
                // concluded, emitted order is taken by the branch above; the change handler relies
                // on this when it reads FotoAntiga.Enviada. An earlier photo that was already sent
                // also lands here, even on an order that is not concluded.
                MessageBox.MostrarConfirmacao(this, MensagemTitulo.Geral_Confirmacao, string.Empty, MensagemConfirmacao.Foto_AlteracaoFotoEnviadaSivppEmpresa);
                _mainController.MensagemConfirmacaoAfterClose += _mainController_MensagemConfirmacaoAfterClose;
                return;
            }


            // No send is needed, so the photo is saved at once and the page stays open with the
            // object reloaded.
            Salvar(false);
        }



        protected void salvarButton_Click(object sender, EventArgs e)
        {
            // Saves and returns to the grid.
            Salvar(true);
        }

        /// <summary>
        /// Salvar a foto.
        /// </summary>
        /// <param name="voltarTelaAnterior">Se true retorna para tela anterior. Se false recarrega o Objeto de Negócios.</param>
        private void Salvar(bool voltarTelaAnterior)
        {

            // A missing Foto stops the save before any form values are mapped.
            if (_controller.Foto == null)
            {
                MessageBox.MostrarAlerta(this, MensagemTitulo.Geral_FalhaAoSalvar, string.Empty, MensagemAlerta.FotoNaoInformada);
                return;
            }

            // Maps the form values onto Foto through formCslaDataSource_UpdateObject before
            // saving.
            formView.UpdateItem(true);

            // Passes false, the same value the inclusion path uses; the change path passes
            // FotoAntiga.Enviada instead.
            OtimizaCoreSF.Mensagem mensagem = _controller.SaveBusinessObject(false);

            if (!mensagem.Sucesso)
            {
                MessageBox.Mostrar(this, MensagemTitulo.Geral_FalhaAoSalvar, string.Empty, mensagem);
                return;
            }

            if (voltarTelaAnterior)
            {
                // End is called only when leaving for the grid. The rebind path keeps the
                // controller for further edits.
                _controller.End();
                Response.Redirect("FotoManualSivppGrid.aspx");
                return;
            }
            
            // Rebinding runs SelectObject again, so the form shows Foto as it stands after the
            // save.
            formCslaDataSource.DataBind();
        }

        protected void atualizarFotoHiddenButton_Click(object sender, EventArgs e)
        {
            // Clicked by the startup script the dialog handlers register, so the framed form maps
            // its current values onto Foto again after a save, send or undo.
            formView.UpdateItem(true);
        }

        private void _mainController_MensagemConfirmacaoAfterClose(object sender, MainController.ConfirmacaoEventArgs e)
        {
            var instanceForm = (System.Web.UI.Page)sender;
            try
            {
                // Detaching first makes the handler run once per subscription;
                // salvarHiddenButton_Click attaches it again on the next click.
                _mainController.MensagemConfirmacaoAfterClose -= _mainController_MensagemConfirmacaoAfterClose;
                //selecionou não enviar a foto.
                if (e.DialogResult != MainController.DialogResultEnum.Sim)
                {
                    // Any answer other than Sim undoes the pending change, shows the result only
                    // if the undo fails, and refreshes the framed form.
                    OtimizaCoreSF.Mensagem msg = _controller.DesfazerAlteracao();
                    if (!msg.Sucesso)
                    {
                        MessageBox.Mostrar(instanceForm, MensagemTitulo.Geral_FalhaAoSalvar, string.Empty, msg);
                    }

                    // The script looks up IFRAME1 and clicks atualizarFotoHiddenButton inside its
                    // form1, which posts back to atualizarFotoHiddenButton_Click in the framed
                    // page.
                    ScriptManager.RegisterStartupScript(instanceForm, instanceForm.Page.GetType(), "text", "javascript:document.getElementById('IFRAME1').contentDocument.form1.atualizarFotoHiddenButton.click()", true);

                    return;
                }
                // The save and send are deferred to the loading dialog's opened event, so the
                // dialog is already showing while they run.
                MessageBox.MostrarCarregando(instanceForm, "Processando Envio...", string.Empty);
                _mainController.MensagemCarregandoAfterOpen += _mainController_MensagemCarregandoAfterOpen;
            }
            catch (Exception ex)
            {
                // An unexpected exception is shown as a generic error naming the "Anexar Foto"
                // action.
                MessageBox.MostrarErro(instanceForm, MensagemTitulo.Geral_FalhaAoAdicionarFoto, string.Empty, string.Format(SIVPP_Mensagens.ResourcesFile.MensagemErro.Geral_FalhaNaoEsperada, "Anexar Foto", ex.Message));
            }
        }

        void _mainController_MensagemCarregandoAfterOpen(object sender, EventArgs e)
        {
            var instanceForm = (Page)sender;
            try
            {
                // Detached first so that a later confirmation does not repeat this save.
                _mainController.MensagemCarregandoAfterOpen -= _mainController_MensagemCarregandoAfterOpen;
                // FotoAntiga is non-null on this path, as salvarHiddenButton_Click shows, and its
                // Enviada flag is passed to the save. A failed save undoes the change, records a
                // failed undo with RegistrarEvento instead of showing it, and refreshes the frame.
                OtimizaCoreSF.Mensagem msg = _controller.SaveBusinessObject(_controller.FotoAntiga.Enviada);
                if (!msg.Sucesso)
                {
                    OtimizaCoreSF.Mensagem msg2 = _controller.DesfazerAlteracao();
                    if (!msg2.Sucesso)
                    {
                        _controller.RegistrarEvento(msg2);
                    }

                    ScriptManager.RegisterStartupScript(instanceForm, instanceForm.Page.GetType(), "text", "javascript:document.getElementById('IFRAME1').contentDocument.form1.atualizarFotoHiddenButton.click()", true);
                    MessageBox.Mostrar(instanceForm, MensagemTitulo.Geral_FalhaAoSalvar, string.Empty, msg);

                    return;
                }

                // Sending runs only after the save has succeeded.
                msg = _controller.EnviarImagemPendente();

                if (!msg.Sucesso)
                {
                    // The text depends on whether the earlier photo had been sent, and the
                    // controller's details are appended. For a send error E, the result is the
                    // chosen text, a blank line, "Detalhes:", E and a final period.
                    string detalhesMsg = _controller.FotoAntiga.Enviada ? SIVPP_Mensagens.ResourcesFile.MensagemInformacao.ErroAoAlterarFoto : SIVPP_Mensagens.ResourcesFile.MensagemInformacao.FalhaAoEnviarFotoParaOtimiza;
                    detalhesMsg += " " + Environment.NewLine + " " + Environment.NewLine + "Detalhes: " + Environment.NewLine + msg.ToString() + ".";

                    // After a failed send, only a change to an already sent photo is undone;
                    // otherwise the saved change stays.
                    if (_controller.FotoAntiga.Enviada)
                    {
                        OtimizaCoreSF.Mensagem msg2 = _controller.DesfazerAlteracao();
                        if (!msg2.Sucesso)
                        {
                            _controller.RegistrarEvento(msg2);
                        }
                    }

                    ScriptManager.RegisterStartupScript(instanceForm, instanceForm.Page.GetType(), "text", "javascript:document.getElementById('IFRAME1').contentDocument.form1.atualizarFotoHiddenButton.click()", true);

                    MessageBox.MostrarErro(instanceForm, MensagemTitulo.Geral_FalhaAoAdicionarFoto, string.Empty, detalhesMsg);
                    return;
                }

                // Success ends, like each failure, by refreshing the framed form.
                MessageBox.MostrarSucesso(instanceForm, MensagemTitulo.Geral_SalvarRegistro, string.Empty, SIVPP_Mensagens.ResourcesFile.MensagemInformacao.FotoEnviadaSucesso);

                ScriptManager.RegisterStartupScript(instanceForm, instanceForm.Page.GetType(), "text", "javascript:document.getElementById('IFRAME1').contentDocument.form1.atualizarFotoHiddenButton.click()", true);
            }
            catch (Exception ex)
            {
                MessageBox.MostrarErro(instanceForm, MensagemTitulo.Geral_FalhaAoAdicionarFoto, string.Empty, string.Format(SIVPP_Mensagens.ResourcesFile.MensagemErro.Geral_FalhaNaoEsperada, "Anexar Foto", ex.Message));
            }
        }


        #endregion


        private void _mainController_MensagemConfirmacaoInclusaoAfterClose(object sender, MainController.ConfirmacaoEventArgs e)
        {
            // Confirmation handler for a new photo. Unlike the change handler, it does not refresh
            // the frame when the user declines.
            var instanceForm = (System.Web.UI.Page)sender;
            try
            {
                _mainController.MensagemConfirmacaoAfterClose -= _mainController_MensagemConfirmacaoInclusaoAfterClose;
                //selecionou não enviar a foto.
                if (e.DialogResult != MainController.DialogResultEnum.Sim)
                {
                    // Declining undoes the pending inclusion and reports only an undo that fails.
                    OtimizaCoreSF.Mensagem msg = _controller.DesfazerAlteracao();
                    if (!msg.Sucesso)
                    {
                        MessageBox.Mostrar(instanceForm, MensagemTitulo.Geral_FalhaAoSalvar, string.Empty, msg);
                    }
                    
                    return;
                }
                MessageBox.MostrarCarregando(instanceForm, "Processando Envio...", string.Empty);
                // Saving and sending wait until the loading dialog has opened.
                _mainController.MensagemCarregandoAfterOpen += _mainController_MensagemCarregandoInclusaoAfterOpen;
            }
            catch (Exception ex)
            {
                MessageBox.MostrarErro(instanceForm, MensagemTitulo.Geral_FalhaAoAdicionarFoto, string.Empty, string.Format(SIVPP_Mensagens.ResourcesFile.MensagemErro.Geral_FalhaNaoEsperada, "Anexar Foto", ex.Message));
            }
        }

        void _mainController_MensagemCarregandoInclusaoAfterOpen(object sender, EventArgs e)
        {
            var instanceForm = (Page)sender;
            try
            {
                _mainController.MensagemCarregandoAfterOpen -= _mainController_MensagemCarregandoInclusaoAfterOpen;
                // A new photo has no earlier sent version, so false is passed.
                OtimizaCoreSF.Mensagem msg = _controller.SaveBusinessObject(false);
                if (!msg.Sucesso)
                {
                    OtimizaCoreSF.Mensagem msg2 = _controller.DesfazerAlteracao();
                    if (!msg2.Sucesso)
                    {
                        _controller.RegistrarEvento(msg2);
                    }

                    ScriptManager.RegisterStartupScript(instanceForm, instanceForm.Page.GetType(), "text", "javascript:document.getElementById('IFRAME1').contentDocument.form1.atualizarFotoHiddenButton.click()", true);
                    MessageBox.Mostrar(instanceForm, MensagemTitulo.Geral_FalhaAoSalvar, string.Empty, msg);

                    return;
                }

                msg = _controller.EnviarImagemPendente();

                if (!msg.Sucesso)
                {
                    // A failed send of a new photo is shown as information, and the saved photo is
                    // not undone.
                    MessageBox.MostrarInformacao(instanceForm, MensagemTitulo.Geral_FalhaAoSalvar, string.Empty, SIVPP_Mensagens.ResourcesFile.MensagemInformacao.FalhaAoEnviarFotoParaOtimiza);

                    ScriptManager.RegisterStartupScript(instanceForm, instanceForm.Page.GetType(), "text", "javascript:document.getElementById('IFRAME1').contentDocument.form1.atualizarFotoHiddenButton.click()", true);

                    return;
                }

                MessageBox.MostrarSucesso(instanceForm, MensagemTitulo.Geral_SalvarRegistro, string.Empty, SIVPP_Mensagens.ResourcesFile.MensagemInformacao.FotoEnviadaSucesso);

                // Refreshes the framed form after the success message.
                ScriptManager.RegisterStartupScript(instanceForm, instanceForm.Page.GetType(), "text", "javascript:document.getElementById('IFRAME1').contentDocument.form1.atualizarFotoHiddenButton.click()", true);
            }
            catch (Exception ex)
            {
                MessageBox.MostrarErro(instanceForm, MensagemTitulo.Geral_FalhaAoAdicionarFoto, string.Empty, string.Format(SIVPP_Mensagens.ResourcesFile.MensagemErro.Geral_FalhaNaoEsperada, "Anexar Foto", ex.Message));
            }
        }
    }
}

/*
 * Lists the accessibility photo locations of an inspection and starts a new manual photo for the
 * one the user picks. The data source loads the location types in FotoNumero order. Each repeater
 * row shows a required icon and an included icon, and a row button posts its type id and
 * description. CriarFoto refuses a location that already has a photo; otherwise it prepares the
 * form controller and redirects to the form page, which reads the values set here.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Linq;
using System.Web.UI.HtmlControls;
using DevExpress.Web.ASPxUploadControl;
using System.Web.Security;
using System.Web;
using Otimiza;
using SIVApp;
using SIVApp.Core;
using SIVApp.Mensagens;
using SIVApp.Controller;
using OtimizaCoreWebController;
using SIV.Library.Tabelas;
using SIV.Library.Fotos.Laudo;
using SIVPP.Library.OrdensServico;

namespace SIVApp
{
    public partial class AdicionarFotoManualSivwinAcessibilidadeForm : Page
    {
        /// <summary>
        /// Grid controller fetched on each load. It supplies InspecaoId, ServicoNumero, the
        /// location list and the ids of locations that already have a photo.
        /// </summary>
        private FotoManualSivwinGridController _controller;

        protected void Page_Load(object sender, EventArgs e)
        {
            // With a session present, a new session that still arrives with a non-empty
            // ASP.NET_SessionId cookie means the browser's earlier session is gone, so the user
            // goes back to ConsultarForm.aspx. With no session at all the redirect always happens.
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

            _controller = FotoManualSivwinGridController.Get();
        }

        protected void fotoLocalizacaoRepeater_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            // CommandArgument holds the type id, a space, then the description: for "7 Rampa" the
            // id is 7 and the description is "Rampa". The argument needs a space after the id,
            // because the Substring below starts one character past it.
            string[] commandArgs = ((Button)e.CommandSource).CommandArgument.Split(' ');

            int fotoTipoId;
            if (!int.TryParse(commandArgs[0], out fotoTipoId))
            {
                MessageBox.MostrarErro(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, MensagemErro.Geral_FalhaAoRecuperarIdFoto);
                return;
            }

            // Takes everything after the first space, so a description that contains its own
            // spaces stays whole.
            string fotoTipoDescricao = ((Button)e.CommandSource).CommandArgument.Substring(commandArgs[0].Length + 1);

            CriarFoto(fotoTipoId, fotoTipoDescricao);
        }

        private void CriarFoto(int fotoTipoId, string fotoTipoDescricao)
        {
            FotoManualViewListInfo fotoViewList;
            OtimizaCoreSF.Mensagem mensagem;

            // Types 19 and 20 are checked for an existing photo by description and every other
            // type by its id, so these two types can hold one photo per distinct description.
            if (fotoTipoId == 19 || fotoTipoId == 20)
            {
                mensagem = FotoManualViewListInfo.TryGetFotoAcessibilidadeOutros(_controller.InspecaoId, fotoTipoDescricao, out fotoViewList);
            }
            else
            {
                mensagem = FotoManualViewListInfo.TryGetFotoAcessibilidade(_controller.InspecaoId, fotoTipoId, out fotoViewList);
            }
            
            if (!mensagem.Sucesso)
            {
                MessageBox.MostrarErro(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, string.Format(MensagemErro.Geral_FalhaAoConectarBancoDados, mensagem.Descricao));
                return;
            }

            // Any photo found means this location already has one, so no second photo is created
            // for it (or for the same description, with types 19 and 20).
            if (fotoViewList.Count > 0)
            {
                MessageBox.MostrarAlerta(this, MensagemTitulo.Geral_Atencao, string.Empty, MensagemAlerta.FotoJaIncluidaParaLocalizacao);
                return;
            }

            //Cria a nova instancia da Foto.
            FotoManualSivwinFormAcessibilidadeController controller = FotoManualSivwinFormAcessibilidadeController.Get();
            // A failed creation stops before any field is set, so the form page is not opened.
            mensagem = controller.NewBusinessObject(_controller.InspecaoId, string.Empty);
            if (!mensagem.Sucesso)
            {
                MessageBox.MostrarErro(this, MensagemTitulo.Geral_FalhaAoCriar, string.Empty, string.Format(MensagemErro.Geral_FalhaAoCriar, mensagem.Descricao));
                return;
            }

            //Atribui a descrição para ser exibida.
            controller.FotoManual.Descricao = fotoTipoDescricao;
            // The form page shows FotoTipoDescricao in its title label after the redirect. All of
            // these values must be set before Response.Redirect, which ends the request.
            controller.FotoTipoDescricao = fotoTipoDescricao;
            controller.FotoManual.FotoTipoId = fotoTipoId;

            //Atribui número do serviço.
            controller.ServicoNumeroString = _controller.ServicoNumero.ToString();

            //Redireciona para a tela de cadastro de foto.
            Response.Redirect("FotoManualSivwinAcessibilidadeForm.aspx");
        }

        protected void fotoLocalizacaoCslaDataSource_SelectObject(object sender, Csla.Web.SelectObjectArgs e)
        {
            TabelaAcessibilidadeFotosTipos.TabelaFotosTiposListInfo tabelaList;
            OtimizaCoreSF.Mensagem mensagem = _controller.ObterFotosAcessibilidadeManualList(out tabelaList);

            if (!mensagem.Sucesso)
            {
                MessageBox.Mostrar(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, mensagem);
                return;
            }

            // On failure the message is shown and BusinessObject is left unset. On success the
            // rows come out sorted by FotoNumero.
            e.BusinessObject = tabelaList.OrderBy(o => o.FotoNumero);
        }

        protected void fotoLocalizacaoRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            HtmlGenericControl icIncluida = (HtmlGenericControl)e.Item.FindControl("incluida");
            HtmlGenericControl icObrigatorio = (HtmlGenericControl)e.Item.FindControl("obrigatorio");
            HiddenField obrigatorioHiddenField = (HiddenField)e.Item.FindControl("obrigatorioHidden");
            HiddenField idHiddenField = (HiddenField)e.Item.FindControl("idHiddenField");

            // The hidden value is upper-cased before the comparison, so "True" and "true" both
            // show the required icon.
            if (obrigatorioHiddenField.Value.ToUpper().Equals("TRUE"))
            {
                icObrigatorio.Visible = true;
            }

            // A non-numeric id, or any exception from the lookup, is caught with nothing done,
            // which leaves the included icon hidden.
            try
            {
                if (_controller.LocalizacaoComFotoCadastradaAcessibilidade.Contains(Convert.ToInt32(idHiddenField.Value)))
                {
                    icIncluida.Visible = true;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}

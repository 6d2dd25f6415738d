/*
 * Lists the SisLit project image locations for the inspection in a repeater and, when one is
 * clicked, creates an accessibility photo of that type unless one already exists, then redirects
 * to FotoManualSivwinAcessibilidadeForm.aspx. Page_Load first checks for an expired session and
 * then takes the FotoManualSivwinGridController that the later handlers use. The data source event
 * fills the repeater sorted by title, ItemDataBound marks required and already-registered
 * locations, and ItemCommand splits the clicked button's argument into a type id and name for
 * CriarFoto.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SIV.Library.Fotos.Laudo;
using SIV.Library.SisLit.ProjetosImagens;
using SIVApp.Controller;
using SIVApp.Core;
using SIVApp.Mensagens;
using OtimizaCoreSF;
using OtimizaCoreWebController;

namespace SIVApp
{
    public partial class AdicionarFotoManualSIVWINSISLIT : System.Web.UI.Page
    {
        private FotoManualSivwinGridController _controller;

        protected void Page_Load(object sender, EventArgs e)
        {
            #region Verifica se session esta vazia
            //Verifica se session esta vazia
            if (System.Web.HttpContext.Current.Session != null)
            {  //slidingTImeout - Timeout de session

                // A new session that still arrives with an ASP.NET_SessionId cookie means the
                // browser held an earlier session that has ended, so the user goes back to the
                // search page; a first visit has no cookie and continues.
                if (Session.IsNewSession)
                {  //cookie é verificado, entao se existir, o valor nao sera nullo
                    System.Web.HttpCookie cookie = System.Web.HttpContext.Current.Request.Cookies["ASP.NET_SessionId"];
                    if (cookie != null && cookie.Value != string.Empty) { Response.Redirect("ConsultarForm.aspx"); } //se entrar aqui deu timeout na aplicação
                }
            }
            else { System.Web.HttpContext.Current.Response.Redirect("ConsultarForm.aspx"); } //deu timeout na aplicação
            #endregion

            // Assigned here because ASP.NET raises the repeater and data source events after
            // Page_Load, and each of them dereferences _controller.
            _controller = WebControllerBase<FotoManualSivwinGridController>.Get();
        }

        protected void fotoLocalizacaoRepeater_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            // CommandArgument is expected as the numeric type id, one space, then the type name,
            // for example "12 PAINEL FRONTAL".
            string[] args = ((System.Web.UI.WebControls.Button)e.CommandSource).CommandArgument.Split(' ');

            var id = 0;

            // A non-numeric first token stops with an error before any lookup is made.
            if (!int.TryParse(args[0], out id))
            {
                MessageBox.MostrarErro(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, MensagemErro.Geral_FalhaAoRecuperarIdFoto);
                return;
            }

            // The name is cut from the original string rather than rebuilt from args, so inner
            // spaces survive: for "12 PAINEL FRONTAL", args[0] is "12", the substring starts at
            // index 3 and yields "PAINEL FRONTAL".
            string nome = ((System.Web.UI.WebControls.Button)e.CommandSource).CommandArgument.Substring(args[0].Length + 1);
            
            this.CriarFoto(id, nome);
        }

        private void CriarFoto(int fotoTipoId, string fotoTipoDescricao)
        {
            FotoManualViewListInfo fotoManualViewListInfo;
            var mensagem = FotoManualViewListInfo.TryGetFotoAcessibilidade(_controller.InspecaoId, fotoTipoId, out fotoManualViewListInfo);
            if (!mensagem.Sucesso)
            {
                MessageBox.MostrarErro(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, string.Format(MensagemErro.Geral_FalhaAoConectarBancoDados, mensagem.Descricao));
                return;
            }

            // Any existing photo of this type for the inspection blocks creation, so this page
            // adds at most one photo per type.
            if (fotoManualViewListInfo.Count > 0)
            {
                MessageBox.MostrarAlerta(this, MensagemTitulo.Geral_Atencao, string.Empty, MensagemAlerta.FotoJaIncluidaNoSistema);
                return;
            }

            var fotoManualController = WebControllerBase<FotoManualSivwinFormAcessibilidadeController>.Get();

            // The object is created with an empty description; description, type name and type id
            // are filled in on the next lines, before the redirect.
            mensagem = fotoManualController.NewBusinessObject(_controller.InspecaoId, string.Empty);
            if (!mensagem.Sucesso)
            {
                MessageBox.MostrarErro(this, MensagemTitulo.Geral_FalhaAoCriar, string.Empty, string.Format(MensagemErro.Geral_FalhaAoCriar, mensagem.Descricao));
                return;
            }

            fotoManualController.FotoManual.Descricao = fotoTipoDescricao;
            fotoManualController.FotoTipoDescricao = fotoTipoDescricao;
            fotoManualController.FotoManual.FotoTipoId = fotoTipoId;
            fotoManualController.ServicoNumeroString = _controller.ServicoNumero.ToString();

            Response.Redirect("FotoManualSivwinAcessibilidadeForm.aspx");
        }

        protected void fotoLocalizacaoCslaDataSource_SelectObject(object sender, Csla.Web.SelectObjectArgs e)
        {
            ProjetoImagemViewListInfo dados;
            var mensagem = _controller.ObterPorProjeto(out dados);
            if (!mensagem.Sucesso)
            {
                MessageBox.Mostrar(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, mensagem);
                return;
            }

            // A null or empty result shows an informational message and leaves BusinessObject
            // unset, so the repeater has no items.
            if (dados != null && dados.Count > 0)
            {
                e.BusinessObject = dados.OrderBy(a => a.Titulo);
            }
            else
            {
                MessageBox.MostrarInformacao(this, MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, MensagemInformacao.Geral_LaudoSemFotosManuais);
            }
        }

        protected void fotoLocalizacaoRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            var incluidaHtmlGeneric = e.Item.FindControl("incluida") as HtmlGenericControl;
            var obrigatorioHtmlGeneric = e.Item.FindControl("obrigatorio") as HtmlGenericControl;
            var obrigatorioHidden = e.Item.FindControl("obrigatorioHidden") as HiddenField;
            var idHiddenField = e.Item.FindControl("idHiddenField") as HiddenField;

            // The comparison is done in upper case, so "True" and "true" both show the required
            // marker.
            if (obrigatorioHidden.Value.ToUpper() == "TRUE")
            {
                obrigatorioHtmlGeneric.Visible = true;
            }
            
            // A hidden id that does not convert to an int throws here, and the catch leaves the
            // registered marker hidden.
            try
            {
                if (_controller.LocalizacaoComFotoCadastradaSisLit.Contains(Convert.ToInt32(idHiddenField.Value)))
                {
                    incluidaHtmlGeneric.Visible = true;
                }
            }
            catch (Exception)
            {
                
            }
        }
    }
}

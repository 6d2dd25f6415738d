/*
 * Lists the photo locations of a SIVPP inspection and creates a manual photo for the clicked one,
 * choosing its location code, sequence number and display name before redirecting to
 * FotoManualSivppForm.aspx. The FotoManualSivppGridController taken in Page_Load supplies the
 * service type, inspection, company and the already-registered locations. Services of type
 * "OUTROS" follow a separate path throughout: their photos get code "FEX" and an "EXTRA -
 * '<name>'" title, and the required marker is not shown for them.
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
using SIVApp.Controller;
using OtimizaCoreSF;
using OtimizaCoreWebController;
using SIVPP.Library.Fotos;
using SIVMP = SIVPP_Mensagens;

namespace SIVApp
{
    public partial class AdicionarFotoManualSivppForm : System.Web.UI.Page
    {
        private FotoManualSivppGridController _controller;

        protected void Page_Load(object sender, EventArgs e)
        {
            #region Verifica se session esta vazia
            //Verifica se session esta vazia
            if (System.Web.HttpContext.Current.Session != null)
            {  //slidingTImeout - Timeout de session

                // A new session that still carries an ASP.NET_SessionId cookie means an earlier
                // session has ended, so the user is sent back to the search page.
                if (Session.IsNewSession)
                {  //cookie é verificado, entao se existir, o valor nao sera nullo
                    System.Web.HttpCookie cookie = System.Web.HttpContext.Current.Request.Cookies["ASP.NET_SessionId"];
                    if (cookie != null && cookie.Value != string.Empty) { Response.Redirect("ConsultarForm.aspx"); } //se entrar aqui deu timeout na aplicação
                }
            }
            else { System.Web.HttpContext.Current.Response.Redirect("ConsultarForm.aspx"); } //deu timeout na aplicação
            #endregion

            _controller = WebControllerBase<FotoManualSivppGridController>.Get();
        }

        protected void fotoLocalizacaoRepeater_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            // The button text is the location name and its CommandArgument is the location code.
            this.CriarFoto(((System.Web.UI.WebControls.Button) e.CommandSource).Text, ((System.Web.UI.WebControls.Button)e.CommandSource).CommandArgument);
        }

        private void CriarFoto(string localizacaoNome, string localizacaoCodigo)
        {
            var sequencia = 1;
            const int maisUmaUnidade = 1;

            // Locations without a code and every OUTROS service use the code "FEX".
            if (String.IsNullOrEmpty(localizacaoCodigo) || (_controller.TipoServico == "OUTROS"))
            {
                localizacaoCodigo = "FEX";
            }

            var fotoGenerica = false;
            // A false return from VerificaLimiteFotoLocalizacao is kept as
            // naoPermiteCadastrarFoto, and fotoGenerica comes back through ref; both decide the
            // name suffix further down.
            var naoPermiteCadastrarFoto = !_controller.VerificaLimiteFotoLocalizacao(localizacaoCodigo, ref fotoGenerica);
            // A refused coded location is moved to "FEX" with " EXTRA" appended to its name; a
            // refused "FEX" keeps its code and name.
            if (naoPermiteCadastrarFoto && !localizacaoCodigo.Equals("FEX"))
            {
                localizacaoCodigo = "FEX";
                localizacaoNome = localizacaoNome + " EXTRA";
            }

            SIVPP.Library.Fotos.FotoViewListInfo fotoViewListInfo;
            _controller.ObterFotoViewListInfo(out fotoViewListInfo);

            if (_controller.TipoServico != "OUTROS")
            {
                // In ascending NumeroFoto order the sequence advances only while photos of the
                // same code fill 1, 2, 3 and so on, so it stops at the first free number: FEX
                // photos 1, 2 and 4 take it 1→2→3, then 4 does not match and it stays 3.
                foreach (var foto in fotoViewListInfo.OrderBy(x => x.NumeroFoto).ToList())
                {
                    if ((foto.LocalizacaoCodigo == localizacaoCodigo) && (foto.NumeroFoto == sequencia))
                    {
                        sequencia += maisUmaUnidade;
                    }
                }

                // Only refused or generic photos carry the number: a refused "Painel" becomes
                // "Painel EXTRA - 3" and then "PAINEL EXTRA - 3".
                if (naoPermiteCadastrarFoto || fotoGenerica)
                {
                    localizacaoNome = string.Format("{0} - {1}", localizacaoNome, sequencia);
                }

                localizacaoNome = localizacaoNome.ToUpper();
            }
            else
            {
                var conjuntoFotoViewListInfo = fotoViewListInfo.OrderBy(x => x.NumeroFoto).ToList();

                // For the location "Extra" the search text keeps the quotes, so only image names
                // containing "'Extra'" are counted.
                var localizacaoImagemNome = localizacaoNome == "Extra" ? "'Extra'" : localizacaoNome; 
                // Here the sequence is one more than the number of matching image names, not the
                // first free number: two images containing "Porta" give 3.
                foreach (var foto in conjuntoFotoViewListInfo)
                {
                    if (foto.ImagemNome.Contains(localizacaoImagemNome))
                    {
                        sequencia += maisUmaUnidade;
                    }
                }
                
                // No match gives "EXTRA - 'Porta'", two matches give "EXTRA - 'Porta' - 3"; this
                // path does not upper-case the name.
                if (sequencia > 1)
                {
                    localizacaoNome = string.Format("EXTRA - '{0}' - {1}", localizacaoNome, sequencia);
                }
                else
                {
                    localizacaoNome = string.Format("EXTRA - '{0}'", localizacaoNome);
                }
            }

            FotoManualSivppFormController fotoManualSivppFormController = WebControllerBase<FotoManualSivppFormController>.Get();
            Mensagem mensagem = fotoManualSivppFormController.NewBusinessObject(_controller.InspecaoId, localizacaoNome, localizacaoCodigo, null, sequencia, _controller.EmpresaId);
            if (!mensagem.Sucesso)
            {
                SIVApp.Core.MessageBox.MostrarErro(this, SIVApp.Mensagens.MensagemTitulo.Geral_FalhaAoCriar, string.Empty, string.Format(SIVApp.Mensagens.MensagemErro.Geral_FalhaAoCriar, mensagem.Descricao));
                return;
            }

            // These values are copied onto the form controller before Response.Redirect, which
            // ends the current request.
            fotoManualSivppFormController.OsSituacao = _controller.OsSituacao;
            fotoManualSivppFormController.InspecaoEmitidaWS = _controller.InspecaoEmitidaWS;
            fotoManualSivppFormController.ServicoNumero = _controller.ServicoNumero.ToString();

            Response.Redirect("FotoManualSivppForm.aspx");         
        }

        protected void fotoLocalizacaoCslaDataSource_SelectObject(object sender, Csla.Web.SelectObjectArgs e)
        {
            FotosLocalizacoesViewListInfo fotoslocalizacoesViewListInfo;
            var mensagem = _controller.ObterFotosLocalizacao(out fotoslocalizacoesViewListInfo);
            if (!mensagem.Sucesso)
            {
                SIVApp.Core.MessageBox.Mostrar(this, SIVApp.Mensagens.MensagemTitulo.Geral_FalhaAoConsultar, string.Empty, mensagem);
                return;
            }

            // On failure the message is shown and BusinessObject stays unset, leaving the repeater
            // empty.
            e.BusinessObject = fotoslocalizacoesViewListInfo.OrderBy(a => a.Descricao);
        }

        protected void fotoLocalizacaoRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            var criarFotoButton = e.Item.FindControl("criarFotoButton") as System.Web.UI.WebControls.Button;
            var incluidaHtmlGeneric = e.Item.FindControl("incluida") as HtmlGenericControl;
            var obrigatorioHtmlGeneric = e.Item.FindControl("obrigatorio") as HtmlGenericControl;
            var obrigatorioHidden = e.Item.FindControl("obrigatorioHidden") as HiddenField;
            // The required marker needs the hidden value "true", in any case, and a service type
            // other than OUTROS.
            if ((obrigatorioHidden.Value.ToUpper() == "TRUE") && (_controller.TipoServico != "OUTROS"))
            {
                obrigatorioHtmlGeneric.Visible = true;
            }
            if (_controller.TipoServico != "OUTROS")
            {
                // Regular services match registered locations by the upper-cased code; OUTROS
                // matches by the button text unchanged, since its photos all carry the code "FEX".
                if (_controller.LocalizacaoComFotoCadastrada.Contains(criarFotoButton.CommandArgument.ToUpper()))
                {
                    incluidaHtmlGeneric.Visible = true;
                }
            }
            else
            {
                if (_controller.LocalizacaoComFotoCadastrada.Contains(criarFotoButton.Text))
                {
                    incluidaHtmlGeneric.Visible = true;
                }
            }
        }
    }
}

/*
 * Offers a fixed set of SIVWIN photo descriptions as buttons, marks those that already have a
 * photo, and creates a photo for the clicked one before redirecting to FotoManualSivwinForm.aspx.
 * Page_Load checks for an expired session, takes the FotoManualSivwinGridController, loads the
 * registered photos and then sets the markers, on every request including the postback that
 * carries a click. Each click handler passes its fixed description to CriarFoto, which builds the
 * business object through FotoManualSivwinFormController and sets an extra flag for three of the
 * descriptions.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SIVApp.Controller;
using OtimizaCoreWebController;
using Otimiza;

namespace SIVApp
{
    public partial class AdicionarFotoManualSivwinForm : System.Web.UI.Page
    {
        private FotoManualSivwinGridController _controller;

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

            _controller = WebControllerBase<FotoManualSivwinGridController>.Get();
            // Called before VerificaFotoExistente, which reads LocalizacaoComFotoCadastrada from
            // this same controller.
            _controller.ObterFotosCadastradaSivWin();
            VerificaFotoExistente();
            
        }

        protected void adicionarEixoDianteiroButton_Click(object sender, EventArgs e)
        {
            // The strings the handlers pass are the same ones VerificaFotoExistente compares
            // against, character for character, including accents and the "RI - " prefix.
            this.CriarFoto("PNEU / EIXO DIANTEIRO");
        }

        protected void adicionarEixoTraseiroButton_Click(object sender, EventArgs e)
        {
            this.CriarFoto("PNEU / EIXO TRASEIRO");
        }

        protected void adicionarCilindroGnvButton_Click(object sender, EventArgs e)
        {
            this.CriarFoto("CILINDRO GNV");
        }

        protected void adicionarFaixasRefletivasButton_Click(object sender, EventArgs e)
        {
            this.CriarFoto("FAIXAS REFLETIVAS");
        }

        protected void adicionarDLDButton_Click(object sender, EventArgs e)
        {
            this.CriarFoto("RI - DIANTEIRA LATERAL DIREITA");
        }

        protected void adicionarRIButton_Click(object sender, EventArgs e)
        {
            // This handler sends the rear left description, the one that sets FotoCITraseira in
            // CriarFoto and lights incluidoRI.
            this.CriarFoto("RI - TRASEIRA LATERAL ESQUERDA");
        }

        protected void adicionarChassiButton_Click(object sender, EventArgs e)
        {
            this.CriarFoto("CHASSI");
        }

        protected void adicionarParachoqueButton_Click(object sender, EventArgs e)
        {
            this.CriarFoto("PARACHOQUE");
        }

        protected void adicionarItensSegurancaButton_Click(object sender, EventArgs e)
        {
            this.CriarFoto("ITENS DE SEGURANCA");
        }

        protected void adicionarChapaIdentificacaoButton_Click(object sender, EventArgs e)
        {
            this.CriarFoto("CHAPA DE IDENTIFICAÇÃO");
        }

        protected void adicionarPlacaIdentificacaoButton_Click(object sender, EventArgs e)
        {
            this.CriarFoto("PLACA DE IDENTIFICAÇÃO");
        }

        protected void adicionarOutraButton_Click(object sender, EventArgs e)
        {
            this.CriarFoto("OUTRA");
        }

        private void CriarFoto(string fotoDescricao)
        {
            FotoManualSivwinFormController fotoManualController = WebControllerBase<FotoManualSivwinFormController>.Get();

            // A failed creation shows the error and keeps the user on this page without
            // redirecting.
            OtimizaCoreSF.Mensagem mensagem = fotoManualController.NewBusinessObject(_controller.InspecaoId, fotoDescricao);
            if (!mensagem.Sucesso)
            {
                SIVApp.Core.MessageBox.MostrarErro(this, SIVApp.Mensagens.MensagemTitulo.Geral_FalhaAoCriar, string.Empty,
                        string.Format(SIVApp.Mensagens.MensagemErro.Geral_FalhaAoCriar, mensagem.Descricao));
                return;
            }

            fotoManualController.ServicoNumeroString = _controller.ServicoNumero.ToString();

            // Each check uses Equals, which is exact and case-sensitive; the descriptions differ,
            // so at most one flag is set per photo, and ApplyEdit follows the flag it sets.
            if (fotoDescricao.Equals("RI - TRASEIRA LATERAL ESQUERDA"))
            {
                fotoManualController.FotoManual.FotoCITraseira = true;
                fotoManualController.FotoManual.ApplyEdit();
            }

            if (fotoDescricao.Equals("RI - DIANTEIRA LATERAL DIREITA"))
            {
                fotoManualController.FotoManual.FotoCIDianteira = true;
                fotoManualController.FotoManual.ApplyEdit();
            }

            if (fotoDescricao.Equals("CHASSI"))
            {
                fotoManualController.FotoManual.FotoChassi = true;
                fotoManualController.FotoManual.ApplyEdit();
            }

            Response.Redirect("FotoManualSivwinForm.aspx");
        }

        private void VerificaFotoExistente()
        {
            // Entries are compared exactly and case-sensitively; null entries and entries without
            // a matching label are skipped, and each continue moves on to the next entry. Markers
            // are only switched on here, never hidden.
            foreach (string linha in _controller.LocalizacaoComFotoCadastrada)
            {
                if (linha != null)
                {
                    switch (linha)
                    {
                        case "PNEU / EIXO DIANTEIRO":
                            this.incluidaDianteiro.Visible = true;
                            continue;
                        case "PNEU / EIXO TRASEIRO":
                            this.incluidoTraseiro.Visible = true;
                            continue;
                        case "CILINDRO GNV":
                            this.incluidoGNV.Visible = true;
                            continue;
                        case "FAIXAS REFLETIVAS":
                            this.incluidoRefletivas.Visible = true;
                            continue;
                        case "RI - DIANTEIRA LATERAL DIREITA":
                        // The front right marker also accepts the spelling without the "RI - "
                        // prefix.
                        case "DIANTEIRA LATERAL DIREITA":
                            this.incluidoDLD.Visible = true;
                            continue;
                        case "RI - TRASEIRA LATERAL ESQUERDA":
                            this.incluidoRI.Visible = true;
                            continue;
                        case "CHASSI":
                        // The chassis marker also accepts the mixed-case spelling "Chassi".
                        case "Chassi":
                            this.incluidoChassi.Visible = true;
                            continue;
                        case "PARACHOQUE":
                            this.incluidoParachoque.Visible = true;
                            continue;
                        case "ITENS DE SEGURANCA":
                            this.incluidoSeguranca.Visible = true;
                            continue;
                        case "CHAPA DE IDENTIFICAÇÃO":
                            this.incluidoChapaIdentificacao.Visible = true;
                            continue;
                        case "PLACA DE IDENTIFICAÇÃO":
                            this.incluidoPlacaIdentificacao.Visible = true;
                            continue;
                        case "OUTRA":
                            this.incluidoOutros.Visible = true;
                            continue;
                    }
                }
            }
        }
        
    }
}

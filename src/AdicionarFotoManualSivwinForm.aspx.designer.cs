namespace SIVApp
{
    public partial class AdicionarFotoManualSivwinForm
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm formView;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl incluidoRI;
        protected global::System.Web.UI.HtmlControls.HtmlButton adicionarRiButton;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl incluidoDLD;
        protected global::System.Web.UI.HtmlControls.HtmlButton adicionarDLDButton;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl incluidaDianteiro;
        protected global::System.Web.UI.HtmlControls.HtmlButton adicionarEixoDianteiroButton;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl incluidoTraseiro;
        protected global::System.Web.UI.HtmlControls.HtmlButton adicionarEixoTraseiro;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl incluidoGNV;
        protected global::System.Web.UI.HtmlControls.HtmlButton adicionarCilindroGnvButton;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl incluidoRefletivas;
        protected global::System.Web.UI.HtmlControls.HtmlButton adicionarFaixasRefletivasButton;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl incluidoChassi;
        protected global::System.Web.UI.HtmlControls.HtmlButton adicionarChassiButton;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl incluidoParachoque;
        protected global::System.Web.UI.HtmlControls.HtmlButton adicionarParachoqueButton;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl incluidoSeguranca;
        protected global::System.Web.UI.HtmlControls.HtmlButton adicionarItensSegurancaButton;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl incluidoChapaIdentificacao;
        protected global::System.Web.UI.HtmlControls.HtmlButton adicionarChapaIdentificacaoButton;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl incluidoPlacaIdentificacao;
        protected global::System.Web.UI.HtmlControls.HtmlButton adicionarPlacaIdentificacaoButton;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl incluidoOutros;
        protected global::System.Web.UI.HtmlControls.HtmlButton adicionarOutraButton;
    }
}

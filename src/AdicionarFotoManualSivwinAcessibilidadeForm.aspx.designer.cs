namespace SIVApp
{
    public partial class AdicionarFotoManualSivwinAcessibilidadeForm
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm formView;

        protected global::System.Web.UI.WebControls.Repeater fotoLocalizacaoRepeater;

        protected global::Csla.Web.CslaDataSource fotoLocalizacaoCslaDataSource;
    }
}

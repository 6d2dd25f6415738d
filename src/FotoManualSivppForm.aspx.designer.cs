namespace SIVApp
{
    public partial class FotoManualSivppForm
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::AjaxControlToolkit.ToolkitScriptManager toolkitScriptManager;

        protected global::System.Web.UI.WebControls.FormView formView;

        protected global::System.Web.UI.HtmlControls.HtmlButton salvarButton;

        protected global::System.Web.UI.HtmlControls.HtmlButton salvarHiddenButton;

        protected global::System.Web.UI.HtmlControls.HtmlButton atualizarFotoHiddenButton;

        protected global::Csla.Web.CslaDataSource formCslaDataSource;
    }
}

namespace SIVApp
{
    public partial class VisualizarFotoManualSivwinForm
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::AjaxControlToolkit.ToolkitScriptManager toolkitScriptManager;
        protected global::System.Web.UI.WebControls.FormView formView;
        protected global::Csla.Web.CslaDataSource formCslaDataSource;
    }
}

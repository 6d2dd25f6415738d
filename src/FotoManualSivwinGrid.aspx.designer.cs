namespace SIVApp
{
    public partial class FotoManualSivwinGrid
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::AjaxControlToolkit.ToolkitScriptManager toolkitScriptManager;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl header;

        protected global::System.Web.UI.HtmlControls.HtmlButton adicionarButton;

        protected global::System.Web.UI.UpdatePanel gridUpdatePanel;

        protected global::System.Web.UI.HtmlControls.HtmlButton pesquisarButton;

        protected global::DevExpress.Web.ASPxGridView.ASPxGridView gridView;

        protected global::DevExpress.Web.ASPxGlobalEvents.ASPxGlobalEvents gridASPxGlobalEvents;

        protected global::System.Web.UI.UpdatePanel UpdatePanelFooter;

        protected global::System.Web.UI.HtmlControls.HtmlButton visualizarButton;

        protected global::System.Web.UI.HtmlControls.HtmlButton editarButton;

        protected global::System.Web.UI.HtmlControls.HtmlButton excluirButton;

        protected global::System.Web.UI.HtmlControls.HtmlButton riButton;

        protected global::System.Web.UI.HtmlControls.HtmlButton riDianteiraButton;

        protected global::System.Web.UI.HtmlControls.HtmlButton chassiButton;

        protected global::Csla.Web.CslaDataSource gridCslaDataSource;
    }
}

namespace SIVApp
{
    public partial class ConsultarForm
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm formView;
        protected global::AjaxControlToolkit.ToolkitScriptManager toolkitScriptManager;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl header;
        protected global::System.Web.UI.HtmlControls.HtmlInputText ordemServicoPlacaText;
        protected global::System.Web.UI.HtmlControls.HtmlButton pesquisarButton;
        protected global::System.Web.UI.UpdatePanel gridUpdatePanel;
        protected global::DevExpress.Web.ASPxGridView.ASPxGridView gridView;
        protected global::DevExpress.Web.ASPxGlobalEvents.ASPxGlobalEvents gridASPxGlobalEvents;
        protected global::System.Web.UI.UpdatePanel UpdatePanelFooter;
        protected global::System.Web.UI.HtmlControls.HtmlButton visualizarButton;
        protected global::Csla.Web.CslaDataSource gridCslaDataSource;
    }
}

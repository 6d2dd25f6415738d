namespace SIVApp
{
    public partial class _Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::AjaxControlToolkit.ToolkitScriptManager toolkitScriptManager;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl header;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor tituloDefault;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor voltarButton;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl versaoSpan;
        protected global::System.Web.UI.UpdatePanel updatePanelModalConfirmation;
        protected global::System.Web.UI.HtmlControls.HtmlButton naoButton;
        protected global::System.Web.UI.HtmlControls.HtmlButton simButton;
        protected global::System.Web.UI.UpdatePanel updatePanelModalCarregando;
        protected global::System.Web.UI.HtmlControls.HtmlButton startHiddenButton;
    }
}

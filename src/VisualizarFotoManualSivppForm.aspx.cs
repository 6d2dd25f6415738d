/*
 * Shows a manual order photo read-only. On load it fetches the same form controller the editing
 * page uses and binds that controller's current Foto, with no update handler to write values back.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Otimiza;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Web;
using DevExpress.Web.ASPxUploadControl;
using SIVApp.Core;
using SIVApp.Mensagens;
using SIVApp.Controller;
using SIV.Library.Tabelas;
using SIV.Library.Fotos.Laudo;
using OtimizaCoreWebController;

namespace SIVApp
{
    public partial class VisualizarFotoManualSivppForm : Page
    {
        private SIVApp.Controller.FotoManualSivppFormController _controller;

        #region Eventos
        protected void Page_Load(object sender, EventArgs e)
        {
            // Same expired-session redirect to ConsultarForm.aspx as the editing pages.
            if (HttpContext.Current.Session != null)
            {
                if (Session.IsNewSession)
                {
                    HttpCookie cookie = HttpContext.Current.Request.Cookies["ASP.NET_SessionId"];
                    if (cookie != null && cookie.Value != string.Empty)
                    {
                        Response.Redirect("ConsultarForm.aspx");
                    }
                }
            }
            else
            {
                HttpContext.Current.Response.Redirect("ConsultarForm.aspx");
            }

            _controller = FotoManualSivppFormController.Get();
        }

        protected void formCslaDataSource_SelectObject(object sender, Csla.Web.SelectObjectArgs e)
        {
            // Shows whatever Foto the controller holds at bind time; nothing on this page changes
            // it.
            e.BusinessObject = _controller.Foto;
        }
        #endregion
    }
}

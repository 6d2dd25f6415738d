using System;
using Csla.Data;
using Otimiza;
using SIVApp.Controller;
using SIVApp.Mensagens;
using SIVApp.Core;
using System.Web.UI;
using OtimizaCoreWebController;
using System.Web;

namespace SIVApp
{
    public partial class VisualizarFotoManualSivwinForm : System.Web.UI.Page
    {
        /// <summary>
        /// Fetched on every request in Page_Load; read-only view of the controller's current photo.
        /// </summary>
        FotoManualSivwinFormController _controller;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Ha casos que o Session entra nulo, devido alguma falha de conexão dos webpart as paginas asp.net
            if (HttpContext.Current.Session != null)
            {
                // Impede que direcionar alguém não logado para página de logon
                if (Session.IsNewSession)
                {
                    var cookie = HttpContext.Current.Request.Cookies.Get("ASP.NET_SessionId");
                    if (cookie != null && cookie.Value != string.Empty)
                        Response.Redirect("ConsultarForm.aspx");
                }
            }
            else
                HttpContext.Current.Response.Redirect("ConsultarForm.aspx");

            _controller = WebControllerBase<FotoManualSivwinFormController>.Get();
        }

        protected void formCslaDataSource_SelectObject(object sender, Csla.Web.SelectObjectArgs e)
        {
            // Shows whatever photo the controller currently holds; the grid loads it before
            // opening this page.
            e.BusinessObject = _controller.FotoManual;
        }
    }
}

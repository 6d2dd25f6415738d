/*
 * Hosts the main page. It shows the assembly's file version and sends the request back to
 * Default.aspx when the session is missing, or is new while a session cookie is still present. It
 * forwards the confirmation dialog's Sim and Nao buttons and a hidden start button to the shared
 * main controller.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using OtimizaCoreSF;
using SIVApp.Core;
using SIVApp.Controller;
using System.Web;
namespace SIVApp
{
    public partial class _Default : PageBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // Reads the file version of the assembly running this code and shows it after the
            // "Versão: " prefix.
            versaoSpan.InnerText = "Versão: " + FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion;

            // Ha casos que o Session entra nulo, devido alguma falha de conexão dos webpart as paginas asp.net
            if (HttpContext.Current.Session != null)
            {
                // Impede que direcionar alguém não logado para página de logon
                if (Session.IsNewSession)
                {
                    var cookie = HttpContext.Current.Request.Cookies.Get("ASP.NET_SessionId");
                    if (cookie != null && cookie.Value != string.Empty)
                        Response.Redirect("Default.aspx");
                }
            }
            else
                HttpContext.Current.Response.Redirect("Default.aspx");
        }

        protected void simButton_Click(object sender, EventArgs e)
        {
            // Passes this page as sender; the photo grid's delete handler casts that sender to
            // Page and writes its messages and scripts onto it.
            _mainController.MensagemConfirmacaoOnAfterClose(this, new MainController.ConfirmacaoEventArgs(MainController.DialogResultEnum.Sim));
        }

        protected void naoButton_Click(object sender, EventArgs e)
        {
            _mainController.MensagemConfirmacaoOnAfterClose(this, new MainController.ConfirmacaoEventArgs(MainController.DialogResultEnum.Nao));
        }

        protected void startHiddenButton_Click(object sender, EventArgs e)
        {
            // Tells the main controller that the loading dialog has opened.
            _mainController.MensagemCarregandoOnAfterOpen(this, new EventArgs());
        }
    }
}

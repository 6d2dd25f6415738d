using System;
using Csla;

namespace SIVApp
{
    /// <summary>
    /// Implementações WebForms Application.
    /// </summary>
    public class Global : System.Web.HttpApplication
    {
        /// <summary>
        /// Ao iniciar aplicação.
        /// </summary>
        /// <param name="sender">Sender do controle.</param>
        /// <param name="e">E do controle.</param>
        void Application_Start(object sender, EventArgs e)
        {
            // Define datetime como padrão do SmartDate dos controles.
            SmartDate.SetDefaultFormatString("dd/MM/yyyy HH:mm:ss");
        }

        /// <summary>
        /// Ao finalizar aplicação.
        /// </summary>
        /// <param name="sender">Sender do controle.</param>
        /// <param name="e">E do controle.</param>
        void Application_End(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Ao ocorrer erro.
        /// </summary>
        /// <param name="sender">Sender do controle.</param>
        /// <param name="e">E do controle.</param>
        void Application_Error(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Ao iniciar sessão do usuário.
        /// </summary>
        /// <param name="sender">Sender do controle.</param>
        /// <param name="e">E do controle.</param>
        void Session_Start(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Ao finalizar sessão do usuário.
        /// </summary>
        /// <param name="sender">Sender do controle.</param>
        /// <param name="e">E do controle.</param>
        void Session_End(object sender, EventArgs e)
        {
        }
    }
}

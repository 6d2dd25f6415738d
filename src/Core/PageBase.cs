using System;
using SIVApp.Controller;
using OtimizaCoreWebController;

namespace SIVApp.Core
{
    /// <summary>
    /// Base das classes para páginas Javascript SIVWeb.
    /// </summary>
    public class PageBase : System.Web.UI.Page
    {
        #region ".:Controles:."

        /// <summary>
        /// Controller da página javascript.
        /// </summary>
        protected MainController _mainController;

        #endregion

        #region ".:Overrides:."

        /// <summary>
        /// OnLoad.
        /// </summary>
        /// <param name="e">E Parametros.</param>
        protected override void OnLoad(EventArgs e)
        {
            // The main controller is assigned before base.OnLoad raises the page's Load event, so
            // Page_Load and the confirmation subscriptions in derived pages always find it set.
            this._mainController = WebControllerBase<MainController>.Get();

            base.OnLoad(e);
        }

        #endregion
    }
}

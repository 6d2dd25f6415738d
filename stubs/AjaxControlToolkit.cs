// Stand-in for the AjaxControlToolkit script manager, which no registry serves: a plain ScriptManager.
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class ToolkitScriptManager : ScriptManager
    {
    }
}

// Stand-in for the DevExpress web controls (ASPxGridView, ASPxGlobalEvents, ASPxUploadControl), which no
// registry serves: only the members that SIVApp calls, written from its callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web.ASPxGridView
{
    /// <summary>
    /// Grade ligada a uma fonte de dados. A linha clicada fica num campo postado, e assim sobrevive
    /// aos postbacks.
    /// </summary>
    public class ASPxGridView : WebControl
    {
        private List<object> _linhas;

        public string DataSourceID { get; set; }

        public string KeyFieldName { get; set; }

        /// <summary>
        /// Campos exibidos, separados por vírgula; "Campo=Título" dá o título da coluna.
        /// </summary>
        public string Columns { get; set; }

        private List<object> Linhas
        {
            get
            {
                if (_linhas == null) DataBind();
                return _linhas;
            }
        }

        public int VisibleRowCount
        {
            get { return Linhas.Count; }
        }

        public int FocusedRowIndex
        {
            get
            {
                // Um índice além das linhas atuais não é linha focada.
                int indice;
                return int.TryParse(Page.Request.Form[UniqueID], out indice) && indice < Linhas.Count ? indice : -1;
            }
        }

        public object GetRowValues(int visibleIndex, string fieldName)
        {
            if (visibleIndex < 0 || visibleIndex >= Linhas.Count) return null;
            return DataBinder.Eval(Linhas[visibleIndex], fieldName);
        }

        public override void DataBind()
        {
            var fonte = (IDataSource)NamingContainer.FindControl(DataSourceID);
            _linhas = new List<object>();
            fonte.GetView(string.Empty).Select(DataSourceSelectArguments.Empty, dados =>
            {
                if (dados != null) _linhas = dados.Cast<object>().ToList();
            });
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (_linhas == null) DataBind();
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            string[][] colunas = (Columns ?? string.Empty).Split(',').Select(c => c.Trim().Split('=')).ToArray();
            string foco = ClientID + "_foco";
            writer.Write("<input type=\"hidden\" id=\"{0}\" name=\"{1}\" value=\"{2}\" />", foco, UniqueID, FocusedRowIndex);
            writer.Write("<table class=\"grid\"><tr>");
            foreach (string[] coluna in colunas) writer.Write("<th>{0}</th>", HttpUtility.HtmlEncode(coluna[coluna.Length - 1]));
            writer.Write("</tr>");
            for (int i = 0; i < _linhas.Count; i++)
            {
                writer.Write("<tr{0} onclick=\"var t=this.parentNode.rows;for(var k=0;k<t.length;k++)t[k].className='';this.className='focado';document.getElementById('{1}').value={2};\">",
                    i == FocusedRowIndex ? " class=\"focado\"" : string.Empty, foco, i);
                foreach (string[] coluna in colunas)
                    writer.Write("<td>{0}</td>", HttpUtility.HtmlEncode(Convert.ToString(DataBinder.Eval(_linhas[i], coluna[0]))));
                writer.Write("</tr>");
            }
            writer.Write("</table>");
        }
    }
}

namespace DevExpress.Web.ASPxGlobalEvents
{
    /// <summary>
    /// Ganchos de eventos do cliente; sem papel no servidor.
    /// </summary>
    public class ASPxGlobalEvents : Control
    {
    }
}

namespace DevExpress.Web.ASPxUploadControl
{
    public class UploadedFile
    {
        public string FileName { get; set; }

        public byte[] FileBytes { get; set; }
    }

    public class FileUploadCompleteEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Campo de arquivo: quando o postback traz um arquivo para ele, dispara FileUploadComplete antes
    /// dos eventos de clique.
    /// </summary>
    public class ASPxUploadControl : WebControl
    {
        public ASPxUploadControl() : base(HtmlTextWriterTag.Input)
        {
            UploadedFiles = new UploadedFile[0];
        }

        public UploadedFile[] UploadedFiles { get; private set; }

        public event EventHandler<FileUploadCompleteEventArgs> FileUploadComplete;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            HttpPostedFile arquivo = Page.Request.Files[UniqueID];
            if (arquivo == null || arquivo.ContentLength == 0) return;

            // O Mono entrega o fluxo do arquivo já lido até o fim.
            arquivo.InputStream.Position = 0;
            byte[] bytes = new BinaryReader(arquivo.InputStream).ReadBytes(arquivo.ContentLength);
            UploadedFiles = new[] { new UploadedFile { FileName = arquivo.FileName, FileBytes = bytes } };
            if (FileUploadComplete != null) FileUploadComplete(this, new FileUploadCompleteEventArgs());
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.Form.Enctype = "multipart/form-data";
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "file");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            base.AddAttributesToRender(writer);
        }
    }
}

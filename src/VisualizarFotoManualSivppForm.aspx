<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="VisualizarFotoManualSivppForm.aspx.cs" Inherits="SIVApp.VisualizarFotoManualSivppForm" %>
<!DOCTYPE html>
<html>
<head id="head1" runat="server">
    <title>Foto SIVPP</title>
    <link rel="stylesheet" href="Estilo.css" />
</head>
<body>
    <form id="form1" runat="server" class="pagina">
        <ajaxToolkit:ToolkitScriptManager ID="toolkitScriptManager" runat="server" />
        <asp:FormView ID="formView" runat="server" DataSourceID="formCslaDataSource">
            <ItemTemplate>
                <p>Nome: <%# Eval("ImagemNome") %></p>
                <p>Localização: <%# Eval("LocalizacaoCodigo") %>, número <%# Eval("NumeroFoto") %>. Enviada: <%# Eval("Enviada") %></p>
                <p>Inclusão: <%# Eval("DataInclusao") %></p>
                <img alt="" src='<%# Eval("Imagem") == null ? "" : "data:image/" + Eval("Extensao") + ";base64," + Convert.ToBase64String((byte[])Eval("Imagem")) %>' />
            </ItemTemplate>
        </asp:FormView>
        <csla:CslaDataSource ID="formCslaDataSource" runat="server" OnSelectObject="formCslaDataSource_SelectObject" />
    </form>
</body>
</html>

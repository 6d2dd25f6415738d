<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="VisualizarFotoManualSivwinForm.aspx.cs" Inherits="SIVApp.VisualizarFotoManualSivwinForm" %>
<!DOCTYPE html>
<html>
<head id="head1" runat="server">
    <title>Foto manual SIVWIN</title>
    <link rel="stylesheet" href="Estilo.css" />
</head>
<body>
    <form id="form1" runat="server" class="pagina">
        <ajaxToolkit:ToolkitScriptManager ID="toolkitScriptManager" runat="server" />
        <asp:FormView ID="formView" runat="server" DataSourceID="formCslaDataSource">
            <ItemTemplate>
                <p>Descrição: <%# Eval("Descricao") %></p>
                <p>RI traseira: <%# Eval("FotoCITraseira") %>, RI dianteira: <%# Eval("FotoCIDianteira") %>, chassi: <%# Eval("FotoChassi") %></p>
                <p>Inclusão: <%# Eval("DataInclusao") %>. Imagem: <%# Eval("ImagemNome") %></p>
                <img alt="" src='<%# Eval("Imagem") == null ? "" : "data:image/" + Eval("Extensao") + ";base64," + Convert.ToBase64String((byte[])Eval("Imagem")) %>' />
            </ItemTemplate>
        </asp:FormView>
        <csla:CslaDataSource ID="formCslaDataSource" runat="server" OnSelectObject="formCslaDataSource_SelectObject" />
    </form>
</body>
</html>

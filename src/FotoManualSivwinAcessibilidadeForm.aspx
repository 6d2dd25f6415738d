<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FotoManualSivwinAcessibilidadeForm.aspx.cs" Inherits="SIVApp.FotoManualSivwinAcessibilidadeForm" %>
<!DOCTYPE html>
<html>
<head id="head1" runat="server">
    <title>Foto de acessibilidade SIVWIN</title>
    <link rel="stylesheet" href="Estilo.css" />
</head>
<body>
    <form id="form1" runat="server" class="pagina">
        <ajaxToolkit:ToolkitScriptManager ID="toolkitScriptManager" runat="server" />
        <h3><asp:Label ID="tituloFotoLabel" runat="server" /></h3>
        <asp:FormView ID="formView" runat="server" DataSourceID="formCslaDataSource" DefaultMode="Edit" OnDataBound="formView_DataBound">
            <EditItemTemplate>
                <p>Descrição: <asp:TextBox ID="descricaoTextBox" runat="server" Text='<%# Bind("Descricao") %>' />
                    <asp:RequiredFieldValidator ID="descricaoValidator" runat="server" ControlToValidate="descricaoTextBox" ValidationGroup="formView" ErrorMessage="Informe a descrição." /></p>
                <p>Imagem: <%# Eval("ImagemNome") %>
                    <dx:ASPxUploadControl ID="fotoManualASPxUploadControl" runat="server" OnFileUploadComplete="fotoManualASPxUploadControl_FileUploadComplete"
                        onchange="document.getElementById('salvarHiddenButton').click();" /></p>
                <img alt="" src='<%# Eval("Imagem") == null ? "" : "data:image/" + Eval("Extensao") + ";base64," + Convert.ToBase64String((byte[])Eval("Imagem")) %>' />
            </EditItemTemplate>
        </asp:FormView>
        <button id="salvarButton" runat="server" type="button" validationgroup="formView" onserverclick="salvarButton_Click">Salvar</button>
        <button id="salvarHiddenButton" runat="server" type="button" validationgroup="formView" style="display: none" onserverclick="salvarHiddenButton_Click"></button>
        <csla:CslaDataSource ID="formCslaDataSource" runat="server" OnSelectObject="formCslaDataSource_SelectObject" OnUpdateObject="formCslaDataSource_UpdateObject" />
    </form>
</body>
</html>

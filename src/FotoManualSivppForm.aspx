<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FotoManualSivppForm.aspx.cs" Inherits="SIVApp.FotoManualSivppForm" %>
<!DOCTYPE html>
<html>
<head id="head1" runat="server">
    <title>Foto SIVPP</title>
    <link rel="stylesheet" href="Estilo.css" />
</head>
<body>
    <form id="form1" runat="server" class="pagina">
        <ajaxToolkit:ToolkitScriptManager ID="toolkitScriptManager" runat="server" />
        <asp:FormView ID="formView" runat="server" DataSourceID="formCslaDataSource" DefaultMode="Edit" OnDataBound="formView_DataBound">
            <EditItemTemplate>
                <p>Nome: <asp:TextBox ID="imagemNomeTextBox" runat="server" Text='<%# Bind("ImagemNome") %>' />
                    <asp:RequiredFieldValidator ID="imagemNomeValidator" runat="server" ControlToValidate="imagemNomeTextBox" ValidationGroup="formView" ErrorMessage="Informe o nome." /></p>
                <p>Localização: <%# Eval("LocalizacaoCodigo") %>, número <%# Eval("NumeroFoto") %>. Enviada: <%# Eval("Enviada") %></p>
                <p>Imagem:
                    <dx:ASPxUploadControl ID="fotoManualASPxUploadControl" runat="server" OnFileUploadComplete="fotoManualASPxUploadControl_FileUploadComplete"
                        onchange="document.getElementById('salvarHiddenButton').click();" /></p>
                <img alt="" src='<%# Eval("Imagem") == null ? "" : "data:image/" + Eval("Extensao") + ";base64," + Convert.ToBase64String((byte[])Eval("Imagem")) %>' />
            </EditItemTemplate>
        </asp:FormView>
        <button id="salvarButton" runat="server" type="button" validationgroup="formView" onserverclick="salvarButton_Click">Salvar</button>
        <button id="salvarHiddenButton" runat="server" type="button" validationgroup="formView" style="display: none" onserverclick="salvarHiddenButton_Click"></button>
        <button id="atualizarFotoHiddenButton" runat="server" type="button" style="display: none" onserverclick="atualizarFotoHiddenButton_Click"></button>
        <csla:CslaDataSource ID="formCslaDataSource" runat="server" OnSelectObject="formCslaDataSource_SelectObject" OnUpdateObject="formCslaDataSource_UpdateObject" />
    </form>
</body>
</html>

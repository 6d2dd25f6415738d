<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FotoManualSivppGrid.aspx.cs" Inherits="SIVApp.FotoManualSivppGrid" %>
<!DOCTYPE html>
<html>
<head id="head1" runat="server">
    <title>Fotos SIVPP</title>
    <link rel="stylesheet" href="Estilo.css" />
</head>
<body>
    <form id="form1" runat="server" class="pagina">
        <ajaxToolkit:ToolkitScriptManager ID="toolkitScriptManager" runat="server" />
        <div id="header" runat="server">
            <button id="adicionarButton" runat="server" type="button" onserverclick="adicionarButton_Click">Adicionar</button>
        </div>
        <asp:UpdatePanel ID="gridUpdatePanel" runat="server">
            <ContentTemplate>
                <button id="pesquisarButton" runat="server" type="button" style="display: none" onserverclick="pesquisarButton_Click"></button>
                <dx:ASPxGridView ID="gridView" runat="server" DataSourceID="gridCslaDataSource" KeyFieldName="Id"
                    Columns="ImagemNome=Foto,LocalizacaoCodigo=Localização,NumeroFoto=Número,Enviada,DataInclusao=Inclusão" />
                <dx:ASPxGlobalEvents ID="gridASPxGlobalEvents" runat="server" />
            </ContentTemplate>
        </asp:UpdatePanel>
        <asp:UpdatePanel ID="UpdatePanelFooter" runat="server">
            <ContentTemplate>
                <button id="visualizarButton" runat="server" type="button" onserverclick="visualizarButton_Click">Visualizar</button>
                <button id="editarButton" runat="server" type="button" onserverclick="editarButton_Click">Editar</button>
                <button id="excluirButton" runat="server" type="button" onserverclick="excluirButton_Click">Excluir</button>
            </ContentTemplate>
        </asp:UpdatePanel>
        <csla:CslaDataSource ID="gridCslaDataSource" runat="server" OnSelectObject="gridCslaDataSource_SelectObject" />
    </form>
</body>
</html>

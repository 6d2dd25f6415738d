<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ConsultarForm.aspx.cs" Inherits="SIVApp.ConsultarForm" %>
<!DOCTYPE html>
<html>
<head id="head1" runat="server">
    <title>Consultar inspeção</title>
    <link rel="stylesheet" href="Estilo.css" />
</head>
<body>
    <form id="formView" runat="server" class="pagina">
        <ajaxToolkit:ToolkitScriptManager ID="toolkitScriptManager" runat="server" />
        <div id="header" runat="server">
            <input id="ordemServicoPlacaText" runat="server" type="text" placeholder="OS ou placa" />
            <button id="pesquisarButton" runat="server" type="button" onserverclick="pesquisarButton_Click">Pesquisar</button>
        </div>
        <asp:UpdatePanel ID="gridUpdatePanel" runat="server">
            <ContentTemplate>
                <dx:ASPxGridView ID="gridView" runat="server" DataSourceID="gridCslaDataSource" KeyFieldName="IdInt"
                    Columns="Sistema,ServicoNumero=OS,Placa,TipoServico=Tipo de serviço" />
                <dx:ASPxGlobalEvents ID="gridASPxGlobalEvents" runat="server" />
            </ContentTemplate>
        </asp:UpdatePanel>
        <asp:UpdatePanel ID="UpdatePanelFooter" runat="server">
            <ContentTemplate>
                <button id="visualizarButton" runat="server" type="button" onserverclick="visualizarButton_Click">Visualizar</button>
            </ContentTemplate>
        </asp:UpdatePanel>
        <csla:CslaDataSource ID="gridCslaDataSource" runat="server" OnSelectObject="gridCslaDataSource_SelectObject" />
    </form>
</body>
</html>

<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AdicionarFotoManualSivppForm.aspx.cs" Inherits="SIVApp.AdicionarFotoManualSivppForm" %>
<!DOCTYPE html>
<html>
<head id="head1" runat="server">
    <title>Adicionar foto SIVPP</title>
    <link rel="stylesheet" href="Estilo.css" />
</head>
<body>
    <form id="formView" runat="server" class="pagina">
        <%-- No Mono, ScriptManager.RegisterStartupScript só escreve o script com um ScriptManager na página. --%>
        <asp:ScriptManager ID="scriptManager" runat="server" />
        <asp:Repeater ID="fotoLocalizacaoRepeater" runat="server" DataSourceID="fotoLocalizacaoCslaDataSource"
            OnItemCommand="fotoLocalizacaoRepeater_ItemCommand" OnItemDataBound="fotoLocalizacaoRepeater_ItemDataBound">
            <ItemTemplate>
                <p>
                    <asp:Button ID="criarFotoButton" runat="server" Text='<%# Eval("Descricao") %>' CommandArgument='<%# Eval("Codigo") %>' />
                    <span id="obrigatorio" runat="server" visible="false" class="marcador">obrigatório</span>
                    <span id="incluida" runat="server" visible="false" class="marcador">incluída</span>
                    <asp:HiddenField ID="obrigatorioHidden" runat="server" Value='<%# Eval("Obrigatoria") %>' />
                </p>
            </ItemTemplate>
        </asp:Repeater>
        <csla:CslaDataSource ID="fotoLocalizacaoCslaDataSource" runat="server" OnSelectObject="fotoLocalizacaoCslaDataSource_SelectObject" />
    </form>
</body>
</html>

<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AdicionarFotoManualSivwinForm.aspx.cs" Inherits="SIVApp.AdicionarFotoManualSivwinForm" %>
<!DOCTYPE html>
<html>
<head id="head1" runat="server">
    <title>Adicionar foto manual SIVWIN</title>
    <link rel="stylesheet" href="Estilo.css" />
</head>
<body>
    <form id="formView" runat="server" class="pagina">
        <%-- No Mono, ScriptManager.RegisterStartupScript só escreve o script com um ScriptManager na página. --%>
        <asp:ScriptManager ID="scriptManager" runat="server" />
        <p>
            <button id="adicionarRiButton" runat="server" type="button" onserverclick="adicionarRIButton_Click">RI - TRASEIRA LATERAL ESQUERDA</button>
            <span id="incluidoRI" runat="server" visible="false" class="marcador">incluída</span>
        </p>
        <p>
            <button id="adicionarDLDButton" runat="server" type="button" onserverclick="adicionarDLDButton_Click">RI - DIANTEIRA LATERAL DIREITA</button>
            <span id="incluidoDLD" runat="server" visible="false" class="marcador">incluída</span>
        </p>
        <p>
            <button id="adicionarEixoDianteiroButton" runat="server" type="button" onserverclick="adicionarEixoDianteiroButton_Click">PNEU / EIXO DIANTEIRO</button>
            <span id="incluidaDianteiro" runat="server" visible="false" class="marcador">incluída</span>
        </p>
        <p>
            <button id="adicionarEixoTraseiro" runat="server" type="button" onserverclick="adicionarEixoTraseiroButton_Click">PNEU / EIXO TRASEIRO</button>
            <span id="incluidoTraseiro" runat="server" visible="false" class="marcador">incluída</span>
        </p>
        <p>
            <button id="adicionarCilindroGnvButton" runat="server" type="button" onserverclick="adicionarCilindroGnvButton_Click">CILINDRO GNV</button>
            <span id="incluidoGNV" runat="server" visible="false" class="marcador">incluída</span>
        </p>
        <p>
            <button id="adicionarFaixasRefletivasButton" runat="server" type="button" onserverclick="adicionarFaixasRefletivasButton_Click">FAIXAS REFLETIVAS</button>
            <span id="incluidoRefletivas" runat="server" visible="false" class="marcador">incluída</span>
        </p>
        <p>
            <button id="adicionarChassiButton" runat="server" type="button" onserverclick="adicionarChassiButton_Click">CHASSI</button>
            <span id="incluidoChassi" runat="server" visible="false" class="marcador">incluída</span>
        </p>
        <p>
            <button id="adicionarParachoqueButton" runat="server" type="button" onserverclick="adicionarParachoqueButton_Click">PARACHOQUE</button>
            <span id="incluidoParachoque" runat="server" visible="false" class="marcador">incluída</span>
        </p>
        <p>
            <button id="adicionarItensSegurancaButton" runat="server" type="button" onserverclick="adicionarItensSegurancaButton_Click">ITENS DE SEGURANÇA</button>
            <span id="incluidoSeguranca" runat="server" visible="false" class="marcador">incluída</span>
        </p>
        <p>
            <button id="adicionarChapaIdentificacaoButton" runat="server" type="button" onserverclick="adicionarChapaIdentificacaoButton_Click">CHAPA DE IDENTIFICAÇÃO</button>
            <span id="incluidoChapaIdentificacao" runat="server" visible="false" class="marcador">incluída</span>
        </p>
        <p>
            <button id="adicionarPlacaIdentificacaoButton" runat="server" type="button" onserverclick="adicionarPlacaIdentificacaoButton_Click">PLACA DE IDENTIFICAÇÃO</button>
            <span id="incluidoPlacaIdentificacao" runat="server" visible="false" class="marcador">incluída</span>
        </p>
        <p>
            <button id="adicionarOutraButton" runat="server" type="button" onserverclick="adicionarOutraButton_Click">OUTRA</button>
            <span id="incluidoOutros" runat="server" visible="false" class="marcador">incluída</span>
        </p>
    </form>
</body>
</html>

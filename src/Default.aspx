<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="SIVApp._Default" %>
<!DOCTYPE html>
<html>
<head id="head1" runat="server">
    <title>SIVApp</title>
    <link rel="stylesheet" href="Estilo.css" />
    <script type="text/javascript">
        // Modais abertos pelas páginas (SIVApp.Core.MessageBox) com parent.modal.show({...}).
        var modal = {
            hide: function () {
                var modais = document.querySelectorAll('.modal');
                for (var i = 0; i < modais.length; i++) modais[i].style.display = 'none';
            },
            show: function (opcoes) {
                modal.hide();
                var m = document.querySelector(opcoes.target);
                ['title', 'description', 'message'].forEach(function (campo) {
                    var elemento = m.querySelector('.' + campo);
                    if (elemento) elemento.innerHTML = opcoes[campo] || '';
                });
                var icone = m.querySelector('.icon');
                if (icone) icone.className = 'icon ' + opcoes.icon;
                m.style.display = 'block';
                if (opcoes.callback) opcoes.callback();
            }
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <ajaxToolkit:ToolkitScriptManager ID="toolkitScriptManager" runat="server" />
        <div id="header" runat="server" class="header">
            <a id="tituloDefault" runat="server" href="Default.aspx">SIVApp</a>
            <a id="voltarButton" runat="server" href="ConsultarForm.aspx" target="IFRAME1">Voltar</a>
            <span id="versaoSpan" runat="server"></span>
        </div>
        <iframe id="IFRAME1" name="IFRAME1" src="ConsultarForm.aspx"></iframe>

        <div id="modal-message" class="modal">
            <div class="caixa">
                <span class="icon"></span>
                <h3 class="title"></h3>
                <h4 class="description"></h4>
                <p class="message"></p>
                <button type="button" onclick="modal.hide();">OK</button>
            </div>
        </div>
        <div id="modal-confirmation" class="modal">
            <div class="caixa">
                <span class="icon"></span>
                <h3 class="title"></h3>
                <h4 class="description"></h4>
                <p class="message"></p>
                <asp:UpdatePanel ID="updatePanelModalConfirmation" runat="server">
                    <ContentTemplate>
                        <button id="naoButton" runat="server" type="button" onclick="modal.hide();" onserverclick="naoButton_Click">Não</button>
                        <button id="simButton" runat="server" type="button" onclick="modal.hide();" onserverclick="simButton_Click">Sim</button>
                    </ContentTemplate>
                </asp:UpdatePanel>
            </div>
        </div>
        <div id="modal-loading" class="modal">
            <div class="caixa">
                <h3 class="title"></h3>
                <h4 class="description"></h4>
                <asp:UpdatePanel ID="updatePanelModalCarregando" runat="server">
                    <ContentTemplate>
                        <button id="startHiddenButton" runat="server" type="button" style="display: none" onserverclick="startHiddenButton_Click"></button>
                    </ContentTemplate>
                </asp:UpdatePanel>
            </div>
        </div>
    </form>
</body>
</html>

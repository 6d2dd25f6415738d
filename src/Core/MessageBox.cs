using System.Web;
using System.Web.UI;

using OtimizaCoreSF;

namespace SIVApp.Core
{
    /// <summary>
    /// Utilitária para exibir mensagens genéricas do sistema.
    /// </summary>
    public static class MessageBox
    {
        #region ".:Metodos:."

        /// <summary>
        /// Utilizado para exibir mensagens genéricas do tipo confirmar no sistema.
        /// Exibe ScriptManager na pagina atual.
        /// </summary>
        /// <param name="pagina">Página que será exibida a mensagem.</param>
        /// <param name="titulo">Título da mensagem.</param>
        /// <param name="subtitulo">Subtítulo da mensagem.</param>
        /// <param name="mensagem">Texto da mensagem.</param>
        public static void MostrarConfirmacao(Page pagina, string titulo, string subtitulo, string mensagem)
        {
            // The literal braces of the JavaScript object are passed as format arguments, because
            // string.Format would otherwise read them as placeholders. For example, {0} becomes
            // "{" and {6} becomes the closing "}".
            const string template = @"parent.modal.show( {0} target: '#modal-confirmation', title: '{1}', description: '{2}', message: '{3}', icon:'icon-question-circle', callback: function() {4} window.console.log('Callback'); {5} {6});";

            string value = MontarScript(template, titulo, subtitulo, mensagem);

            // The key "ModalConfirmation" differs from "ModalMessage", so a confirmation and a
            // message can both be registered in the same request.
            ScriptManager.RegisterStartupScript(pagina, pagina.Page.GetType(), "ModalConfirmation", value, true);
        }

        /// <summary>
        /// Utilizado para exibir mensagens genéricas do tipo alerta no sistema.
        /// Exibe ScriptManager na pagina atual.
        /// </summary>
        /// <param name="pagina">Página que será exibida a mensagem.</param>
        /// <param name="titulo">Título da mensagem.</param>
        /// <param name="subtitulo">Subtítulo da mensagem.</param>
        /// <param name="mensagem">Texto da mensagem.</param>
        public static void MostrarAlerta(Page pagina, string titulo, string subtitulo, string mensagem)
        {
            // This uses the same brace-as-argument format as MostrarConfirmacao, with the warning
            // icon.
            const string template = @"parent.modal.show( {0} target: '#modal-message', title: '{1}', description: '{2}', message: '{3}', icon:'icon-exclamation-triangle', callback: function() {4} window.console.log('Callback'); {5} {6});";

            string value = MontarScript(template, titulo, subtitulo, mensagem);

            // All message modals share the key "ModalMessage". Only the first one registered for a
            // given page type and key in a request is emitted.
            ScriptManager.RegisterStartupScript(pagina, pagina.Page.GetType(), "ModalMessage", value, true);
        }
        
        /// <summary>
        /// Utilizado para exibir mensagens genéricas do tipo informação no sistema.
        /// Exibe ScriptManager na pagina atual.
        /// </summary>
        /// <param name="pagina">Página que será exibida a mensagem.</param>
        /// <param name="titulo">Título da mensagem.</param>
        /// <param name="subtitulo">Subtítulo da mensagem.</param>
        /// <param name="mensagem">Texto da mensagem.</param>
        public static void MostrarInformacao(Page pagina, string titulo, string subtitulo, string mensagem)
        {
            // This uses the same format as the other modals, with the information icon.
            const string template = @"parent.modal.show( {0} target: '#modal-message', title: '{1}', description: '{2}', message: '{3}', icon:'icon-exclamation-circle', callback: function() {4} window.console.log('Callback'); {5} {6});";

            string value = MontarScript(template, titulo, subtitulo, mensagem);

            ScriptManager.RegisterStartupScript(pagina, pagina.Page.GetType(), "ModalMessage", value, true);
        }

        /// <summary>
        /// Utilizado para exibir mensagens genéricas do tipo sucesso no sistema.
        /// Exibe ScriptManager na pagina atual.
        /// </summary>
        /// <param name="pagina">Página que será exibida a mensagem.</param>
        /// <param name="titulo">Título da mensagem.</param>
        /// <param name="subtitulo">Subtítulo da mensagem.</param>
        /// <param name="mensagem">Texto da mensagem.</param>
        public static void MostrarSucesso(Page pagina, string titulo, string subtitulo, string mensagem)
        {
            // This uses the same format as the other modals, with the check icon.
            const string template = @"parent.modal.show( {0} target: '#modal-message', title: '{1}', description: '{2}', message: '{3}', icon:'icon-check', callback: function() {4} window.console.log('Callback'); {5} {6});";

            string value = MontarScript(template, titulo, subtitulo, mensagem);

            ScriptManager.RegisterStartupScript(pagina, pagina.Page.GetType(), "ModalMessage", value, true);
        }

        /// <summary>
        /// Utilizado para exibir mensagens genéricas do tipo erro no sistema.
        /// Exibe ScriptManager na pagina atual.
        /// </summary>
        /// <param name="pagina">Página que será exibida a mensagem.</param>
        /// <param name="titulo">Título da mensagem.</param>
        /// <param name="subtitulo">Subtítulo da mensagem.</param>
        /// <param name="mensagem">Texto da mensagem.</param>
        public static void MostrarErro(Page pagina, string titulo, string subtitulo, string mensagem)
        {
            // This uses the same format as the other modals, with the error icon.
            const string template = @"parent.modal.show( {0} target: '#modal-message', title: '{1}', description: '{2}', message: '{3}', icon:'icon-frown-o', callback: function() {4} window.console.log('Callback'); {5} {6});";

            string value = MontarScript(template, titulo, subtitulo, mensagem);

            ScriptManager.RegisterStartupScript(pagina, pagina.Page.GetType(), "ModalMessage", value, true);
        }

        /// <summary>
        /// Exibe a mensagem com o ícone conforme o tipo da mensagem (validação, negócio ou fatal).
        /// </summary>
        /// <param name="pagina">Página atual.</param>
        /// <param name="titulo">Título da mensagem.</param>
        /// <param name="subtitulo">Subtítulo da mensagem.</param>
        /// <param name="mensagem">Mensagem a exibir.</param>
        public static void Mostrar(Page pagina, string titulo, string subtitulo, Mensagem mensagem)
        {
            // The icon depends on the message type: a validation error gets the warning icon, a
            // business error gets the error icon, and a fatal or any other type gets the bug icon.
            const string templateAviso = @"parent.modal.show( {0} target: '#modal-message', title: '{1}', description: '{2}', message: '{3}', icon:'icon-exclamation-triangle', callback: function() {4} window.console.log('Callback'); {5} {6});";

            const string templateErro = @"parent.modal.show( {0} target: '#modal-message', title: '{1}', description: '{2}', message: '{3}', icon:'icon-frown-o', callback: function() {4} window.console.log('Callback'); {5} {6});";

            const string templateExc = @"parent.modal.show( {0} target: '#modal-message', title: '{1}', description: '{2}', message: '{3}', icon:'icon-bug', callback: function() {4} window.console.log('Callback'); {5} {6});";

            string value = string.Empty;

            // The text comes from Mensagem.ToString(), not only from Descricao.
            string texto = mensagem.ToString();

            switch (mensagem.MensagemTipo)
            {
                case MensagemTipoEnum.ERRO_VALIDACAO:
                    {
                        value = MontarScript(templateAviso, titulo, subtitulo, texto);
                        break;
                    }
                case MensagemTipoEnum.ERRO_BUSINESS:
                    {
                        value = MontarScript(templateErro, titulo, subtitulo, texto);
                        break;
                    }
                // Any type not listed falls through to the fatal template, so value is never left
                // empty.
                case MensagemTipoEnum.ERRO_FATAL:
                default:
                    {
                        value = MontarScript(templateExc, titulo, subtitulo, texto);
                        break;
                    }
            }

            //Realiza exibição
            ScriptManager.RegisterStartupScript(pagina, pagina.Page.GetType(), "ModalMessage", value, true);
        }

        /// <summary>
        /// Exibe o modal de carregamento/processamento.
        /// </summary>
        /// <param name="pagina">Página atual.</param>
        /// <param name="titulo">Título da mensagem.</param>
        /// <param name="subtitulo">Subtítulo da mensagem.</param>
        public static void MostrarCarregando(Page pagina, string titulo, string subtitulo)
        {
            // This template has no message placeholder, so it has one fewer argument, and the
            // braces move to {3} through {5]. When the modal closes, its callback clicks
            // startHiddenButton.
            const string template = @"parent.modal.show( {0} target: '#modal-loading', title: '{1}', description: '{2}', callback: function() {3} window.console.log('ModalLoading Callback()'); document.getElementById('startHiddenButton').click(); {4} {5});";

            string value = string.Format(template, "{", HttpUtility.JavaScriptStringEncode(titulo), HttpUtility.JavaScriptStringEncode(subtitulo), "{", "}", "}");

            ScriptManager.RegisterStartupScript(pagina, pagina.Page.GetType(), "ModalLoading", value, true);
        }

        /// <summary>
        /// Monta o script de um modal com mensagem a partir do seu template.
        /// </summary>
        /// <param name="template">Template do modal, com as chaves literais em {0}, {4}, {5} e {6}.</param>
        /// <param name="titulo">Título da mensagem.</param>
        /// <param name="subtitulo">Subtítulo da mensagem.</param>
        /// <param name="mensagem">Texto da mensagem.</param>
        private static string MontarScript(string template, string titulo, string subtitulo, string mensagem)
        {
            // Line breaks become <br> so they render inside the modal.
            mensagem = mensagem.Replace("\r\n", "<br>").Replace("\n", "<br>");
            // Single quotes are replaced with double quotes because the message is inserted inside
            // a single-quoted JavaScript string. An O'Neil in the text becomes O"Neil.
            mensagem = mensagem.Replace('\'', '"');

            // Title, subtitle and message are encoded for the JavaScript string, so an apostrophe, a
            // backslash or a line break in any of them can't break the modal's script.
            return string.Format(template, "{", HttpUtility.JavaScriptStringEncode(titulo), HttpUtility.JavaScriptStringEncode(subtitulo), HttpUtility.JavaScriptStringEncode(mensagem), "{", "}", "}");
        }

        #endregion
    }
}

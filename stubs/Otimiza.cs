// Stand-in for the Otimiza core framework (OtimizaCoreSF, OtimizaCoreWebController, Otimiza), which no
// registry serves: only the members that SIVApp calls, written from its callers.
using System;
using System.Configuration;
using System.Linq;
using System.Web;

namespace OtimizaCoreSF
{
    /// <summary>
    /// Tipos de mensagem de falha.
    /// </summary>
    public enum MensagemTipoEnum
    {
        ERRO_VALIDACAO,
        ERRO_BUSINESS,
        ERRO_FATAL
    }

    /// <summary>
    /// Resultado de uma operação: sucesso quando criada sem parâmetros.
    /// </summary>
    public class Mensagem
    {
        public Mensagem()
        {
            Sucesso = true;
        }

        public Mensagem(MensagemTipoEnum mensagemTipo, string descricao, string detalhe = null)
        {
            MensagemTipo = mensagemTipo;
            Descricao = descricao;
            Detalhe = detalhe;
        }

        public bool Sucesso { get; private set; }

        public string Descricao { get; private set; }

        public string Detalhe { get; private set; }

        public MensagemTipoEnum MensagemTipo { get; private set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Detalhe) ? Descricao : Descricao + "\r\n" + Detalhe;
        }
    }
}

namespace OtimizaCoreWebController
{
    /// <summary>
    /// Controller mantido na sessão do usuário: um por tipo.
    /// </summary>
    public abstract class WebControllerBase<T> where T : WebControllerBase<T>, new()
    {
        public WebControllerBase()
        {
            Mensagem = new OtimizaCoreSF.Mensagem();
        }

        public bool Initialized { get; protected set; }

        public OtimizaCoreSF.Mensagem Mensagem { get; set; }

        public static T Get()
        {
            var controller = HttpContext.Current.Session[typeof(T).FullName] as T;
            if (controller == null)
            {
                controller = new T();
                HttpContext.Current.Session[typeof(T).FullName] = controller;
            }
            return controller;
        }

        public void End()
        {
            HttpContext.Current.Session.Remove(typeof(T).FullName);
        }
    }
}

namespace Otimiza
{
    /// <summary>
    /// Texto com máscara.
    /// </summary>
    public static class MaskedString
    {
        /// <summary>
        /// Remove os caracteres de máscara (tudo que não é letra ou dígito).
        /// </summary>
        public static string RemoveMask(string texto)
        {
            return new string((texto ?? string.Empty).Where(char.IsLetterOrDigit).ToArray());
        }
    }

    /// <summary>
    /// Relógio da aplicação, acertado a partir de uma hora de referência.
    /// </summary>
    public static class InternalDateTime
    {
        private static TimeSpan _diferenca;

        /// <summary>
        /// Indica se o relógio é mantido por uma fonte remota (setting InternalDateTime.IsRemote).
        /// </summary>
        public static bool IsRemote
        {
            get { return "true".Equals(ConfigurationManager.AppSettings["InternalDateTime.IsRemote"], StringComparison.OrdinalIgnoreCase); }
        }

        public static DateTime Now
        {
            get { return DateTime.Now + _diferenca; }
        }

        public static void SetDateTime(DateTime referencia)
        {
            _diferenca = referencia - DateTime.Now;
        }
    }
}

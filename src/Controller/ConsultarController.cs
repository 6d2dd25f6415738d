/*
 * Checks on construction that the database answers, sets the application clock from the database
 * clock, and searches inspections in both systems. The constructor runs a count on Servico through
 * BancoDados.Tentar, turns a failure into a fatal connection message and sets Initialized from the
 * result. ConsultarInspecoes runs one filter on two table pairs, Inspecao with Servico and
 * InspecaoSivpp with OrdemServico. It tags each row with its system and matching id kind, and
 * publishes the merged list only when both queries succeed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Otimiza;
using OtimizaCoreSF;
using OtimizaCoreWebController;
using SIVApp.Core;
using SIVApp.Mensagens;

namespace SIVApp.Controller
{
    /// <summary>
    /// Inspeção encontrada na consulta, do SIVWIN (IdInt) ou do SIVPP (IdGuid).
    /// </summary>
    public class InspecaoInfo
    {
        /// <summary>
        /// Set to "SIVWIN" or "SIVPP" by ConsultarInspecoes; it tells whether IdInt or IdGuid holds
        /// the id, and the other keeps its default of 0 or Guid.Empty.
        /// </summary>
        public string Sistema { get; set; }
        public int IdInt { get; set; }
        public Guid IdGuid { get; set; }
        public int ServicoNumero { get; set; }
        public string Placa { get; set; }
        public string TipoServico { get; set; }
    }

    /// <summary>
    /// Controller da consulta de inspeções nos dois sistemas.
    /// </summary>
    public class ConsultarController : WebControllerBase<ConsultarController>
    {
        #region ".:Propriedades:."

        /// <summary>
        /// Replaced only by an empty search or a fully successful search, so a failed search leaves
        /// the previous results in place.
        /// </summary>
        public List<InspecaoInfo> ListaInspecoes { get; private set; }

        public int GridViewSelectedIntKey { get; set; }

        public Guid GridViewSelectedGuidKey { get; set; }

        #endregion

        /// <summary>
        /// Inicializado quando o banco de dados pode ser acessado.
        /// </summary>
        public ConsultarController()
        {
            ListaInspecoes = new List<InspecaoInfo>();
            // The count itself is discarded; only whether the query runs matters.
            Mensagem = BancoDados.Tentar(() => BancoDados.Executar("SELECT COUNT(*) FROM Servico"));
            if (!Mensagem.Sucesso)
                Mensagem = new Mensagem(MensagemTipoEnum.ERRO_FATAL, string.Format(MensagemErro.Geral_FalhaAoConectarBancoDados, Mensagem.Descricao));
            Initialized = Mensagem.Sucesso;
        }

        #region ".:Metodos:."

        /// <summary>
        /// Acerta o relógio da aplicação pelo relógio do banco de dados.
        /// </summary>
        public Mensagem AtualizarDataHoraAplicacao()
        {
            // SQLite's datetime('now','localtime') returns text such as "YYYY-MM-DD HH:MM:SS",
            // parsed with the invariant culture; a parse or database failure comes back as an
            // error message from Tentar instead of an exception.
            return BancoDados.Tentar(() => InternalDateTime.SetDateTime(DateTime.Parse(
                (string)BancoDados.Executar("SELECT datetime('now', 'localtime')"), CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Consulta as inspeções do SIVWIN e do SIVPP pelo número do serviço/OS ou pela placa.
        /// </summary>
        public Mensagem ConsultarInspecoes(string osOuPlaca)
        {
            var lista = new List<InspecaoInfo>();
            // Null, empty or blank input clears the list and reports success without querying.
            if (string.IsNullOrWhiteSpace(osOuPlaca))
            {
                ListaInspecoes = lista;
                return new Mensagem();
            }

            // @p0 is compared with the number as text and, ignoring case, with the plate, so "123"
            // finds service 123 and "abc1234" finds plate "ABC1234"; each system's rows are
            // ordered by number, SIVWIN before SIVPP.
            const string filtro = " WHERE CAST(s.Numero AS TEXT) = @p0 OR UPPER(s.Placa) = UPPER(@p0) ORDER BY s.Numero";
            Mensagem mensagem = BancoDados.Tentar(() =>
            {
                foreach (DataRow linha in BancoDados.Consultar("SELECT i.Id, s.Numero, s.Placa, s.TipoServico FROM Inspecao i JOIN Servico s ON s.Numero = i.ServicoNumero" + filtro, osOuPlaca.Trim()).Rows)
                    lista.Add(new InspecaoInfo { Sistema = "SIVWIN", IdInt = Convert.ToInt32(linha["Id"]), ServicoNumero = Convert.ToInt32(linha["Numero"]), Placa = Convert.ToString(linha["Placa"]), TipoServico = Convert.ToString(linha["TipoServico"]) });

                // SIVPP ids are read as text and turned into a Guid; a malformed value throws
                // inside Tentar and fails the whole search.
                foreach (DataRow linha in BancoDados.Consultar("SELECT i.Id, s.Numero, s.Placa, s.TipoServico FROM InspecaoSivpp i JOIN OrdemServico s ON s.Numero = i.OrdemServicoNumero" + filtro, osOuPlaca.Trim()).Rows)
                    lista.Add(new InspecaoInfo { Sistema = "SIVPP", IdGuid = new Guid(Convert.ToString(linha["Id"])), ServicoNumero = Convert.ToInt32(linha["Numero"]), Placa = Convert.ToString(linha["Placa"]), TipoServico = Convert.ToString(linha["TipoServico"]) });
            });

            // The local list is published only on success, so rows gathered before a failure never
            // reach ListaInspecoes.
            if (mensagem.Sucesso) ListaInspecoes = lista;
            return mensagem;
        }

        #endregion
    }
}

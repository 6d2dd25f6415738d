/*
 * Reads one SIVWIN service by number from the Servico table, giving back null with a not-found
 * message when the number has no row.
 */
using System;
using System.Data;
using OtimizaCoreSF;
using SIVApp.Core;
using SIVApp.Mensagens;

namespace SIV.Library.Servicos
{
    /// <summary>
    /// Tipo do serviço do SIVWIN (coluna Servico.TipoServico).
    /// </summary>
    public enum TipoServicoEnum
    {
        /// <summary>
        /// A stored number other than 1 is still cast into the enum and keeps its value, only
        /// without a name.
        /// </summary>
        SISLIT = 1
    }

    /// <summary>
    /// Serviço do SIVWIN.
    /// </summary>
    public class Servico
    {
        public int Numero { get; private set; }

        public TipoServicoEnum TipoServico { get; private set; }

        public int PortariaId { get; private set; }

        /// <summary>
        /// Projeto SISLIT do serviço.
        /// </summary>
        public int ProjetoId { get; private set; }

        public static Mensagem TryGetServicoByNumero(int numero, out Servico servico)
        {
            DataTable tabela = null;
            servico = null;
            Mensagem mensagem = BancoDados.Tentar(() => tabela = BancoDados.Consultar("SELECT * FROM Servico WHERE Numero = @p0", numero));
            if (!mensagem.Sucesso) return mensagem;
            // Zero rows gives a validation message while servico stays null, so callers must check
            // Sucesso before using it.
            if (tabela.Rows.Count == 0) return new Mensagem(MensagemTipoEnum.ERRO_VALIDACAO, MensagemAlerta.Geral_RegistroNaoEncontrado);

            DataRow linha = tabela.Rows[0];
            // Numero comes from the argument; the other fields are read from the first row.
            servico = new Servico
            {
                Numero = numero,
                TipoServico = (TipoServicoEnum)Convert.ToInt32(linha["TipoServico"]),
                PortariaId = Convert.ToInt32(linha["PortariaId"]),
                ProjetoId = Convert.ToInt32(linha["ProjetoId"])
            };
            return mensagem;
        }
    }
}

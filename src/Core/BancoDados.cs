using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using Mono.Data.Sqlite;
using OtimizaCoreSF;
using SIVApp.Mensagens;

namespace SIVApp.Core
{
    /// <summary>
    /// Acesso ao banco dos sistemas SIVWIN e SIVPP (arquivo SQLite da connection string "SIVApp").
    /// Os valores vão como parâmetros @p0, @p1...
    /// </summary>
    public static class BancoDados
    {
        #region ".:Metodos:."

        private static SqliteCommand CriarComando(SqliteConnection conexao, string sql, object[] valores)
        {
            var comando = new SqliteCommand(sql, conexao);
            for (int i = 0; i < valores.Length; i++)
                comando.Parameters.AddWithValue("@p" + i, valores[i] ?? DBNull.Value);
            return comando;
        }

        private static SqliteConnection Abrir()
        {
            var conexao = new SqliteConnection(ConfigurationManager.ConnectionStrings["SIVApp"].ConnectionString);
            conexao.Open();
            return conexao;
        }

        /// <summary>
        /// Executa uma consulta e devolve as linhas.
        /// </summary>
        public static DataTable Consultar(string sql, params object[] valores)
        {
            using (SqliteConnection conexao = Abrir())
            using (SqliteCommand comando = CriarComando(conexao, sql, valores))
            using (var adaptador = new SqliteDataAdapter(comando))
            {
                var tabela = new DataTable();
                adaptador.Fill(tabela);
                return tabela;
            }
        }

        /// <summary>
        /// Executa um comando e devolve o primeiro valor do resultado.
        /// </summary>
        public static object Executar(string sql, params object[] valores)
        {
            using (SqliteConnection conexao = Abrir())
            using (SqliteCommand comando = CriarComando(conexao, sql, valores))
            {
                return comando.ExecuteScalar();
            }
        }

        /// <summary>
        /// Executa a ação: uma falha do banco vira mensagem de erro, não exceção.
        /// </summary>
        public static Mensagem Tentar(Action acao)
        {
            try
            {
                acao();
                return new Mensagem();
            }
            catch (Exception ex)
            {
                return new Mensagem(MensagemTipoEnum.ERRO_FATAL, ex.Message);
            }
        }


        /// <summary>
        /// Executa a consulta e devolve o primeiro item; nenhum item é registro não encontrado.
        /// </summary>
        public static Mensagem TentarObter<T>(Func<List<T>> consulta, out T item) where T : class
        {
            List<T> itens = null;
            Mensagem mensagem = Tentar(() => itens = consulta());
            item = mensagem.Sucesso ? itens.FirstOrDefault() : null;
            if (mensagem.Sucesso && item == null)
                return new Mensagem(MensagemTipoEnum.ERRO_VALIDACAO, MensagemAlerta.Geral_RegistroNaoEncontrado);
            return mensagem;
        }

        #endregion
    }
}

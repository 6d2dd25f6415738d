/*
 * Loads two read-only lists: every accessibility photo type, and the images of one SISLIT project.
 * Each loader assigns its out list first and then fills it inside BancoDados.Tentar. After a
 * failure the caller therefore holds the rows read so far, together with a fatal error message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using OtimizaCoreSF;
using SIVApp.Core;

namespace SIV.Library.Tabelas
{
    /// <summary>
    /// Tipo de foto de acessibilidade.
    /// </summary>
    public class TabelaAcessibilidadeFotosTipos
    {
        public int Id { get; private set; }

        public int FotoNumero { get; private set; }

        public string Descricao { get; private set; }

        public bool Obrigatorio { get; private set; }

        /// <summary>
        /// Tipos de foto de acessibilidade.
        /// </summary>
        public class TabelaFotosTiposListInfo : List<TabelaAcessibilidadeFotosTipos>
        {
            public static Mensagem TryGetTabelaFotosTiposListInfo(out TabelaFotosTiposListInfo tabelaFotosTiposListInfo)
            {
                var lista = new TabelaFotosTiposListInfo();
                tabelaFotosTiposListInfo = lista;
                return BancoDados.Tentar(() =>
                {
                    // No filter is applied, so every photo type is returned; a NULL Descricao
                    // fails the direct string cast and ends the load as an error.
                    foreach (DataRow linha in BancoDados.Consultar("SELECT * FROM AcessibilidadeFotoTipo").Rows)
                        lista.Add(new TabelaAcessibilidadeFotosTipos { Id = Convert.ToInt32(linha["Id"]), FotoNumero = Convert.ToInt32(linha["FotoNumero"]), Descricao = (string)linha["Descricao"], Obrigatorio = Convert.ToBoolean(linha["Obrigatorio"]) });
                });
            }
        }
    }
}

namespace SIV.Library.SisLit.ProjetosImagens
{
    /// <summary>
    /// Imagens de um projeto SISLIT.
    /// </summary>
    public class ProjetoImagemViewListInfo : List<ProjetoImagemViewListInfo.ProjetoImagemInfo>
    {
        public class ProjetoImagemInfo
        {
            public int Id { get; set; }

            public string Titulo { get; set; }

            public bool Obrigatorio { get; set; }
        }

        public static Mensagem TryGetProjetoImagemViewListInfo(int projetoId, out ProjetoImagemViewListInfo projetoImagemViewListInfo)
        {
            var lista = new ProjetoImagemViewListInfo();
            projetoImagemViewListInfo = lista;
            return BancoDados.Tentar(() =>
            {
                // The project id goes as parameter @p0; a project with no images yields an empty
                // list and success.
                foreach (DataRow linha in BancoDados.Consultar("SELECT * FROM ProjetoImagem WHERE ProjetoId = @p0", projetoId).Rows)
                    lista.Add(new ProjetoImagemInfo { Id = Convert.ToInt32(linha["Id"]), Titulo = (string)linha["Titulo"], Obrigatorio = Convert.ToBoolean(linha["Obrigatorio"]) });
            });
        }
    }
}

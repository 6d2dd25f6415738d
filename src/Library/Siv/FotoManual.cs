/*
 * Stores manual photos of SIVWIN inspections as rows of the SQLite table FotoManual through
 * BancoDados. NewFotoManual builds an unsaved photo with Id 0 and a generated Nome, and
 * AtribuirImagem fills the image, extension and file name. Salvar inserts when Id is 0 and keeps
 * the new row id, and otherwise updates the existing row. Consultar is the one row-to-object
 * mapping, shared by TryGetFotoManual and both list classes, each passing a WHERE fragment with @p
 * parameters. The list loaders hand out their list before querying, so after a failure the caller
 * still holds a list, empty or partly filled, along with the error message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Csla;
using Otimiza;
using OtimizaCoreSF;
using SIVApp.Core;

namespace SIV.Library.Fotos.Laudo
{
    /// <summary>
    /// Foto manual de uma inspeção do SIVWIN.
    /// </summary>
    [Serializable]
    public class FotoManual : BusinessBase<FotoManual>
    {
        #region ".:Propriedades:."

        /// <summary>
        /// Zero means the photo has not been saved yet; Salvar uses it to choose between INSERT and
        /// UPDATE.
        /// </summary>
        public int Id { get; private set; }

        public int InspecaoId { get; private set; }

        /// <summary>
        /// Nome único da imagem: cada imagem é uma tabela no SIVWIN.
        /// </summary>
        public string Nome { get; private set; }

        public string Descricao { get; set; }

        public int? FotoTipoId { get; set; }

        public bool FotoCITraseira { get; set; }

        public bool FotoCIDianteira { get; set; }

        public bool FotoChassi { get; set; }

        public string ImagemNome { get; private set; }

        public string Extensao { get; private set; }

        public byte[] Imagem { get; private set; }

        public SmartDate DataInclusao { get; private set; }

        #endregion

        #region ".:Metodos:."

        public static FotoManual NewFotoManual(int inspecaoId, string descricao)
        {
            // The "N" format gives 32 hex digits without hyphens; Nome is set only here and on
            // load, and the UPDATE never writes it.
            return new FotoManual { InspecaoId = inspecaoId, Descricao = descricao, Nome = "FOTO_" + Guid.NewGuid().ToString("N") };
        }

        public void AtribuirImagem(byte[] imagem, string nome, string extensao)
        {
            Imagem = imagem;
            Extensao = extensao;
            // Name and extension are joined by a dot: "frente" and "jpg" give "frente.jpg".
            ImagemNome = nome + "." + extensao;
        }

        /// <summary>
        /// Inclui a foto nova ou altera a existente.
        /// </summary>
        public Mensagem Salvar()
        {
            return BancoDados.Tentar(() =>
            {
                // Only a new photo gets its inclusion date, taken from the application clock; an
                // update keeps the loaded date.
                if (Id == 0) DataInclusao = new SmartDate(InternalDateTime.Now);
                // One array serves both statements by position: INSERT uses @p0 to @p10, UPDATE
                // uses @p2 to @p9 with @p11 as the key, so InspecaoId, Nome and DataInclusao are
                // never rewritten; reordering it changes which value lands in which column.
                object[] valores = { InspecaoId, Nome, Descricao, FotoTipoId, FotoCITraseira, FotoCIDianteira, FotoChassi, ImagemNome, Extensao, Imagem, DataInclusao.Date, Id };
                // The trailing SELECT last_insert_rowid() runs on the same connection, so it
                // returns the id of the row just inserted; storing it in Id makes the next Salvar
                // an update.
                if (Id == 0)
                    Id = Convert.ToInt32(BancoDados.Executar("INSERT INTO FotoManual (InspecaoId, Nome, Descricao, FotoTipoId, FotoCITraseira, FotoCIDianteira, FotoChassi, ImagemNome, Extensao, Imagem, DataInclusao) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10); SELECT last_insert_rowid()", valores));
                else
                    BancoDados.Executar("UPDATE FotoManual SET Descricao = @p2, FotoTipoId = @p3, FotoCITraseira = @p4, FotoCIDianteira = @p5, FotoChassi = @p6, ImagemNome = @p7, Extensao = @p8, Imagem = @p9 WHERE Id = @p11", valores);
            });
        }

        public static Mensagem TryGetFotoManual(int id, out FotoManual fotoManual)
        {
            // TentarObter turns zero matching rows into a not-found validation message with a null
            // photo.
            return BancoDados.TentarObter(() => Consultar("Id = @p0", id), out fotoManual);
        }

        public static Mensagem TryDeleteFotoManual(int id)
        {
            return BancoDados.Tentar(() => BancoDados.Executar("DELETE FROM FotoManual WHERE Id = @p0", id));
        }

        /// <summary>
        /// Fotos que atendem ao filtro (cláusula WHERE com os parâmetros @p0, @p1...).
        /// </summary>
        internal static List<FotoManual> Consultar(string filtro, params object[] valores)
        {
            var fotos = new List<FotoManual>();
            // The filter text is concatenated into the SQL while the values travel as @p
            // parameters.
            foreach (DataRow linha in BancoDados.Consultar("SELECT * FROM FotoManual WHERE " + filtro, valores).Rows)
            {
                // A NULL FotoTipoId becomes null, and an Imagem that is not a byte array becomes
                // null through the as cast.
                fotos.Add(new FotoManual
                {
                    Id = Convert.ToInt32(linha["Id"]),
                    InspecaoId = Convert.ToInt32(linha["InspecaoId"]),
                    Nome = (string)linha["Nome"],
                    Descricao = Convert.ToString(linha["Descricao"]),
                    FotoTipoId = linha.IsNull("FotoTipoId") ? (int?)null : Convert.ToInt32(linha["FotoTipoId"]),
                    FotoCITraseira = Convert.ToBoolean(linha["FotoCITraseira"]),
                    FotoCIDianteira = Convert.ToBoolean(linha["FotoCIDianteira"]),
                    FotoChassi = Convert.ToBoolean(linha["FotoChassi"]),
                    ImagemNome = Convert.ToString(linha["ImagemNome"]),
                    Extensao = Convert.ToString(linha["Extensao"]),
                    Imagem = linha["Imagem"] as byte[],
                    DataInclusao = new SmartDate(Convert.ToDateTime(linha["DataInclusao"]))
                });
            }
            return fotos;
        }

        #endregion
    }

    /// <summary>
    /// Fotos manuais de uma inspeção.
    /// </summary>
    public class FotosManualList : List<FotoManual>
    {
        public static Mensagem TryGetFotosManualList(int inspecaoId, out FotosManualList fotosManualList)
        {
            var lista = new FotosManualList();
            fotosManualList = lista;
            // The out list is assigned before the query runs, so the caller gets a non-null list
            // even when Tentar reports failure.
            return BancoDados.Tentar(() => lista.AddRange(FotoManual.Consultar("InspecaoId = @p0", inspecaoId)));
        }
    }

    /// <summary>
    /// Fotos manuais de uma inspeção de um tipo de foto.
    /// </summary>
    public class FotoManualViewListInfo : List<FotoManual>
    {
        public static Mensagem TryGetFotoAcessibilidade(int inspecaoId, int fotoTipoId, out FotoManualViewListInfo fotoManualViewListInfo)
        {
            return TryGet(out fotoManualViewListInfo, "InspecaoId = @p0 AND FotoTipoId = @p1", inspecaoId, fotoTipoId);
        }

        /// <summary>
        /// Fotos da inspeção com a descrição dada (tipos de foto "outros").
        /// </summary>
        public static Mensagem TryGetFotoAcessibilidadeOutros(int inspecaoId, string descricao, out FotoManualViewListInfo fotoManualViewListInfo)
        {
            // Matches the description exactly, so differences of case or spacing yield no match.
            return TryGet(out fotoManualViewListInfo, "InspecaoId = @p0 AND Descricao = @p1", inspecaoId, descricao);
        }

        private static Mensagem TryGet(out FotoManualViewListInfo fotoManualViewListInfo, string filtro, params object[] valores)
        {
            var lista = new FotoManualViewListInfo();
            fotoManualViewListInfo = lista;
            return BancoDados.Tentar(() => lista.AddRange(FotoManual.Consultar(filtro, valores)));
        }
    }
}

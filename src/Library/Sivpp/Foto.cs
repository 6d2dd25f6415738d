/*
 * Reads and writes inspection photos and their location rules through the BancoDados helpers, each
 * call wrapped in BancoDados.Tentar or TentarObter, whose Mensagem is returned. A Foto comes
 * either from NewFoto, which marks it new, or from a Foto table row read by Consultar. Salvar
 * inserts it the first time and updates it after that. AtribuirInformacoesFoto fills a static size
 * limit shared by every Foto in the process, so it must run for the right service type and company
 * before that limit is read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Csla;
using Otimiza;
using OtimizaCoreSF;
using SIVApp.Core;

namespace SIVPP.Library.Fotos
{
    /// <summary>
    /// Foto de uma inspeção do SIVPP.
    /// </summary>
    [Serializable]
    public class Foto : BusinessBase<Foto>
    {
        #region ".:Propriedades:."

        /// <summary>
        /// Tamanho máximo da foto, em KB, do tipo de serviço e da empresa (0 = sem limite).
        /// </summary>
        public static int TamanhoMaximoKb { get; private set; }

        public Guid Id { get; private set; }

        public Guid InspecaoId { get; private set; }

        public string ImagemNome { get; set; }

        public string LocalizacaoCodigo { get; private set; }

        public int NumeroFoto { get; private set; }

        public Guid EmpresaId { get; private set; }

        public string Extensao { get; private set; }

        public byte[] Imagem { get; private set; }

        /// <summary>
        /// Indica se a foto foi enviada à empresa.
        /// </summary>
        public bool Enviada { get; set; }

        public SmartDate DataInclusao { get; private set; }

        /// <summary>
        /// True from NewFoto until the first Salvar that completes. It makes Salvar choose INSERT
        /// over UPDATE and stamp DataInclusao. Rows read by Consultar leave it false.
        /// </summary>
        private bool _nova;

        #endregion

        #region ".:Metodos:."

        /// <summary>
        /// Carrega a configuração das fotos do tipo de serviço e da empresa.
        /// </summary>
        public static Mensagem AtribuirInformacoesFoto(string tipoServico, Guid empresaId)
        {
            // Convert.ToInt32 turns a null result into 0. The value then holds for later photos
            // until the next call, whatever their service type or company.
            return BancoDados.Tentar(() => TamanhoMaximoKb = Convert.ToInt32(BancoDados.Executar(
                "SELECT TamanhoMaximoKb FROM FotoConfiguracao WHERE TipoServico = @p0 AND EmpresaId = @p1", tipoServico, empresaId)));
        }

        public static Foto NewFoto(Guid inspecaoId, string imagemNome, string localizacaoCodigo, byte[] imagem, int numeroFoto, Guid empresaId)
        {
            return new Foto { _nova = true, Id = Guid.NewGuid(), InspecaoId = inspecaoId, ImagemNome = imagemNome, LocalizacaoCodigo = localizacaoCodigo, Imagem = imagem, NumeroFoto = numeroFoto, EmpresaId = empresaId };
        }

        public Foto Clone()
        {
            // This is a shallow copy: the clone shares the same Imagem array and copies _nova.
            // AtribuirImagem replaces the reference rather than writing into the array, so it
            // leaves the other copy's image untouched.
            return (Foto)MemberwiseClone();
        }

        public void AtribuirImagem(byte[] imagem, string extensao)
        {
            Imagem = imagem;
            Extensao = extensao;
        }

        /// <summary>
        /// Inclui a foto nova ou altera a existente.
        /// </summary>
        public Mensagem Salvar()
        {
            return BancoDados.Tentar(() =>
            {
                if (_nova) DataInclusao = new SmartDate(InternalDateTime.Now);
                // The array order fixes the @p numbers: Id is @p0, ImagemNome @p2, Extensao @p6,
                // Imagem @p7, Enviada @p8 and DataInclusao @p9.
                object[] valores = { Id, InspecaoId, ImagemNome, LocalizacaoCodigo, NumeroFoto, EmpresaId, Extensao, Imagem, Enviada, DataInclusao.Date };
                // The UPDATE binds the same array but reads only @p0, @p2, @p6, @p7 and @p8, so
                // inspection, location, number, company and date stay as they were inserted.
                if (_nova)
                    BancoDados.Executar("INSERT INTO Foto (Id, InspecaoId, ImagemNome, LocalizacaoCodigo, NumeroFoto, EmpresaId, Extensao, Imagem, Enviada, DataInclusao) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)", valores);
                else
                    BancoDados.Executar("UPDATE Foto SET ImagemNome = @p2, Extensao = @p6, Imagem = @p7, Enviada = @p8 WHERE Id = @p0", valores);
                // Runs only if Executar returns without throwing, so a failed insert leaves the
                // photo new and the next Salvar tries the INSERT again.
                _nova = false;
            });
        }

        public static Mensagem TryGetFoto(Guid id, out Foto foto)
        {
            return BancoDados.TentarObter(() => Consultar("Id = @p0", id), out foto);
        }

        public static Mensagem TryDeleteFoto(Guid id)
        {
            return BancoDados.Tentar(() => BancoDados.Executar("DELETE FROM Foto WHERE Id = @p0", id));
        }

        internal static List<Foto> Consultar(string filtro, params object[] valores)
        {
            var fotos = new List<Foto>();
            foreach (DataRow linha in BancoDados.Consultar("SELECT * FROM Foto WHERE " + filtro, valores).Rows)
            {
                // Imagem becomes null for a null column and Extensao an empty string, since
                // Convert.ToString returns that for DBNull. The text columns cast directly with
                // (string) throw on null.
                fotos.Add(new Foto
                {
                    Id = new Guid(Convert.ToString(linha["Id"])),
                    InspecaoId = new Guid(Convert.ToString(linha["InspecaoId"])),
                    ImagemNome = (string)linha["ImagemNome"],
                    LocalizacaoCodigo = (string)linha["LocalizacaoCodigo"],
                    NumeroFoto = Convert.ToInt32(linha["NumeroFoto"]),
                    EmpresaId = new Guid(Convert.ToString(linha["EmpresaId"])),
                    Extensao = Convert.ToString(linha["Extensao"]),
                    Imagem = linha["Imagem"] as byte[],
                    Enviada = Convert.ToBoolean(linha["Enviada"]),
                    DataInclusao = new SmartDate(Convert.ToDateTime(linha["DataInclusao"]))
                });
            }
            return fotos;
        }

        #endregion
    }

    /// <summary>
    /// Fotos de uma inspeção do SIVPP.
    /// </summary>
    public class FotoViewListInfo : List<Foto>
    {
        public static Mensagem TryGetFotoViewListInfo(Guid inspecaoId, out FotoViewListInfo fotoViewListInfo)
        {
            var lista = new FotoViewListInfo();
            // Assigned before the query so the caller always holds a list. Consultar builds its
            // whole result before AddRange, so a failed query leaves the list empty.
            fotoViewListInfo = lista;
            return BancoDados.Tentar(() => lista.AddRange(Foto.Consultar("InspecaoId = @p0", inspecaoId)));
        }
    }

    /// <summary>
    /// Localizações das fotos de um tipo de serviço.
    /// </summary>
    public class FotosLocalizacoesViewListInfo : List<FotosLocalizacoesViewListInfo.FotoLocalizacaoInfo>
    {
        public class FotoLocalizacaoInfo
        {
            public string Codigo { get; set; }

            public string Descricao { get; set; }

            public bool Obrigatoria { get; set; }

            /// <summary>
            /// Fotos permitidas por inspeção (0 = sem limite).
            /// </summary>
            public int Limite { get; set; }

            public bool Generica { get; set; }
        }

        public static Mensagem TryGetFotosLocalizacoesViewListInfo(string tipoServico, out FotosLocalizacoesViewListInfo fotosLocalizacoesViewListInfo)
        {
            var lista = new FotosLocalizacoesViewListInfo();
            fotosLocalizacoesViewListInfo = lista;
            return BancoDados.Tentar(() =>
            {
                // Rows are added one at a time, so a failure partway leaves the list holding the
                // rows read before it.
                foreach (DataRow linha in BancoDados.Consultar("SELECT * FROM FotoLocalizacao WHERE TipoServico = @p0", tipoServico).Rows)
                    lista.Add(new FotoLocalizacaoInfo { Codigo = (string)linha["Codigo"], Descricao = (string)linha["Descricao"], Obrigatoria = Convert.ToBoolean(linha["Obrigatoria"]), Limite = Convert.ToInt32(linha["Limite"]), Generica = Convert.ToBoolean(linha["Generica"]) });
            });
        }
    }
}

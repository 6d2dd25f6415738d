using System;
using Otimiza;
using Otimiza.RecepcaoFotos;
using OtimizaCoreSF;
using OtimizaCoreWebController;
using SIVApp.Mensagens;
using SIVPP.Library.Fotos;
using SIVPP.Library.OrdensServico;

namespace SIVApp.Controller
{
    /// <summary>
    /// Controller do cadastro de uma foto do SIVPP.
    /// </summary>
    public class FotoManualSivppFormController : WebControllerBase<FotoManualSivppFormController>
    {
        #region ".:Propriedades:."

        public Foto Foto { get; private set; }

        /// <summary>
        /// A foto como estava gravada ao ser carregada; nula para uma foto nova.
        /// </summary>
        public Foto FotoAntiga { get; private set; }

        public Guid EmpresaId { get; set; }

        public StatusOrdemServicoEnum OsSituacao { get; set; }

        public bool InspecaoEmitidaWS { get; set; }

        public string ServicoNumero { get; set; }

        /// <summary>
        /// Imagem como foi enviada pelo usuário.
        /// </summary>
        public byte[] ImagemOriginal { get; set; }

        #endregion

        #region ".:Metodos:."

        public Mensagem NewBusinessObject(Guid inspecaoId, string imagemNome, string localizacaoCodigo, byte[] imagem, int numeroFoto, Guid empresaId)
        {
            Foto = Foto.NewFoto(inspecaoId, imagemNome, localizacaoCodigo, imagem, numeroFoto, empresaId);
            FotoAntiga = null;
            EmpresaId = empresaId;
            ImagemOriginal = null;
            return Mensagem = new Mensagem();
        }

        public Mensagem GetBusinessObject(Guid id)
        {
            Foto foto;
            Mensagem mensagem = Foto.TryGetFoto(id, out foto);
            if (!mensagem.Sucesso) return mensagem;

            Foto = foto;
            Foto.BeginEdit();
            FotoAntiga = foto.Clone();
            ImagemOriginal = null;
            return Mensagem = mensagem;
        }

        /// <summary>
        /// Valida a imagem pela configuração carregada em Foto.AtribuirInformacoesFoto.
        /// </summary>
        public Mensagem ValidarFoto(byte[] imagem)
        {
            if (Foto.TamanhoMaximoKb > 0 && imagem.Length > Foto.TamanhoMaximoKb * 1024)
                return Mensagem = new Mensagem(MensagemTipoEnum.ERRO_VALIDACAO, string.Format(MensagemAlerta.Foto_TamanhoMaximoExcedido, Foto.TamanhoMaximoKb));
            return Mensagem = new Mensagem();
        }

        public bool AtribuirImagem(byte[] imagem, string extensao)
        {
            if (Foto == null || imagem == null || imagem.Length == 0) return false;
            Foto.AtribuirImagem(imagem, extensao);
            return true;
        }

        /// <summary>
        /// Salva a foto. Alterar uma foto já enviada a deixa pendente de envio; sem imagem não há o que salvar.
        /// </summary>
        public Mensagem SaveBusinessObject(bool fotoEnviada)
        {
            if (Foto.Imagem == null || Foto.Imagem.Length == 0)
                return new Mensagem(MensagemTipoEnum.ERRO_VALIDACAO, MensagemAlerta.FotoNaoInformada);
            if (fotoEnviada) Foto.Enviada = false;
            return Foto.Salvar();
        }

        /// <summary>
        /// Envia a imagem da foto ao serviço de recepção de fotos da empresa e a marca como enviada.
        /// A foto enviada passa a ser o estado ao qual DesfazerAlteracao volta.
        /// </summary>
        public Mensagem EnviarImagemPendente()
        {
            Mensagem mensagem = new RecepcaoFotosService().ReceberImagem(Foto.Id + "." + Foto.Extensao, ImagemOriginal ?? Foto.Imagem);
            if (!mensagem.Sucesso) return mensagem;

            Foto.Enviada = true;
            mensagem = Foto.Salvar();
            if (!mensagem.Sucesso) return mensagem;

            Foto.BeginEdit();
            FotoAntiga = Foto.Clone();
            return mensagem;
        }

        /// <summary>
        /// Volta a foto ao que FotoAntiga tinha, na memória e no banco; uma foto nova é descartada.
        /// </summary>
        public Mensagem DesfazerAlteracao()
        {
            if (FotoAntiga == null)
            {
                Mensagem mensagem = Foto.TryDeleteFoto(Foto.Id);
                Foto = null;
                return mensagem;
            }

            Foto.CancelEdit();
            Foto.BeginEdit();
            ImagemOriginal = null;
            return Foto.Salvar();
        }

        public void RegistrarEvento(Mensagem mensagem)
        {
            Console.Error.WriteLine("{0:s} SIVApp: {1}", InternalDateTime.Now, mensagem);
        }

        #endregion
    }
}

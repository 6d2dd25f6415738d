// Stand-in for the company's photo-receiving web service, which can't be had here: it receives the image
// for real, writing it into the folder that the setting "RecepcaoFotos.Pasta" names, and answers a
// failure when it cannot.
using System;
using System.Configuration;
using System.IO;
using System.Web.Hosting;
using OtimizaCoreSF;

namespace Otimiza.RecepcaoFotos
{
    public class RecepcaoFotosService
    {
        public Mensagem ReceberImagem(string arquivo, byte[] imagem)
        {
            try
            {
                string pasta = HostingEnvironment.MapPath(ConfigurationManager.AppSettings["RecepcaoFotos.Pasta"]);
                if (!Directory.Exists(pasta))
                    return new Mensagem(MensagemTipoEnum.ERRO_FATAL, "Serviço de recepção de fotos indisponível.", pasta);

                File.WriteAllBytes(Path.Combine(pasta, arquivo), imagem);
                return new Mensagem();
            }
            catch (Exception ex)
            {
                return new Mensagem(MensagemTipoEnum.ERRO_FATAL, "Falha ao receber a imagem.", ex.Message);
            }
        }
    }
}

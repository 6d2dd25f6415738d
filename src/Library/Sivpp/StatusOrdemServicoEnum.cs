namespace SIVPP.Library.OrdensServico
{
    /// <summary>
    /// Situação da ordem de serviço (coluna OrdemServico.Situacao).
    /// </summary>
    public enum StatusOrdemServicoEnum
    {
        Concluida = 1
    }
}

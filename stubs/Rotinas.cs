// Stand-in for the host program's shared library: the answer for an operation a solution does not offer.
namespace nfsecomum
{
    public static class Rotinas
    {
        public static string OperacaoNaoImplementada(string op)
        {
            return "<" + op + "Resposta>" +
                   "<ListaMensagemRetorno>" +
                   "<MensagemRetorno>" +
                   "<Codigo>E99</Codigo>" +
                   "<Mensagem>Operação " + op + " não implementada para esta solução</Mensagem>" +
                   "</MensagemRetorno>" +
                   "</ListaMensagemRetorno>" +
                   "</" + op + "Resposta>";
        }
    }
}

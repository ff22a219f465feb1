// Stand-in for the host program's shared library: the batch as the host hands it to a plug-in, with only the members the plug-in reads.
using System.Xml.Serialization;

namespace nfsetipos
{
    public class BeltaroEnviarLoteRpsEnvio
    {
        public EnviarLoteRpsEnvio EnviarLoteRpsEnvio { get; set; }
        public ComplementoLote ComplementoLote { get; set; }
        [XmlElement]
        public ComplementoRps[] ComplementoRps { get; set; }
        [XmlElement]
        public ComplementoServicos[] ComplementoServicos { get; set; }
        public string Arquivo { get; set; }
    }

    public class ComplementoLote
    {
        public string NomeMunicipioPrestador { get; set; }
        public tcDadosPrestador DadosPrestador { get; set; }
    }

    public class tcDadosPrestador
    {
        public tcEndereco Endereco { get; set; }
    }

    public class ComplementoRps
    {
        public tcIdentificacaoRps IdentificacaoRps { get; set; }
        public string NomeMunicipioTomador { get; set; }
        public string Observacao { get; set; }
    }

    public class ComplementoServicos
    {
        public tcIdentificacaoRps IdentificacaoRps { get; set; }
        public string SeqServico { get; set; }
        public tcDadosServico Servico { get; set; }
    }

    public class BeltaroConsultarLoteRpsEnvio
    {
    }

    public class BeltaroConsultarNfseRpsEnvio
    {
    }

    public class BeltaroConsultarNfseEnvio
    {
    }

    public class BeltaroCancelarNfseEnvio
    {
    }
}

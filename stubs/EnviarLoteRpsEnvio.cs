// Stand-in for the host program's shared library: the RPS batch types, with only the members the plug-in reads.
using System;
using System.Xml.Serialization;

namespace nfsetipos
{
    public class EnviarLoteRpsEnvio
    {
        public tcLoteRps LoteRps { get; set; }
    }

    public class tcLoteRps
    {
        public tcCpfCnpj CpfCnpj { get; set; }
        public int QuantidadeRps { get; set; }
        [XmlArrayItem("Rps")]
        public tcDeclaracaoPrestacaoServico[] ListaRps { get; set; }
    }

    public class tcDeclaracaoPrestacaoServico
    {
        public tcInfDeclaracaoPrestacaoServico InfDeclaracaoPrestacaoServico { get; set; }
    }

    public class tcInfDeclaracaoPrestacaoServico
    {
        public tcInfRps Rps { get; set; }
        public DateTime Competencia { get; set; }
        public tcDadosServico Servico { get; set; }
        public tcDadosTomador Tomador { get; set; }
    }

    public class tcInfRps
    {
        public tcIdentificacaoRps IdentificacaoRps { get; set; }
        public DateTime DataEmissao { get; set; }
        public sbyte Status { get; set; }
    }

    public class tcIdentificacaoRps
    {
        public string Numero { get; set; }
        public string Serie { get; set; }
    }

    public class tcDadosServico
    {
        public tcValoresDeclaracaoServico Valores { get; set; }
        public sbyte IssRetido { get; set; }
        public int CodigoMunicipio { get; set; }
        public string Discriminacao { get; set; }
    }

    public class tcValoresDeclaracaoServico
    {
        public decimal ValorServicos { get; set; }
        public decimal DescontoIncondicionado { get; set; }
        public decimal DescontoCondicionado { get; set; }
        public decimal ValorPis { get; set; }
        public decimal ValorCofins { get; set; }
        public decimal ValorInss { get; set; }
        public decimal ValorIr { get; set; }
        public decimal ValorCsll { get; set; }
        public decimal ValorIss { get; set; }
    }

    public class tcDadosTomador
    {
        public tcIdentificacaoTomador IdentificacaoTomador { get; set; }
        public string RazaoSocial { get; set; }
        public tcEndereco Endereco { get; set; }
        public tcContato Contato { get; set; }
    }

    public class tcIdentificacaoTomador
    {
        public tcCpfCnpj CpfCnpj { get; set; }
        public string InscricaoMunicipal { get; set; }
    }

    public class tcCpfCnpj
    {
        [XmlElement("Cnpj", typeof(string))]
        [XmlElement("Cpf", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }
        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }
    }

    [XmlType(IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        Cnpj,
        Cpf,
    }

    public class tcEndereco
    {
        public string Endereco { get; set; }
        public string Numero { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public int CodigoMunicipio { get; set; }
        public string Uf { get; set; }
        public string Cep { get; set; }
    }

    public class tcContato
    {
        public string Telefone { get; set; }
        public string Email { get; set; }
    }
}

using System;
using System.Xml;
using System.Xml.Serialization;

using nfse_azimuth;
using nfsecomum;
using nfsetipos;
using System.Text;
using System.IO;
using System.Xml.Schema;
using System.Security.Cryptography.X509Certificates;


// classes para serializar
namespace nfse_azimuth
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class lote
    {
        
        private lotePrestador prestadorField;
        
        private loteNota[] notasField;
        
        public lotePrestador prestador
        {
            get
            {
                return this.prestadorField;
            }
            set
            {
                this.prestadorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("nota", IsNullable = false)]
        public loteNota[] notas
        {
            get
            {
                return this.notasField;
            }
            set
            {
                this.notasField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class lotePrestador
    {
        
        private string clCnpjField;
        
        public string clCnpj
        {
            get
            {
                return this.clCnpjField;
            }
            set
            {
                this.clCnpjField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class loteNota
    {
        
        private int clNumeroNotaField;

        private bool clNumeroNotaFieldSpecified;

        private string clDataEmissaoField;

        private string clCompetenciaField;

        private string clIncidenciaField;

        private string clRecolhimentoField;

        private string clMunicipioField;

        private string clUfField;

        private decimal clAliquotaIssField;

        private decimal clAliquotaPisField;

        private decimal clAliquotaCofinsField;

        private decimal clAliquotaInssField;

        private decimal clAliquotaIrField;

        private decimal clAliquotaCsllField;

        private decimal clValorIssField;

        private decimal clValorPisField;

        private decimal clValorCofinsField;

        private decimal clValorInssField;

        private decimal clValorIrField;

        private decimal clValorCsllField;

        private decimal clBaseCalculoField;

        private decimal clValorDeducoesField;

        private decimal clValorTotalField;

        private string clStatusField;

        private loteNotaTomador tomadorField;

        private loteNotaServico[] servicosField;

        public int clNumeroNota
        {
            get
            {
                return this.clNumeroNotaField;
            }
            set
            {
                this.clNumeroNotaField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool clNumeroNotaSpecified
        {
            get
            {
                return this.clNumeroNotaFieldSpecified;
            }
            set
            {
                this.clNumeroNotaFieldSpecified = value;
            }
        }

        public string clDataEmissao
        {
            get
            {
                return this.clDataEmissaoField;
            }
            set
            {
                this.clDataEmissaoField = value;
            }
        }

        public string clCompetencia
        {
            get
            {
                return this.clCompetenciaField;
            }
            set
            {
                this.clCompetenciaField = value;
            }
        }

        public string clIncidencia
        {
            get
            {
                return this.clIncidenciaField;
            }
            set
            {
                this.clIncidenciaField = value;
            }
        }

        public string clRecolhimento
        {
            get
            {
                return this.clRecolhimentoField;
            }
            set
            {
                this.clRecolhimentoField = value;
            }
        }

        public string clMunicipio
        {
            get
            {
                return this.clMunicipioField;
            }
            set
            {
                this.clMunicipioField = value;
            }
        }

        public string clUf
        {
            get
            {
                return this.clUfField;
            }
            set
            {
                this.clUfField = value;
            }
        }

        public decimal clAliquotaIss
        {
            get
            {
                return this.clAliquotaIssField;
            }
            set
            {
                this.clAliquotaIssField = value;
            }
        }

        public decimal clAliquotaPis
        {
            get
            {
                return this.clAliquotaPisField;
            }
            set
            {
                this.clAliquotaPisField = value;
            }
        }

        public decimal clAliquotaCofins
        {
            get
            {
                return this.clAliquotaCofinsField;
            }
            set
            {
                this.clAliquotaCofinsField = value;
            }
        }

        public decimal clAliquotaInss
        {
            get
            {
                return this.clAliquotaInssField;
            }
            set
            {
                this.clAliquotaInssField = value;
            }
        }

        public decimal clAliquotaIr
        {
            get
            {
                return this.clAliquotaIrField;
            }
            set
            {
                this.clAliquotaIrField = value;
            }
        }

        public decimal clAliquotaCsll
        {
            get
            {
                return this.clAliquotaCsllField;
            }
            set
            {
                this.clAliquotaCsllField = value;
            }
        }

        public decimal clValorIss
        {
            get
            {
                return this.clValorIssField;
            }
            set
            {
                this.clValorIssField = value;
            }
        }

        public decimal clValorPis
        {
            get
            {
                return this.clValorPisField;
            }
            set
            {
                this.clValorPisField = value;
            }
        }

        public decimal clValorCofins
        {
            get
            {
                return this.clValorCofinsField;
            }
            set
            {
                this.clValorCofinsField = value;
            }
        }

        public decimal clValorInss
        {
            get
            {
                return this.clValorInssField;
            }
            set
            {
                this.clValorInssField = value;
            }
        }

        public decimal clValorIr
        {
            get
            {
                return this.clValorIrField;
            }
            set
            {
                this.clValorIrField = value;
            }
        }

        public decimal clValorCsll
        {
            get
            {
                return this.clValorCsllField;
            }
            set
            {
                this.clValorCsllField = value;
            }
        }

        public decimal clBaseCalculo
        {
            get
            {
                return this.clBaseCalculoField;
            }
            set
            {
                this.clBaseCalculoField = value;
            }
        }

        public decimal clValorDeducoes
        {
            get
            {
                return this.clValorDeducoesField;
            }
            set
            {
                this.clValorDeducoesField = value;
            }
        }

        public decimal clValorTotal
        {
            get
            {
                return this.clValorTotalField;
            }
            set
            {
                this.clValorTotalField = value;
            }
        }

        public string clStatus
        {
            get
            {
                return this.clStatusField;
            }
            set
            {
                this.clStatusField = value;
            }
        }

        public loteNotaTomador tomador
        {
            get
            {
                return this.tomadorField;
            }
            set
            {
                this.tomadorField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("servico", IsNullable = false)]
        public loteNotaServico[] servicos
        {
            get
            {
                return this.servicosField;
            }
            set
            {
                this.servicosField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class loteNotaTomador
    {
        
        private string clCpfCnpjField;
        
        private string clInscricaoField;
        
        private string clRazaoSocialField;
        
        private string clRuaField;
        
        private string clNumeroField;
        
        private string clBairroField;
        
        private string clComplementoField;
        
        private string clCepField;
        
        private string clCidadeField;
        
        private string clUfField;
        
        private string clEmailField;
        
        private string clTelefoneField;
        
        private string clCelularField;
        
        public string clCpfCnpj
        {
            get
            {
                return this.clCpfCnpjField;
            }
            set
            {
                this.clCpfCnpjField = value;
            }
        }
        
        public string clInscricao
        {
            get
            {
                return this.clInscricaoField;
            }
            set
            {
                this.clInscricaoField = value;
            }
        }
        
        public string clRazaoSocial
        {
            get
            {
                return this.clRazaoSocialField;
            }
            set
            {
                this.clRazaoSocialField = value;
            }
        }
        
        public string clRua
        {
            get
            {
                return this.clRuaField;
            }
            set
            {
                this.clRuaField = value;
            }
        }
        
        public string clNumero
        {
            get
            {
                return this.clNumeroField;
            }
            set
            {
                this.clNumeroField = value;
            }
        }
        
        public string clBairro
        {
            get
            {
                return this.clBairroField;
            }
            set
            {
                this.clBairroField = value;
            }
        }
        
        public string clComplemento
        {
            get
            {
                return this.clComplementoField;
            }
            set
            {
                this.clComplementoField = value;
            }
        }
        
        public string clCep
        {
            get
            {
                return this.clCepField;
            }
            set
            {
                this.clCepField = value;
            }
        }
        
        public string clCidade
        {
            get
            {
                return this.clCidadeField;
            }
            set
            {
                this.clCidadeField = value;
            }
        }
        
        public string clUf
        {
            get
            {
                return this.clUfField;
            }
            set
            {
                this.clUfField = value;
            }
        }
        
        public string clEmail
        {
            get
            {
                return this.clEmailField;
            }
            set
            {
                this.clEmailField = value;
            }
        }
        
        public string clTelefone
        {
            get
            {
                return this.clTelefoneField;
            }
            set
            {
                this.clTelefoneField = value;
            }
        }
        
        public string clCelular
        {
            get
            {
                return this.clCelularField;
            }
            set
            {
                this.clCelularField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class loteNotaServico
    {
        
        private int clQuantidadeField;
        
        private decimal clValorField;
        
        private string clDescricaoField;
        
        public int clQuantidade
        {
            get
            {
                return this.clQuantidadeField;
            }
            set
            {
                this.clQuantidadeField = value;
            }
        }
        
        public decimal clValor
        {
            get
            {
                return this.clValorField;
            }
            set
            {
                this.clValorField = value;
            }
        }
        
        public string clDescricao
        {
            get
            {
                return this.clDescricaoField;
            }
            set
            {
                this.clDescricaoField = value;
            }
        }
    }
}


namespace plugins
{
    public class plugin_azimuth : nfsecomum.IPluginSolucao
    {        
        const string VERSAO = "v1.0.1 03/09/2014";        
        const string NAMESPACE = "";
        public decimal zeros = 0m;

        public void RetornaURLs(ref string producao, ref string homologacao)
        {
            producao = "PASTA_COMPARTILHADA_NO_SERVIDOR";
            homologacao = "PASTA_COMPARTILHADA_NO_SERVIDOR";
        }

	    public static String EditaCnpj(String buf)
	    {
		    const String cnpj = "00000000000000";
		    if (buf.Length < 14)
			    buf = cnpj.Substring(0, 14 - buf.Length) + buf;
		    return buf.Substring(0, 2) + "." + buf.Substring(2, 3) + "." + buf.Substring(5, 3) + "/" + buf.Substring(8, 4) + "-" + buf.Substring(12, 2);
	    }

	    public static String EditaCpf(String buf){
		    const String cpf = "00000000000";
		    if (buf.Length < 11)
			    buf = cpf.Substring(0, 11 - buf.Length) + buf;
		    return buf.Substring(0, 3) + "." + buf.Substring(3, 3) + "." + buf.Substring(6, 3) + "-" + buf.Substring(9, 2);
	    }

	    public static String EditaCep(String buf)
	    {
		    const String cep = "00000000";
		    if (buf.Length < 8)
			    buf = cep.Substring(0, 8 - buf.Length) + buf;
		    return buf.Substring(0, 2) + "." + buf.Substring(2, 3) + "-" + buf.Substring(5, 3);
	    }

	    public static String EditaTelefone(String buf)
	    {
		    const String telefone = "0000000000";
		    String d;
		    if (buf.Length < 10)
			    buf = telefone.Substring(0, 10 - buf.Length) + buf;
		    if (buf.Length < 11)
		    {
			    return "(" + buf.Substring(0, 2) + ") " + buf.Substring(2, 4) + "-" + buf.Substring(6, 4);
		    }
		    d = buf.Substring(0, 3);
		    if (d.Substring(0, 1).Equals("0"))
		    {
			    return "(" + d.Substring(1, 2) + ")" + buf.Substring(3, 4) + "-" + buf.Substring(7, 4);
		    }
		    return "(" + buf.Substring(0, 2) + ")" + buf.Substring(2, 5) + "-" + buf.Substring(7, 4);
	    }

	    public static String EditaCompetencia(String buf)
	    {
		    buf = buf.Replace("/", "");
		    const String competencia = "0000000";
		    if (buf.Length < 7)
			    buf = competencia.Substring(0, 7 - buf.Length) + buf;
		    return buf.Substring(2, 2) + "/" + buf.Substring(4, 4);
	    }

        private static string CaminhoArquivo(string pasta, string arquivo)
        {
            string baseDir = Path.GetFullPath(pasta + @"\");
            string caminho = Path.GetFullPath(pasta + @"\" + arquivo);
            if (caminho.Length <= baseDir.Length || !caminho.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Nome de arquivo inválido: " + arquivo);
            return caminho;
        }

        public static string verificaCampo(string campo)
        {
            if (campo == null || campo.Equals(""))
            {
                campo = " ";
            }
            return campo;
        }

        public static Decimal calculaAliquota(Decimal vlrBase, Decimal vlrImposto)
        {
            Decimal vlrAliquota = 0.00m;
            if (vlrImposto > 0m)
            {
                vlrAliquota = Convert.ToDecimal((vlrImposto * 100m / vlrBase).ToString("N2"));

            }
            return vlrAliquota;
        }

        public int quantidadeServicos(BeltaroEnviarLoteRpsEnvio envio, string numeroRps)
        {
            int quantidadeServicos = 0;
            for (int s = 0; s < envio.ComplementoServicos.Length; s++)
            {
                if (envio.ComplementoServicos[s].IdentificacaoRps.Numero.Equals(numeroRps))
                {
                    quantidadeServicos++;
                }
            }
            return quantidadeServicos;
        }
        
        public void BeltaroEnviarLoteRps(nfsetipos.BeltaroEnviarLoteRpsEnvio envio, string url, X509Certificate2 certificado,
                        ref string resposta)
        {
            Log.WriteLine("plugin_azimuth BeltaroEnviarLoteRps " + VERSAO);

            lote ogerado = ConverteEnviarLoteRpsEnvio(envio.EnviarLoteRpsEnvio, envio);

            /* gerar o XML a partir do objeto */
            System.IO.Stream sGerado = new System.IO.MemoryStream(512000);
            XmlSerializer sGeradoSer = new XmlSerializer(typeof(nfse_azimuth.lote));
            sGeradoSer.Serialize(sGerado, ogerado);
            sGerado.Seek(0, SeekOrigin.Begin);
            byte[] bGerado = new byte[sGerado.Length];
            sGerado.Read(bGerado, 0, (int)sGerado.Length);
            string sGeradoTexto = Encoding.UTF8.GetString(bGerado);

            Log.WriteLine("ENVIO convertido\r\n" + sGeradoTexto);

            XmlDocument gerado = new XmlDocument();
            gerado.LoadXml(sGeradoTexto);

            // validar o XML com o XSD
            ValidadorXml.ValidaXML(NAMESPACE, "nfse_azimuth.xsd", gerado);

            // gravar na pasta da URL informada
            string arquivo = envio.Arquivo;
            if (arquivo == null || arquivo.Trim().Equals(""))
            {
                resposta = "<EnviarLoteRpsResposta>" + 
                "  <ListaMensagemRetorno>" + 
                "    <MensagemRetorno>" + 
                "      <Codigo>E98</Codigo>" + 
                "      <Mensagem>XML não gerado! Nome do arquivo não definido na URL: " + url +
                @"\. Definir o nome do arquivo e depois gerar novamente o XML.</Mensagem>" + 
                "    </MensagemRetorno>" + 
                "   </ListaMensagemRetorno>" +
                @"</EnviarLoteRpsResposta>";
            }
            else
            {
                if (!arquivo.Contains("."))
                {
                    arquivo += ".xml";
                }
                using (System.IO.StreamWriter rArquivo = new StreamWriter(CaminhoArquivo(url, arquivo)))
                {
                    rArquivo.WriteLine(gerado.OuterXml);
                }

                resposta = "<EnviarLoteRpsResposta>" +
                            "<ListaMensagemRetorno>" +
                            "<MensagemRetorno>" +
                            "<Codigo>00</Codigo>" +
                            "<Mensagem>Arquivo " +
                            url + @"\" +
                            arquivo + " gerado com sucesso</Mensagem>" +
                            "</MensagemRetorno>" +
                            "</ListaMensagemRetorno>" +
                            "</EnviarLoteRpsResposta>";
            }
        }

        public void BeltaroEnviarLoteRpsSincrono(nfsetipos.BeltaroEnviarLoteRpsEnvio envio, string url, X509Certificate2 certificado, 
                        int tentativas, int intervalo, ref string resposta)
        {
            Log.WriteLine("plugin_azimuth BeltaroEnviarLoteRpsSincrono " + VERSAO);

            lote ogerado = ConverteEnviarLoteRpsEnvio(envio.EnviarLoteRpsEnvio, envio);

            /* gerar o XML a partir do objeto */
            System.IO.Stream sGerado = new System.IO.MemoryStream(512000);
            XmlSerializer sGeradoSer = new XmlSerializer(typeof(nfse_azimuth.lote));
            sGeradoSer.Serialize(sGerado, ogerado);
            sGerado.Seek(0, SeekOrigin.Begin);
            byte[] bGerado = new byte[sGerado.Length];
            sGerado.Read(bGerado, 0, (int)sGerado.Length);
            string sGeradoTexto = Encoding.UTF8.GetString(bGerado);

            Log.WriteLine("ENVIO convertido\r\n" + sGeradoTexto);

            XmlDocument gerado = new XmlDocument();
            gerado.LoadXml(sGeradoTexto);

            // validar o XML com o XSD
            ValidadorXml.ValidaXML(NAMESPACE, "nfse_azimuth.xsd", gerado);

            // gravar na pasta da URL informada
            string arquivo = envio.Arquivo;
            if (arquivo == null || arquivo.Trim().Equals(""))
            {
                resposta = "<EnviarLoteRpsResposta>" +
                "  <ListaMensagemRetorno>" +
                "    <MensagemRetorno>" +
                "      <Codigo>E98</Codigo>" +
                "      <Mensagem>XML não gerado! Nome do arquivo não definido na URL: " + url +
                @"\. Definir o nome do arquivo e depois gerar novamente o XML.</Mensagem>" +
                "    </MensagemRetorno>" +
                "   </ListaMensagemRetorno>" +
                @"</EnviarLoteRpsResposta>";
            }
            else
            {
                if (!arquivo.Contains("."))
                {
                    arquivo += ".xml";
                }
                using (System.IO.StreamWriter rArquivo = new StreamWriter(CaminhoArquivo(url, arquivo)))
                {
                    rArquivo.WriteLine(gerado.OuterXml);
                }

                resposta = "<EnviarLoteRpsResposta>" +
                            "<ListaMensagemRetorno>" +
                            "<MensagemRetorno>" +
                            "<Codigo>00</Codigo>" +
                            "<Mensagem>Arquivo " +
                            url + @"\" +
                            arquivo + " gerado com sucesso</Mensagem>" +
                            "</MensagemRetorno>" +
                            "</ListaMensagemRetorno>" +
                            "</EnviarLoteRpsResposta>";
            }
        }

        public void BeltaroConsultarLoteRps(nfsetipos.BeltaroConsultarLoteRpsEnvio envio, string url, X509Certificate2 certificado,
                        ref string resposta)
        {
            Log.WriteLine("plugin_azimuth BeltaroConsultarLoteRps " + VERSAO);
            resposta = Rotinas.OperacaoNaoImplementada("ConsultarLoteRps");
        }

        public void BeltaroConsultarNfseRps(nfsetipos.BeltaroConsultarNfseRpsEnvio envio, string url, X509Certificate2 certificado,
                                ref string resposta)
        {
            Log.WriteLine("plugin_azimuth BeltaroConsultarNfseRps " + VERSAO);
            resposta = Rotinas.OperacaoNaoImplementada("ConsultarNfseRps");
        }

        public void BeltaroConsultarNfse(nfsetipos.BeltaroConsultarNfseEnvio envio, string url, X509Certificate2 certificado,
                        ref string resposta)
        {
            Log.WriteLine("plugin_azimuth BeltaroConsultarNfse " + VERSAO);
            resposta = Rotinas.OperacaoNaoImplementada("ConsultarNfse");
        }

        public void BeltaroCancelarNfse(BeltaroCancelarNfseEnvio envio, string url, X509Certificate2 certificado,
                        ref string resposta)
        {
            Log.WriteLine("plugin_azimuth BeltaroCancelarNfse " + VERSAO);
            resposta = Rotinas.OperacaoNaoImplementada("CancelarNfse");
        }

        private lote ConverteEnviarLoteRpsEnvio(EnviarLoteRpsEnvio orig, BeltaroEnviarLoteRpsEnvio envio)
        {
            lote conv = new lote();
            conv.prestador = new lotePrestador();
            conv.prestador.clCnpj = EditaCnpj(envio.EnviarLoteRpsEnvio.LoteRps.CpfCnpj.Item);
            conv.notas = new loteNota[orig.LoteRps.QuantidadeRps];
            for (int i = 0; i < orig.LoteRps.QuantidadeRps; i++)
            {
                conv.notas[i] = new loteNota();
                tcInfRps rps = orig.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Rps;
                tcInfDeclaracaoPrestacaoServico infDeclaracao = orig.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico;
                tcDadosServico serv = infDeclaracao.Servico;
                ComplementoRps complementoRps = (envio.ComplementoRps != null && envio.ComplementoRps.Length > i) ? envio.ComplementoRps[i] : null;
                conv.notas[i].clNumeroNota = int.Parse(rps.IdentificacaoRps.Numero);
                conv.notas[i].clNumeroNotaSpecified = true;
                conv.notas[i].clDataEmissao = rps.DataEmissao.ToString("dd/MM/yyyy");
                conv.notas[i].clCompetencia = EditaCompetencia(envio.EnviarLoteRpsEnvio.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Competencia.ToString("dd/MM/yyyy"));
                tcDadosTomador tomador = infDeclaracao.Tomador;
                conv.notas[i].tomador = new loteNotaTomador();
                if (tomador.IdentificacaoTomador != null)
                {
                    if (tomador.IdentificacaoTomador.CpfCnpj.ItemElementName == nfsetipos.ItemChoiceType.Cnpj)
                        conv.notas[i].tomador.clCpfCnpj = EditaCnpj(tomador.IdentificacaoTomador.CpfCnpj.Item);
                    else
                        conv.notas[i].tomador.clCpfCnpj = EditaCpf(tomador.IdentificacaoTomador.CpfCnpj.Item);

                    conv.notas[i].tomador.clInscricao = tomador.IdentificacaoTomador.InscricaoMunicipal;
                }
                conv.notas[i].tomador.clInscricao = verificaCampo(conv.notas[i].tomador.clInscricao);
                conv.notas[i].tomador.clRazaoSocial = verificaCampo(tomador.RazaoSocial);
                if (tomador.Endereco != null)
                {
                    conv.notas[i].tomador.clRua = verificaCampo(tomador.Endereco.Endereco);
                    conv.notas[i].tomador.clNumero = verificaCampo(tomador.Endereco.Numero);
                    conv.notas[i].tomador.clComplemento = verificaCampo(tomador.Endereco.Complemento);
                    conv.notas[i].tomador.clBairro = verificaCampo(tomador.Endereco.Bairro);
                    conv.notas[i].tomador.clCep = verificaCampo(EditaCep(tomador.Endereco.Cep));
                    conv.notas[i].tomador.clTelefone = verificaCampo(tomador.Contato != null && tomador.Contato.Telefone != null ? EditaTelefone(tomador.Contato.Telefone) : null);
                    conv.notas[i].tomador.clCelular = " ";
                    if (complementoRps != null)
                    {
                        conv.notas[i].tomador.clCidade = verificaCampo(complementoRps.NomeMunicipioTomador);
                    }
                    conv.notas[i].tomador.clUf = tomador.Endereco.Uf;
                }
                if (tomador.Contato != null)
                {
                    conv.notas[i].tomador.clEmail = tomador.Contato.Email;
                }
                conv.notas[i].tomador.clEmail = verificaCampo(conv.notas[i].tomador.clEmail);
                tcValoresDeclaracaoServico v = envio.EnviarLoteRpsEnvio.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Servico.Valores;
                Decimal vlrTributavel = v.ValorServicos - v.DescontoIncondicionado - v.DescontoCondicionado;
                conv.notas[i].clValorDeducoes = Convert.ToDecimal(zeros.ToString("N2"));
                conv.notas[i].clValorCofins = Convert.ToDecimal(v.ValorCofins.ToString("N2"));
                conv.notas[i].clValorPis = Convert.ToDecimal(v.ValorPis.ToString("N2"));
                conv.notas[i].clValorCsll = Convert.ToDecimal(v.ValorCsll.ToString("N2"));
                conv.notas[i].clValorIr = Convert.ToDecimal(v.ValorIr.ToString("N2"));
                conv.notas[i].clValorIss = Convert.ToDecimal(v.ValorIss.ToString("N2"));
                conv.notas[i].clAliquotaIr = calculaAliquota(vlrTributavel, v.ValorIr);
                conv.notas[i].clAliquotaPis = calculaAliquota(vlrTributavel, v.ValorPis);
                conv.notas[i].clAliquotaCofins = calculaAliquota(vlrTributavel, v.ValorCofins);
                conv.notas[i].clAliquotaCsll = calculaAliquota(vlrTributavel, v.ValorCsll);
                conv.notas[i].clAliquotaInss = calculaAliquota(vlrTributavel, v.ValorInss);
                conv.notas[i].clAliquotaIss = calculaAliquota(vlrTributavel, v.ValorIss);

                //recolhimento do iss -- 0 = ISSQN recolhido pelo tomador(sim) 1 = ISSQN recolhido pelo Prestador(nao)
                if (envio.EnviarLoteRpsEnvio.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Servico.IssRetido == 1)
                {
                    conv.notas[i].clRecolhimento = "0";
                }
                else
                {
                    conv.notas[i].clRecolhimento = "1";
                }

                //incidência do iss -- 0 = LOCAL DA PRESTACAO DO SERVIÇO(diferente)  1 = LOCAL DO ESTABELECIMENTO DO PRESTADOR(igual)
                if (envio.ComplementoLote.DadosPrestador.Endereco.CodigoMunicipio == serv.CodigoMunicipio)
                {
                    conv.notas[i].clIncidencia = "1";
                    conv.notas[i].clMunicipio = envio.ComplementoLote.NomeMunicipioPrestador;
                    conv.notas[i].clUf = envio.ComplementoLote.DadosPrestador.Endereco.Uf;
                }
                else
                {
                    conv.notas[i].clIncidencia = "0";
                    conv.notas[i].clMunicipio = complementoRps != null ? complementoRps.NomeMunicipioTomador : null;
                    conv.notas[i].clUf = conv.notas[i].tomador.clUf;
                }

                conv.notas[i].clBaseCalculo = v.ValorServicos - v.DescontoIncondicionado;
                conv.notas[i].clBaseCalculo = Convert.ToDecimal(conv.notas[i].clBaseCalculo.ToString("N2"));
                Decimal tributos = v.ValorCsll + v.ValorPis + v.ValorCofins + v.ValorIr;
                if (conv.notas[i].clRecolhimento.Equals("0"))
                {
                    tributos = tributos + conv.notas[i].clValorIss;
                }
                Decimal valorTotal = v.ValorServicos - tributos - v.ValorInss - v.DescontoIncondicionado;
                conv.notas[i].clValorTotal = Convert.ToDecimal(valorTotal.ToString("N2"));
                conv.notas[i].clStatus = (rps.Status == 1 ? "1" : "0");

                int ctdServicos = quantidadeServicos(envio, rps.IdentificacaoRps.Numero);
                Log.WriteLine("Numero de Servicos: " + ctdServicos);
                int quantidade = ctdServicos;
                if (ctdServicos > 0)
                {
                    conv.notas[i].servicos = new loteNotaServico[ctdServicos];
                    ctdServicos = 0;
                    int item_num = 1;
                    for (int p = 0; p < envio.ComplementoServicos.Length; p++)
                    {
                        if ((envio.ComplementoServicos[p].IdentificacaoRps.Numero.Equals(rps.IdentificacaoRps.Numero)) &&
                            (envio.ComplementoServicos[p].IdentificacaoRps.Serie.Equals(rps.IdentificacaoRps.Serie)) &&
                            (envio.ComplementoServicos[p].SeqServico == item_num.ToString()))
                        {
                            loteNotaServico sconv = new loteNotaServico();
                            sconv.clQuantidade = 1;
                            sconv.clValor = envio.ComplementoServicos[p].Servico.Valores.ValorServicos;
                            sconv.clValor = Convert.ToDecimal(sconv.clValor.ToString("N2"));
                            sconv.clDescricao = envio.ComplementoServicos[p].Servico.Discriminacao;
                            if (quantidade == item_num && complementoRps != null)
                                sconv.clDescricao = sconv.clDescricao + "|" + complementoRps.Observacao;
                            conv.notas[i].servicos[ctdServicos] = sconv;
                            item_num++;
                            ctdServicos++;
                        }
                    }
                }
            }
            return conv;
        }
    }
}

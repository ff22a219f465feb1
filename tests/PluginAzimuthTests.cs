/*
 * Exercises the Azimuth plug-in through the host interface, as the host would. Each send test
 * loads a sample batch from envio.xml beside the test assembly, passes a fresh temporary folder as
 * the url argument, and reads lote_azimuth.xml back from that folder with LINQ to XML to check the
 * converted and reformatted fields. The other tests cover the placeholder URLs, the operations
 * answered as not offered, and the static field-editing helpers. Each test builds its own folder
 * and batch, so tests share no files or objects.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

using nfsecomum;
using nfsetipos;
using plugins;
using Xunit;

namespace tests
{
    public class PluginAzimuthTests
    {
        /// <summary>
        /// xUnit builds a new instance of this class for each test, so every test gets its own
        /// plug-in object.
        /// </summary>
        private IPluginSolucao plugin = new plugin_azimuth();

        /// <summary>
        /// Deserializes the sample batch anew on each call, so a test that edits the result does
        /// not affect any other test.
        /// </summary>
        private static BeltaroEnviarLoteRpsEnvio LeEnvio()
        {
            using (StreamReader leitor = new StreamReader(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "envio.xml")))
            {
                return (BeltaroEnviarLoteRpsEnvio)new XmlSerializer(typeof(BeltaroEnviarLoteRpsEnvio)).Deserialize(leitor);
            }
        }

        /// <summary>
        /// Creates a folder under the system temp path named azimuth_ plus a GUID in its 32-digit
        /// form without hyphens, so repeated or parallel runs write to different folders, and
        /// returns the folder's full path.
        /// </summary>
        private static string NovaPasta()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "azimuth_" + Guid.NewGuid().ToString("N"))).FullName;
        }

        [Fact]
        public void EnviarLoteRps_grava_o_lote_convertido_na_pasta()
        {
            string pasta = NovaPasta();
            string resposta = "";
            // The folder goes in as the url argument, and the converted batch is expected to
            // appear in it as lote_azimuth.xml.
            this.plugin.BeltaroEnviarLoteRps(LeEnvio(), pasta, null, ref resposta);

            // Success is signalled by code 00 in the response text, which also names the file
            // written.
            Assert.Contains("<Codigo>00</Codigo>", resposta);
            Assert.Contains("lote_azimuth.xml gerado com sucesso", resposta);
            XElement lote = XDocument.Load(Path.Combine(pasta, "lote_azimuth.xml")).Root;
            // The batch's CNPJ comes back with the 99.999.999/9999-99 mask applied.
            Assert.Equal("12.345.678/0001-90", (string)lote.Element("prestador").Element("clCnpj"));
            XElement[] notas = lote.Element("notas").Elements("nota").ToArray();
            Assert.Equal(2, notas.Length);

            XElement primeira = notas[0];
            Assert.Equal("98.765.432/0001-55", (string)primeira.Element("tomador").Element("clCpfCnpj"));
            Assert.Equal("(41)98765-4321", (string)primeira.Element("tomador").Element("clTelefone"));
            // Competence keeps only month and year, and rates and amounts are written with a
            // period and two decimal places, as in 5.00 and 888.50.
            Assert.Equal("12/2026", (string)primeira.Element("clCompetencia"));
            Assert.Equal("5.00", (string)primeira.Element("clAliquotaIss"));
            Assert.Equal("0.65", (string)primeira.Element("clAliquotaPis"));
            Assert.Equal("0", (string)primeira.Element("clRecolhimento"));
            Assert.Equal("1", (string)primeira.Element("clIncidencia"));
            Assert.Equal("Curitiba", (string)primeira.Element("clMunicipio"));
            Assert.Equal("888.50", (string)primeira.Element("clValorTotal"));
            // The second service's description carries extra text after a pipe. The next test
            // shows this text disappears when ComplementoRps is null, so it comes from the RPS
            // complement.
            Assert.Equal(new[] { "Consultoria", "Suporte|Pedido 4471" },
                primeira.Element("servicos").Elements("servico").Select(s => (string)s.Element("clDescricao")));

            XElement segunda = notas[1];
            // A taker identified by CPF gets the 999.999.999-99 mask instead of the CNPJ one, and
            // the CEP gets the 99.999-999 mask.
            Assert.Equal("123.456.789-09", (string)segunda.Element("tomador").Element("clCpfCnpj"));
            Assert.Equal("01.310-100", (string)segunda.Element("tomador").Element("clCep"));
            // The two notes have opposite values in clRecolhimento and clIncidencia, so each flag
            // is checked at both 0 and 1.
            Assert.Equal("1", (string)segunda.Element("clRecolhimento"));
            Assert.Equal("0", (string)segunda.Element("clIncidencia"));
            Assert.Equal("Sao Paulo", (string)segunda.Element("clMunicipio"));
            Assert.Equal("SP", (string)segunda.Element("clUf"));
            Assert.Equal("180.00", (string)segunda.Element("clBaseCalculo"));
            Assert.Equal("180.00", (string)segunda.Element("clValorTotal"));
            Assert.Equal("Treinamento|Turma de dezembro", (string)segunda.Element("servicos").Element("servico").Element("clDescricao"));
        }

        [Fact]
        public void EnviarLoteRps_sem_telefone_e_sem_complemento_das_rps_grava_o_lote()
        {
            string pasta = NovaPasta();
            BeltaroEnviarLoteRpsEnvio envio = LeEnvio();
            string resposta = "";
            // Drops ComplementoRps and the second taker's phone to check that the batch is still
            // written when these optional parts are missing.
            envio.ComplementoRps = null;
            envio.EnviarLoteRpsEnvio.LoteRps.ListaRps[1].InfDeclaracaoPrestacaoServico.Tomador.Contato.Telefone = null;
            envio.EnviarLoteRpsEnvio.LoteRps.ListaRps[1].InfDeclaracaoPrestacaoServico.Tomador.Contato.Email = "maria@exemplo.com.br";
            this.plugin.BeltaroEnviarLoteRps(envio, pasta, null, ref resposta);

            Assert.Contains("<Codigo>00</Codigo>", resposta);
            XElement[] notas = XDocument.Load(Path.Combine(pasta, "lote_azimuth.xml")).Root.Element("notas").Elements("nota").ToArray();
            Assert.Equal(new[] { "Consultoria", "Suporte" },
                notas[0].Element("servicos").Elements("servico").Select(s => (string)s.Element("clDescricao")));
            // Casting an XElement to string gives null when the element is absent, so comparing
            // with "" proves the element is written but empty.
            Assert.Equal("", (string)notas[1].Element("tomador").Element("clTelefone"));
            Assert.Equal("maria@exemplo.com.br", (string)notas[1].Element("tomador").Element("clEmail"));
            Assert.Equal("Treinamento", (string)notas[1].Element("servicos").Element("servico").Element("clDescricao"));
        }

        [Fact]
        public void EnviarLoteRps_sem_nome_valido_nao_grava()
        {
            string pasta = NovaPasta();
            BeltaroEnviarLoteRpsEnvio envio = LeEnvio();
            string resposta = "";
            // A blank name is refused with code E98, and nothing may be written in the folder.
            envio.Arquivo = " ";
            this.plugin.BeltaroEnviarLoteRps(envio, pasta, null, ref resposta);
            Assert.Contains("<Codigo>E98</Codigo>", resposta);
            Assert.Empty(Directory.GetFiles(pasta));

            // A name that climbs to the parent folder must throw ArgumentException. The parent
            // folder, which is the shared temp path, must then hold no file starting with x.
            envio.Arquivo = @"..\x";
            Assert.Throws<ArgumentException>(() => this.plugin.BeltaroEnviarLoteRps(envio, pasta, null, ref resposta));
            Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(pasta), "x*"));
        }

        [Fact]
        public void EnviarLoteRpsSincrono_grava_o_mesmo_lote()
        {
            string pasta = NovaPasta();
            string sincrona = NovaPasta();
            string resposta = "";
            this.plugin.BeltaroEnviarLoteRps(LeEnvio(), pasta, null, ref resposta);
            // The synchronous send gets 3 tries with an interval of 1000. resposta is overwritten
            // here, so the checks below see only the synchronous answer.
            this.plugin.BeltaroEnviarLoteRpsSincrono(LeEnvio(), sincrona, null, 3, 1000, ref resposta);

            Assert.Contains("<EnviarLoteRpsResposta>", resposta);
            Assert.Contains("<Codigo>00</Codigo>", resposta);
            // Both sends must produce exactly the same file text.
            Assert.Equal(File.ReadAllText(Path.Combine(pasta, "lote_azimuth.xml")),
                File.ReadAllText(Path.Combine(sincrona, "lote_azimuth.xml")));
        }

        [Fact]
        public void RetornaURLs_aponta_a_pasta_compartilhada()
        {
            string producao = null;
            string homologacao = null;
            this.plugin.RetornaURLs(ref producao, ref homologacao);
            // Both environments report the same placeholder rather than an address.
            Assert.Equal("PASTA_COMPARTILHADA_NO_SERVIDOR", producao);
            Assert.Equal("PASTA_COMPARTILHADA_NO_SERVIDOR", homologacao);
        }

        [Fact]
        public void Consultas_e_cancelamento_nao_sao_oferecidos()
        {
            string resposta = "";
            // Each operation that is not offered must answer with exactly the standard
            // not-implemented message, using the operation name without the Beltaro prefix.
            this.plugin.BeltaroConsultarLoteRps(new BeltaroConsultarLoteRpsEnvio(), "", null, ref resposta);
            Assert.Equal(Rotinas.OperacaoNaoImplementada("ConsultarLoteRps"), resposta);
            this.plugin.BeltaroConsultarNfseRps(new BeltaroConsultarNfseRpsEnvio(), "", null, ref resposta);
            Assert.Equal(Rotinas.OperacaoNaoImplementada("ConsultarNfseRps"), resposta);
            this.plugin.BeltaroConsultarNfse(new BeltaroConsultarNfseEnvio(), "", null, ref resposta);
            Assert.Equal(Rotinas.OperacaoNaoImplementada("ConsultarNfse"), resposta);
            this.plugin.BeltaroCancelarNfse(new BeltaroCancelarNfseEnvio(), "", null, ref resposta);
            Assert.Equal(Rotinas.OperacaoNaoImplementada("CancelarNfse"), resposta);
        }

        [Fact]
        public void Edicao_dos_campos_completa_com_zeros()
        {
            // Short inputs are left-padded with zeros before masking. For example, 191 becomes
            // 00000000000191 for a CNPJ and 00000000191 for a CPF, and 1310100 becomes 01310100
            // for a CEP.
            Assert.Equal("00.000.000/0001-91", plugin_azimuth.EditaCnpj("191"));
            Assert.Equal("000.000.001-91", plugin_azimuth.EditaCpf("191"));
            Assert.Equal("01.310-100", plugin_azimuth.EditaCep("1310100"));
            // The day is dropped from a dd/MM/yyyy date, so 01/12/2026 gives 12/2026.
            Assert.Equal("12/2026", plugin_azimuth.EditaCompetencia("01/12/2026"));
            // With both arguments zero, the rate must come out as 0 and no exception may be
            // thrown.
            Assert.Equal(0m, plugin_azimuth.calculaAliquota(0m, 0m));
        }

        [Fact]
        public void EditaTelefone_formata_os_tres_tamanhos()
        {
            // Ten digits give the area code in parentheses followed by a space.
            Assert.Equal("(11) 3456-7890", plugin_azimuth.EditaTelefone("1134567890"));
            // Eleven digits starting with 0 lose the leading zero and get no space after the
            // parentheses.
            Assert.Equal("(11)3456-7890", plugin_azimuth.EditaTelefone("01134567890"));
            // Eleven digits without a leading zero keep five digits before the hyphen and no space
            // after the parentheses.
            Assert.Equal("(11)98765-4321", plugin_azimuth.EditaTelefone("11987654321"));
        }
    }
}

using System;
using System.IO;
using System.Xml.Serialization;

using nfsecomum;
using nfsetipos;

// faz o papel do programa hospedeiro: le o lote, chama o plug-in e mostra a resposta
namespace exemplo
{
    public class Program
    {
        public static void Main(string[] args)
        {
            BeltaroEnviarLoteRpsEnvio envio;
            using (StreamReader leitor = new StreamReader(args[0]))
            {
                envio = (BeltaroEnviarLoteRpsEnvio)new XmlSerializer(typeof(BeltaroEnviarLoteRpsEnvio)).Deserialize(leitor);
            }
            IPluginSolucao plugin = new plugins.plugin_azimuth();
            string resposta = "";
            plugin.BeltaroEnviarLoteRps(envio, Path.GetFullPath(args[1]), null, ref resposta);
            Console.WriteLine(resposta);
        }
    }
}

/*
 * A plain holder of eleven strings with no behaviour. The same names, in the same order, follow
 * codigoProduto in the parameters of the Excessoes client's WSEnvioExcessoes.
 */
namespace Dravonix.Core.WebService.Classes
{
    public class Excessao
    {
        public string erro { get; set; }
        public string detalhes { get; set; }
        public string url { get; set; }
        public string stackTrace { get; set; }
        public string requestHost { get; set; }
        public string hostName { get; set; }
        public string userAgent { get; set; }
        public string urlReferrer { get; set; }
        public string userName { get; set; }
        public string method { get; set; }
        public string source { get; set; }
    }
}

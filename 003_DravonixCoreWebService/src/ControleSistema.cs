/*
 * Thin static wrappers over the ControleSistema SOAP proxy. Each method creates a new proxy,
 * forwards the access code (and the configuration, where one is given) to the matching proxy
 * method, and returns its result unchanged. Unlike the other services, no authentication header is
 * attached and no connectivity check is made. There is no try/catch, so anything the proxy throws
 * reaches the caller.
 */
using System.Web;
using Dravonix.Core.WebService;
using Dravonix.Core.WebService.WebReferences.ControleSistema;

namespace Dravonix.Core.WebService
{
    public static class ControleSistema
    {
        public static bool ExisteAtualizacao(string codigoAcesso)
        {
            var controleSistema = new WebReferences.ControleSistema.ControleSistema();
            return controleSistema.ExisteAtualizacao(codigoAcesso);
        }

        public static bool ExisteConfiguracaoSistemaEmpresa(string codigoAcesso)
        {
            var controleSistema = new WebReferences.ControleSistema.ControleSistema();
            return controleSistema.ExisteConfiguracaoSistemaEmpresa(codigoAcesso);
        }

        /// <summary>
        /// The plural wrapper name maps to the singular proxy method EnviarConfiguracaoSistema,
        /// which is different from EnviarConfiguracaoSistemaEmpresa below.
        /// </summary>
        public static void EnviarConfiguracoesSistema(string codigoAcesso, ConfiguracaoSistema configuracao)
        {
            var controleSistema = new WebReferences.ControleSistema.ControleSistema();
            controleSistema.EnviarConfiguracaoSistema(codigoAcesso, configuracao);
        }

        public static ConfiguracaoSistemaEmpresa ReceberConfiguracaoSistemaEmpresa(string CodigoAcesso)
        {
            var controleSistema = new WebReferences.ControleSistema.ControleSistema();
            return controleSistema.ReceberConfiguracaoSistemaEmpresa(CodigoAcesso);
        }

        public static void EnviarConfiguracaoSistemaEmpresa(string codigoAcesso, ConfiguracaoSistemaEmpresa configuracao)
        {
            var controleSistema = new WebReferences.ControleSistema.ControleSistema();
            controleSistema.EnviarConfiguracaoSistemaEmpresa(codigoAcesso, configuracao);
        }

        public static void EnviarEstadoAtualizacaoConcluido(string codigoAcesso)
        {
            var controleSistema = new WebReferences.ControleSistema.ControleSistema();
            controleSistema.EnviarEstadoAtualizacaoConcluido(codigoAcesso);
        }
    }
}

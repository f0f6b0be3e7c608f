/*
 * Stand-in for wininet.dll (a Windows API), of which ChaveAcesso.IsConnected calls only
 * InternetGetConnectedState. Built by 003_DravonixCoreWebService as libwininet.so beside
 * Dravonix.Core.WebService.dll, where Mono finds it for [DllImport("wininet.dll")].
 * It reports a connection when a network interface other than loopback is up.
 */
#include <ifaddrs.h>
#include <net/if.h>

#define INTERNET_CONNECTION_LAN 0x02

int InternetGetConnectedState(int *description, int reserved)
{
    struct ifaddrs *interfaces, *atual;
    int conectado = 0;

    (void)reserved;
    if (getifaddrs(&interfaces) != 0)
        return 0;
    for (atual = interfaces; atual != 0; atual = atual->ifa_next)
    {
        if ((atual->ifa_flags & IFF_UP) && !(atual->ifa_flags & IFF_LOOPBACK))
        {
            conectado = 1;
            break;
        }
    }
    freeifaddrs(interfaces);
    if (description != 0)
        *description = conectado ? INTERNET_CONNECTION_LAN : 0;
    return conectado;
}

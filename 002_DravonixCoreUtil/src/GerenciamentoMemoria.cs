/*
 * Throttles forced memory release. CheckMemory records the time on its first call and afterwards
 * returns true at most once every qtdHorasExecucao hours, restarting the interval each time.
 * LiberarMemoria runs only when CheckMemory allows it: it does a full collection, waits for
 * finalizers, and on Windows NT trims the working set.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;


namespace Dravonix.Core.Util
{
    public class GerenciamentoMemoria
    {
        [DllImport("kernel32.dll")]
        private static extern int SetProcessWorkingSetSize(
            IntPtr process,
            int minimumWorkingSetSize, 
            int maximumWorkingSetSize);

        public static DateTime lastTimeExecutionGC;
        public const int qtdHorasExecucao = 1;
        private static GerenciamentoMemoria instance;

        public GerenciamentoMemoria()
        {
            
        }

        public void LiberarMemoria()
        {
            if (!CheckMemory()) return;
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // Passing -1 for both sizes asks Windows to remove as many pages as it can from the
            // process working set.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
        }

        public static bool CheckMemory()
        {
            try
            {
                if (instance == null)
                {
                    instance = new GerenciamentoMemoria();
                    lastTimeExecutionGC = DateTime.Now;
                }

                // The first call only starts the interval, so it returns false; exceptions are
                // swallowed and also give false.
                if (DateTime.Now.Subtract(lastTimeExecutionGC).TotalHours >= qtdHorasExecucao)
                {
                    lastTimeExecutionGC = DateTime.Now;
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}

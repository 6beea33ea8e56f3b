// Stand-in for the Xbox 360's hardware-thread API: the PC has no fixed hardware threads to pin
// a thread to, so SetProcessorAffinity does nothing.
namespace System.Threading
{
    public static class ProcessorAffinityExtensions
    {
        public static void SetProcessorAffinity(this Thread thread, int hardwareThread) { }
    }
}

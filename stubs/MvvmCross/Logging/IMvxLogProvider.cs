// Stands in for MvvmCross's logging (MvvmCross.Logging), which is not served here: the log provider the app is handed (nothing logs through it).
namespace MvvmCross.Logging
{
    public interface IMvxLogProvider
    {
    }

    public class MvxTraceLogProvider : IMvxLogProvider
    {
    }
}

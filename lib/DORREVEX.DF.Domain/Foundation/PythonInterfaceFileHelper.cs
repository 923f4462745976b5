// Stands in for the engine that recovers a file out of an evidence image (a path with '*' names such a
// file): without the engine there is nothing to recover, and the path comes back as it is given.
namespace DORREVEX.DF.PythonInterface
{
    public static class FileHelper
    {
        public static string RecoveryFile(string path)
        {
            return path;
        }
    }
}
